// Stand-in of Silverlight's runtime, there so the game runs here: dependency properties, their
// values and the changed callback.
using System.Collections.Generic;

namespace System.Windows
{
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            values[dp] = value;
            if (!Equals(old, value) && dp.Metadata != null && dp.Metadata.Callback != null)
            {
                // The arguments carry only the new value here; Silverlight's also give OldValue
                // and Property.
                dp.Metadata.Callback(this, new DependencyPropertyChangedEventArgs(value));
            }
        }
    }

    public sealed class DependencyProperty
    {
        internal Type PropertyType;
        internal PropertyMetadata Metadata;
        internal object DefaultValue;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            DependencyProperty dp = new DependencyProperty { PropertyType = propertyType, Metadata = typeMetadata };
            dp.DefaultValue = typeMetadata != null && typeMetadata.DefaultValue != null ? typeMetadata.DefaultValue
                : propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
            return dp;
        }
    }

    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        internal PropertyChangedCallback Callback;
        internal object DefaultValue;

        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            Callback = propertyChangedCallback;
        }

        internal PropertyMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }
    }

    public struct DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(object newValue) : this()
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    public sealed class PropertyPath
    {
        /// <summary>
        /// The path is dropped here; Silverlight's PropertyPath keeps it in Path.
        /// </summary>
        public PropertyPath(object parameter)
        {
        }
    }
}
