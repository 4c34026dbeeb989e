/*
 * Holds one high-score row: place, name, score and time, all kept as display strings. Game creates
 * these from the parsed server reply and binds the collection to a grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Browser;
using System.ServiceModel.Syndication;
using System.IO.IsolatedStorage;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;


namespace Sticks
{
    public class Data
    {
        string place;
        public string Place
        {
            get { return place; }
            set { place = value; }
        }
        string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        string score;
        public string Score
        {
            get { return score; }
            set { score = value; }
        }
        string time;
        public string Time
        {
            // Time holds already formatted local date and time text, not the raw timestamp.
            get { return time; }
            set { time = value; } 
        }
    }
}
