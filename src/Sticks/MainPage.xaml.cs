/*
 * Runs one level of a stick-picking game on a single page. On load it builds coloured polygons
 * from the current level's piece schedule, drops them onto a canvas one per 100 ms storyboard
 * tick, and then starts the game. A click renders the clicked piece and every piece above it into
 * two off-screen bitmaps: if any pixel is covered in both, the piece counts as a mistake;
 * otherwise it is removed, scored and shown as rising text. When the shapes canvas empties, a time
 * bonus is added and shown, a level-up flash plays, and a fresh MainPage is navigated to with the
 * level raised. Game state lives in the Game singleton, and a lock object is taken around loading,
 * clicks and storyboard callbacks that change the polygon list and canvases.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Resources;
using System.Windows.Documents;
using System.Windows.Browser;
using System.Net;
using System.IO.IsolatedStorage;
using Puzzle;

namespace Sticks
{
    public class MainPage : UserControl
    {
        internal Grid RootGrid;
        internal Grid OverlayGrid;
        internal Canvas BackdropCanvas;
        internal Path SpeakerPath;
        internal Path SpeakerWavePath;
        internal Canvas ResultsCanvas;
        internal Canvas SnapshotCanvas;
        internal Canvas ShapesCanvas;
        internal Canvas FloatingTextCanvas;
        internal Grid ResultsGrid;
        internal Run ScoreRun;
        internal TextBox UserNameBox;
        internal Button SubmitButton;
        internal Button ContinueButton;
        internal Grid HighResultPanel;
        internal DataGrid HighResultsGrid;
        internal Button MoreGamesButton;
        internal Grid FlashOverlay;
        internal ScaleTransform PulseScale;
        internal Grid MenuPanel;
        internal MediaElement ClockMedia;
        internal MediaElement BonusMedia;
        internal MediaElement MistakeMedia;

        /// <summary>
        /// Taken by the load handler, click handler, fade and level-up callbacks and the home
        /// handler before they change polygons, storyboards or the canvas children.
        /// </summary>
        private object mylock = new object();
        
        /// <summary>
        /// Makes a second InitializeComponent call return before loading the XAML again.
        /// </summary>
        bool initialized = false;
        /// <summary>
        /// Fade storyboards of bonus pieces. They are stopped and dropped when the board is cleared
        /// or the player goes home.
        /// </summary>
        private List<Storyboard> storyboards = new List<Storyboard>(); 
        /// <summary>
        /// bmp receives the render of the clicked piece and bmp2 the render of the pieces above it.
        /// Both are rebuilt on every click.
        /// </summary>
        WriteableBitmap bmp;
        WriteableBitmap bmp2;
        /// <summary>
        /// Filled in schedule order, which is also the order pieces join the canvas. A later child
        /// is drawn on top, and the click test treats only later children as covering a piece.
        /// </summary>
        List<Polygon> polygons;
        /// <summary>
        /// The level-up flash storyboard, kept so the home handler can stop it.
        /// </summary>
        Storyboard playingSB;
        /// <summary>
        /// The one-second pause before the time bonus, kept so the home handler can stop it.
        /// </summary>
        Storyboard levelUpSB;

        #region Init

        public MainPage()
        {

            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);

            Game.GetInstance().GameOver -= (object s, EventArgs e) => { };

            // Set, not added: the game ends on the page shown, never on the pages before it.
            Game.GetInstance().GameOver = (object s, EventArgs e) =>
            {
                // Shows the final score in the results grid and plays the game-over sound, which
                // is skipped when the volume is 0.
                ScoreRun.Text = Game.GetInstance().Score.ToString();
                ResultsGrid.Visibility = Visibility.Visible;
                PlaySound("gameover.wav");
            };
        }
        #endregion

        #region Event Handlers

        private void myDispatcherTimer_Tick(object sender, EventArgs e)
        {
        
        }

        #region Loading and init

        /// <summary>
        /// Loads the XAML and binds each field to an element found by its XAML name, which differs
        /// from the field name (RootGrid is "LayoutRoot", for example). If an element is renamed in
        /// XAML, FindName returns null and its field stays null.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void InitializeComponent()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/Sticks;component/MainPage.xaml", global::System.UriKind.Relative));
            this.RootGrid = ((global::System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.OverlayGrid = ((global::System.Windows.Controls.Grid)(this.FindName("HighScreen")));
            this.BackdropCanvas = ((global::System.Windows.Controls.Canvas)(this.FindName("paintSurface")));
            this.SpeakerPath = ((global::System.Windows.Shapes.Path)(this.FindName("speaker")));
            this.SpeakerWavePath = ((global::System.Windows.Shapes.Path)(this.FindName("speakerWave")));
            this.ResultsCanvas = ((global::System.Windows.Controls.Canvas)(this.FindName("canvasBackground")));
            this.SnapshotCanvas = ((global::System.Windows.Controls.Canvas)(this.FindName("HintLayer")));
            this.ShapesCanvas = ((global::System.Windows.Controls.Canvas)(this.FindName("paintSurface2")));
            this.FloatingTextCanvas = ((global::System.Windows.Controls.Canvas)(this.FindName("paintSurface3")));
            this.ResultsGrid = ((global::System.Windows.Controls.Grid)(this.FindName("SubmitGrid")));
            this.ScoreRun = ((global::System.Windows.Documents.Run)(this.FindName("finalResultText")));
            this.UserNameBox = ((global::System.Windows.Controls.TextBox)(this.FindName("UserName")));
            this.SubmitButton = ((global::System.Windows.Controls.Button)(this.FindName("submitButton")));
            this.ContinueButton = ((global::System.Windows.Controls.Button)(this.FindName("continueButton")));
            this.HighResultPanel = ((global::System.Windows.Controls.Grid)(this.FindName("HighResultScreen")));
            this.HighResultsGrid = ((global::System.Windows.Controls.DataGrid)(this.FindName("HighResultList")));
            this.MoreGamesButton = ((global::System.Windows.Controls.Button)(this.FindName("HighResultScreenClose")));
            this.FlashOverlay = ((global::System.Windows.Controls.Grid)(this.FindName("FrontScreen")));
            this.PulseScale = ((global::System.Windows.Media.ScaleTransform)(this.FindName("FadeOut")));
            this.MenuPanel = ((global::System.Windows.Controls.Grid)(this.FindName("SubLayerMusic")));
            this.ClockMedia = ((global::System.Windows.Controls.MediaElement)(this.FindName("ClockTicking")));
            this.BonusMedia = ((global::System.Windows.Controls.MediaElement)(this.FindName("BackgroundMusic")));
            this.MistakeMedia = ((global::System.Windows.Controls.MediaElement)(this.FindName("GameOver")));
        }
        #endregion

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            lock (mylock)
            {

                // XAML bindings under the root grid read their values from the Game singleton.
                this.RootGrid.DataContext = Game.GetInstance();

                // One generator supplies every piece's colour, rotation angle and position.
                Random r = new Random();
                // Each schedule entry becomes one polygon. The schedule comes from the level held
                // by Game, so a new page for a raised level gets that level's pieces.
                var polySchedule = Game.GetInstance().GetCurrentLevel().GeneratePolySchedule();
                polygons = new List<Polygon>();

                for (int i = 0; i < polySchedule.Count; i++)
                {
                    var ra = 0.0;
                    var rb = 0.0;

                    Polygon polygon = new Polygon();
                    // The Piece stays in Tag until the piece is picked, when Tag is replaced by a
                    // string. Code elsewhere treats a null "Tag as string" as "still in play".
                    polygon.Tag = polySchedule[i];

                    switch (polySchedule[i].Type())
                    {
                        // A stick is a rectangle RandomWidth long and 10 high, outlined with a
                        // 10-wide stroke.
                        case ShapeKind.Stick:
                        {
                            ra = polySchedule[i].RandomWidth();
                            rb = 10;
                            polygon.StrokeThickness = 10;

                            polygon.Points.Add(new Point(0, 0));
                            polygon.Points.Add(new Point(ra, 0));
                            polygon.Points.Add(new Point(ra, rb));
                            polygon.Points.Add(new Point(0, rb));
                        };
                        break;
                        // A bonus piece is a fixed 120 by 50 rectangle painted with the stick
                        // image. It is the only kind given a Fill, so its clone for the click test
                        // is solid white.
                        case ShapeKind.Bonus:
                        {
                            ra = 120;
                            rb = 50;
                            polygon.StrokeThickness = 10;

                            polygon.Points.Add(new Point(0, 0));
                            polygon.Points.Add(new Point(ra, 0));
                            polygon.Points.Add(new Point(ra, rb));
                            polygon.Points.Add(new Point(0, rb));

                            ImageBrush brush = new ImageBrush();

                            StreamResourceInfo s2 = Application.GetResourceStream(new Uri("ImageStick.png",UriKind.Relative));
                            BitmapImage bm = new BitmapImage();

                            bm.SetSource(s2.Stream);
                            brush.ImageSource = bm;
                            polygon.Fill = brush;
                        };
                        break;
                        default:
                        {
                            // Type values of 100 and above are stars with Type minus 100 points,
                            // where even-index points sit at a quarter of the outer radius. For
                            // example, Type 110 gives 10 points alternating between ra/8 and ra/2
                            // from the centre (ra/2, ra/2), which is a five-pointed star.
                            if ((int)polySchedule[i].Type() >= 100)
                            {
                                ra = polySchedule[i].RandomWidth();
                                // The star fits an ra by ra square, and is placed as one.
                                rb = ra;

                                polygon.StrokeThickness = 20;
                                PointCollection pp = new PointCollection();
                                for (int j = 0; j < (int)polySchedule[i].Type() - 100; j++)
                                {
                                    double angle = 2 * Math.PI * j / ((int)polySchedule[i].Type() - 100);
                                    var pRadius = ra / 2;
                                    if (j % 2 == 0) pRadius /= 4;
                                    pp.Add(new Point(
                                        Math.Cos(angle) * pRadius + ra / 2,
                                        Math.Sin(angle) * pRadius + ra / 2));
                                }

                                polygon.Points = pp;
                            }
                            else
                            {
                                // Any other Type is a regular polygon with that many vertices on a
                                // circle of diameter ra centred in the ra by ra box. A value of 6,
                                // for example, traces a hexagon.
                                ra = polySchedule[i].RandomWidth();
                                rb = ra;

                                polygon.StrokeThickness = 20;
                                PointCollection pp = new PointCollection();
                                for (int j = 0; j < (int)polySchedule[i].Type(); j++)
                                {
                                    double angle = 2 * Math.PI * j / (int)polySchedule[i].Type();
                                    pp.Add(new Point(
                                        (1 + Math.Cos(angle)) * ra /2,
                                        (Math.Sin(angle)+1) * ra/2));
                                }

                                polygon.Points = pp;
                            }
                            
                        }
                        break;
                    }


                    // The stroke colour is drawn uniformly from these six opaque colours.
                    Color[] colours = {
                                         Color.FromArgb(255, 230, 246, 49),
                                         Color.FromArgb(255, 248, 167, 79),
                                         Color.FromArgb(255, 7, 211, 46),
                                         Color.FromArgb(255, 87, 6, 197),
                                         Color.FromArgb(255, 239, 14, 141),
                                         Color.FromArgb(255, 27, 217, 224),
                                     };
                    // One angle in [0, 360) sets both the piece's rotation and its shadow
                    // direction, which is offset by 315.
                    var rnd = r.NextDouble() * 360;

                    polygon.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Direction = rnd + 315,
                        ShadowDepth = 3,
                        BlurRadius = 5,
                    };

                    polygon.Stroke = new SolidColorBrush(colours[r.Next(colours.Length)]);
                    polygon.RenderTransform = new RotateTransform() { Angle = rnd };
                    // The rotated bounds of the unrotated ra by rb box give the on-screen extent.
                    // Subtracting bounds.Left and bounds.Top moves that extent to the origin, and
                    // the random term places it within 640 by 480. For example, a rotated width of
                    // 100 gives a left edge between 0 and 540.
                    var bounds = polygon.RenderTransform.TransformBounds(new Rect(0, 0, ra, rb));
                    var left = -bounds.Left + r.NextDouble() * (640 - bounds.Width);
                    var top = -bounds.Top + r.NextDouble() * (480 - bounds.Height);

                    polygon.SetValue(Canvas.TopProperty, top);
                    polygon.SetValue(Canvas.LeftProperty, left);

                    polygons.Add(polygon);
                    // Applies the stored volume to the three media elements and shows or hides the
                    // speaker icon to match.
                    DisplayMusicStatus();
                }

                // An empty 100 ms storyboard used as a timer. Each Completed adds the next polygon
                // and begins the storyboard again, so 20 pieces take about 2 s to land before the
                // game starts.
                Storyboard sb = new Storyboard() { Duration = TimeSpan.FromMilliseconds(100) };

                int count = 0;

                // count is captured by this closure and advances once per tick.
                sb.Completed += delegate
                {
                    if (count < polygons.Count)
                    {
                        PlaySlideSound();
                        ShapesCanvas.Children.Add(polygons[count]);
                        count++;
                        sb.Begin();
                    }
                    else
                    {
                        // Click handlers are attached only after every piece has landed, so
                        // nothing can be picked during the drop.
                        foreach (var polygon in ShapesCanvas.Children)
                        {
                            polygon.MouseLeftButtonDown += Piece_MouseLeftButtonDown;
                        }

                        for (int i = 0; i < ShapesCanvas.Children.Count; i++)
                        {
                            var polygon = ShapesCanvas.Children[i] as Polygon;

                            // Only bonus pieces, the image sticks, fade out on a timer. Once
                            // faded they are removed and the level-end check runs.
                            if (((Piece)polygon.Tag).Type() == ShapeKind.Bonus)
                            {

                                DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();

                                // Bonus pieces lower on the canvas stay visible longer. With 10
                                // children, index 0 holds for 5 s and index 9 for 0.5 s, and each
                                // then fades to nothing over 1 s.
                                double delay = .5 * (ShapesCanvas.Children.Count - i);
                                animation.KeyFrames.Add(new LinearDoubleKeyFrame() { KeyTime = TimeSpan.Zero, Value = 1 });
                                animation.KeyFrames.Add(new LinearDoubleKeyFrame() { KeyTime = TimeSpan.FromSeconds(delay), Value = 1 });
                                animation.KeyFrames.Add(new LinearDoubleKeyFrame() { KeyTime = TimeSpan.FromSeconds(delay + 1), Value = 0 });

                                Storyboard sb2 = new Storyboard();
                                Storyboard.SetTarget(sb2, polygon);
                                Storyboard.SetTargetProperty(sb2, new PropertyPath(UIElement.OpacityProperty));
                                sb2.Children.Add(animation);

                                sb2.Completed += delegate
                                {
                                    lock (mylock)
                                    {

                                        polygons.Remove(polygon);
                                        // A piece picked before it faded is gone already, and
                                        // its pick checked the level end.
                                        if (ShapesCanvas.Children.Remove(polygon))
                                            CheckLevelEnd();
                                    }
                                };

                                // Kept so a cleared board or the home handler can stop the fade
                                // before it completes.
                                storyboards.Add(sb2);
                                sb2.Begin();
                            }
                        }

                        // The game starts only after all pieces have landed and the bonus fades
                        // have begun.
                        Game.GetInstance().Start();
                    }
                };
                sb.Begin();
            }
        }

        /// <summary>
        /// Loops the ticking clip from its 10-second mark, not from the start.
        /// </summary>
        private void ClockTicking_MediaEnded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Position =  new TimeSpan(0,0,10);
            (sender as MediaElement).Play();
        }

        private void ClockTicking_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        private void ClockTicking_MediaOpened(object sender, RoutedEventArgs e)
        {


        }

        private void PlaySlideSound()
        {
            PlaySound("slide.wav");
        }


        /// <summary>
        /// Each call builds its own MediaElement from a resource under /sound/, so overlapping
        /// sounds can play together. Each element removes itself from the root grid when it ends.
        /// </summary>
        private void PlaySound(string fileName)
        {
            string format = "/sound/{0}";

            string url = string.Format(format, fileName);

            // Volume doubles as the mute flag. At 0, no sound element is created at
            // all.
            if (Game.GetInstance().GetVolume() > 0)
            {
                StreamResourceInfo streamInfo = Application.GetResourceStream(new Uri(url, UriKind.Relative));

                MediaElement d = new MediaElement();
                d.SetSource(streamInfo.Stream);
                d.MediaEnded += (object sender, RoutedEventArgs args) =>
                    {
                        RootGrid.Children.Remove(d);
                        d = null;
                    };
            
                RootGrid.Children.Add(d);
                d.Play();
            }
        }

        /// <summary>
        /// Plays a fresh copy of an existing sound element, carrying over its volume, source and
        /// AutoPlay, and leaves the original untouched. The copy plays once its media has opened
        /// and is removed when it ends, so repeated mistakes can overlap.
        /// </summary>
        private void ReplaySound(MediaElement sound)
        {
            MediaElement copy = new MediaElement();
            copy.Volume = sound.Volume;
            copy.Source = sound.Source;
            copy.AutoPlay = sound.AutoPlay;
            copy.Position = TimeSpan.Zero;
            copy.MediaEnded += (object sender, RoutedEventArgs args) =>
            {
                RootGrid.Children.Remove(copy);
                copy = null;
            };
            
            RootGrid.Children.Add(copy);
            copy.MediaOpened += (object sender, RoutedEventArgs args) =>
            {
                copy.Play();
            };
        }
        
        /// <summary>
        /// Clicks count only while the game is running.
        /// </summary>
        private void Piece_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (Game.GetInstance().GetIsRunning())
            {
                lock (mylock)
                {
                    var polygon = sender as Polygon;

                    // Both bitmaps match the 640 by 480 play area. first and second are the pixel
                    // arrays of bmp and bmp2, and they are read after both renders below.
                    bmp = new WriteableBitmap(640, 480);
                    bmp2 = new WriteableBitmap(640, 480);

                    int[] first = bmp.Pixels;
                    int[] second = bmp2.Pixels;

                    SnapshotCanvas.Children.Clear();

                    // Only pieces added after the clicked one, and so drawn above it, can pin it.
                    // Picked pieces, whose Tag is a string, are skipped.
                    for (int i = ShapesCanvas.Children.IndexOf(polygon) + 1; i < ShapesCanvas.Children.Count; i++)
                    {
                        var poly = ShapesCanvas.Children[i] as Polygon;

                        if (poly != null && (poly.Tag as string) == null)
                        {
                            SnapshotCanvas.Children.Add(clonePolygon(poly));
                        }
                    }
                    // Renders white clones of every covering piece into bmp2. Untouched pixels
                    // stay 0, so any non-zero pixel means a covering piece is drawn there.
                    bmp2.Render(SnapshotCanvas, new TranslateTransform());

                    SnapshotCanvas.Children.Clear();

                    SnapshotCanvas.Children.Add(clonePolygon(polygon));
                    bmp.Render(SnapshotCanvas, new TranslateTransform());

                    bmp.Invalidate();
                    bmp2.Invalidate();


                    bool isCollide = false;


                    // A pixel that is non-zero in both bitmaps means the clicked piece overlaps a
                    // piece above it. For example, a stick crossed by a later stick collides even
                    // when the click lands on its free end.
                    for (int i = 0; i < first.Length; i++)
                    {
                        if (first[i] != 0 && second[i] != 0) isCollide = true;
                    }


                    // process
                    if (isCollide)
                    {
                        // On a mistake the piece stays, its sound plays and the mistake count
                        // rises by one.
                        ReplaySound(MistakeMedia);
                        Game.GetInstance().SetMistakes(Game.GetInstance().GetMistakes() + 1);
                    }
                    else
                    {
                        var shape = polygon.Tag as string;

                        if (shape == null)
                        {
                            // The score is read while Tag still holds the Piece, before Tag is
                            // replaced below.
                            var points = ((Piece)polygon.Tag).ShapeScore();
                            var piece = (Piece)polygon.Tag;
                            if (piece.Type() != ShapeKind.Bonus)
                            {
                                ClockMedia.Stop();
                                PlaySlideSound();
                            }
                            else
                            {
                                BonusMedia.Stop();
                                // The bonus clip is rewound to 100 ms before its copy is made,
                                // since the copy takes its source but starts at zero.
                                BonusMedia.Position = TimeSpan.FromMilliseconds(100);
                                ReplaySound(BonusMedia);
                            }
                            // A string Tag marks the piece as picked for the covering scan and the
                            // board-clear check.
                            polygon.Tag = "Alexgray";
                            SnapshotCanvas.Children.Clear();
                            ShapesCanvas.Children.Remove(polygon);
                            Game.GetInstance().Score += points;

                            // set up animation
                            Storyboard sb2 = new Storyboard() { Duration = TimeSpan.FromMilliseconds(1000) };
                            // setup animation1 first
                            var animation = new DoubleAnimation
                            {
                                From = 1,
                                To = 0
                            };

                            sb2.Children.Add(animation);
                            // setup second animation
                            TextBlock t_ = new TextBlock() { Text = points.ToString(), FontSize = 36 };
                            StreamResourceInfo resource = Application.GetResourceStream(new Uri("BrushScript.ttf", UriKind.Relative));

                            t_.FontSource = new FontSource(resource.Stream);
                            t_.FontFamily = new System.Windows.Media.FontFamily("BrushScript.ttf#BrushScript");
                            t_.FontWeight = FontWeights.Bold;
                            t_.Foreground = new SolidColorBrush(Colors.Black);

                            // Keeps the label inside the 640 by 480 area: it is pulled back from
                            // the right and bottom edges first, then from the left and top.
                            Point p = e.GetPosition(FloatingTextCanvas);
                            double l2 = p.X - t_.ActualWidth / 2;
                            double t2 = e.GetPosition(FloatingTextCanvas).Y - t_.ActualHeight / 2;

                            if (l2 + t_.ActualWidth > 640)
                                l2 = 640 - t_.ActualWidth;
                            if (l2 < 0)
                                l2 = 0;

                            if (t2 + t_.ActualHeight > 480)
                                t2 = 480 - t_.ActualHeight;
                            if (t2 < 0)
                                t2 = 0;

                            t_.SetValue(Canvas.LeftProperty, l2);
                            t_.SetValue(Canvas.TopProperty, t2);

                            FloatingTextCanvas.Children.Add(t_);

                            var animation2 = new DoubleAnimation
                            {
                                From = t2,
                                To = t2 - 50
                            };
                            sb2.Children.Add(animation2);
                            // associate animations with targets
                            Storyboard.SetTarget(animation, t_);
                            Storyboard.SetTargetProperty(animation, new PropertyPath(Canvas.OpacityProperty));

                            Storyboard.SetTarget(animation2, t_);
                            Storyboard.SetTargetProperty(animation2, new PropertyPath(Canvas.TopProperty));

                            sb2.Completed += delegate
                            {
                                FloatingTextCanvas.Children.Remove(t_);
                            };

                            sb2.Begin();

                            // Runs after the piece has left the canvas, so picking the last piece
                            // starts the level end.
                            CheckLevelEnd();
                        }
                    }

                    // Returns, leaving the board as it is, while any child still carries a Piece.
                    // Otherwise it stops all bonus fades and clears the canvas.
                    for (int i = 0; i < ShapesCanvas.Children.Count; i++)
                    {
                        Shape rect = ShapesCanvas.Children[i] as Shape;
                        if (rect != null)
                        {
                            var shape = rect.Tag as string;
                            if (shape == null) return;
                        }
                    }

                    foreach (Storyboard sb in storyboards)
                    {
                        sb.Stop();
                    }
                    storyboards.Clear();
                    ShapesCanvas.Children.Clear();
                }
            }
        }

        /// <summary>
        /// Once the shapes canvas is empty, the game is stopped and a one-second storyboard then
        /// awards 100 points per second left, truncated. For example, 12.34 s gives 1234. The sound
        /// plays only for a positive bonus, but the bonus is always added and shown, and showing it
        /// leads on to the next level.
        /// </summary>
        private void CheckLevelEnd()
        {
            if (ShapesCanvas.Children.Count == 0)
            {
                Game.GetInstance().Stop();
                levelUpSB = new Storyboard() { Duration = TimeSpan.FromMilliseconds(1000) };

                EventHandler clockFinish = null ;

                clockFinish = (object s, EventArgs ea) =>
                {
                    var bonus = (int)(Game.GetInstance().TimeLeft.TotalSeconds * 100);
                    if (bonus > 0)
                    {
                        PlaySound("stage.wav");
                    }
                    Game.GetInstance().Score += bonus;
                    ShowTimeBonus(bonus);
                };

                levelUpSB.Completed += clockFinish;
                levelUpSB.Begin();
            }
        }

        /// <summary>
        /// Builds a white copy for the overlap test, with the same points, stroke thickness and
        /// transform object. The 1 px shift is applied to every clone, so relative overlaps are
        /// unchanged. Only filled sources get a fill, so an outlined polygon collides by its stroke
        /// alone, while a bonus rectangle collides across its whole area.
        /// </summary>
        private Polygon clonePolygon(Polygon source)
        {
            double left = (double)source.GetValue(Canvas.LeftProperty) + 1;
            double top = (double)source.GetValue(Canvas.TopProperty) + 1;

            Polygon clone = new Polygon();
            clone.SetValue(Canvas.LeftProperty, left);
            clone.SetValue(Canvas.TopProperty, top);

            if (source.Fill != null)
            {
                clone.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            }

            clone.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            clone.StrokeThickness = source.StrokeThickness;
            clone.RenderTransform = source.RenderTransform;
            clone.Points = new PointCollection();
            for (int i = 0; i < source.Points.Count; i++)
            {
                clone.Points.Add(source.Points[i]);
            }

            return clone;
        }

        /// <summary>
        /// Shows the bonus at the centre of the 640 by 480 area, fading and rising 50 px over one
        /// second. Its completion starts IncRound, so the level advances only through this
        /// storyboard.
        /// </summary>
        void ShowTimeBonus(int bonus)
        {
            double centreX = 320;
            double centreY = 240;
            Storyboard sb = new Storyboard() { Duration = TimeSpan.FromMilliseconds(1000) };
            var animation = new DoubleAnimation
            {
                From = 1,
                To = 0
            };

            sb.Children.Add(animation);
            // setup second animation
            TextBlock t_ = new TextBlock() { Text = "+ " + bonus.ToString(), FontSize = 36 };
            StreamResourceInfo resource = Application.GetResourceStream(new Uri("BrushScript.ttf", UriKind.Relative));

            t_.FontSource = new FontSource(resource.Stream);
            t_.FontFamily = new System.Windows.Media.FontFamily("BrushScript.ttf#BrushScript");
            t_.FontWeight = FontWeights.Bold;
            t_.Foreground = new SolidColorBrush(Colors.Black);

            t_.SetValue(Canvas.LeftProperty, centreX - t_.ActualWidth / 2);
            t_.SetValue(Canvas.TopProperty, centreY - t_.ActualHeight / 2);

            FloatingTextCanvas.Children.Add(t_);

            var animation2 = new DoubleAnimation
            {
                From = centreY,
                To = centreY - 50
            };
            sb.Children.Add(animation2);

            Storyboard.SetTarget(animation, t_);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Canvas.OpacityProperty));

            Storyboard.SetTarget(animation2, t_);
            Storyboard.SetTargetProperty(animation2, new PropertyPath(Canvas.TopProperty));

            sb.Completed += delegate
            {
                FloatingTextCanvas.Children.Remove(t_);
                IncRound();
            };
            sb.Begin();
        }

        /// <summary>
        /// Fades the flash overlay from 1 to 0 over 2 s while the pulse scale grows from 0.1 to 1
        /// in 0.5 s. The storyboard completes after the longer animation. It then raises the level,
        /// stops the game and navigates to a new MainPage, which builds the next level.
        /// </summary>
        void IncRound()
        {
            lock (mylock)
            {
                // setup final animation
                var animation = new DoubleAnimation
                {
                    From = 1,
                    To = 0,
                    Duration = TimeSpan.FromMilliseconds(2000)
                };
                // setup level up
                var animation_o1 = new DoubleAnimation()
                {
                    From = 0.1,
                    To = 1,
                    Duration = TimeSpan.FromMilliseconds(500)
                };

                var animation_o2 = new DoubleAnimation()
                {
                    From = 0.1,
                    To = 1,
                    Duration = TimeSpan.FromMilliseconds(500)
                };

                // associate storyboard
                Storyboard.SetTarget(animation, FlashOverlay);
                Storyboard.SetTargetProperty(animation, new PropertyPath(Canvas.OpacityProperty));

                Storyboard.SetTarget(animation_o1, PulseScale);
                Storyboard.SetTarget(animation_o2, PulseScale);
                Storyboard.SetTargetProperty(animation_o1, new PropertyPath(ScaleTransform.ScaleXProperty));
                Storyboard.SetTargetProperty(animation_o2, new PropertyPath(ScaleTransform.ScaleYProperty));

                // paint LevelUp
                FlashOverlay.Visibility = Visibility.Visible;

                Storyboard mainGroupStoryBoard = new Storyboard();
                playingSB = mainGroupStoryBoard;
                mainGroupStoryBoard.Children.Add(animation);
                mainGroupStoryBoard.Children.Add(animation_o1);
                mainGroupStoryBoard.Children.Add(animation_o2);

                mainGroupStoryBoard.Completed += delegate
                {
                    lock (mylock)
                    {
                        FlashOverlay.Visibility = Visibility.Collapsed;
                        Game.GetInstance().Level += 1;
                        Game.GetInstance().Stop();

                        ((PageSwitcher)Application.Current.RootVisual).Navigate(new MainPage());

                        GC.Collect();
                    }
                };
                
                mainGroupStoryBoard.Begin();
            }
        }
        /// <summary>
        /// Hides the menu and fills the high-result grid from the list Game returns.
        /// </summary>
        private void HighResultButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // pop up the leader borad
            this.MenuPanel.Visibility = Visibility.Collapsed;
            this.HighResultPanel.Visibility = Visibility.Visible;
            HighResultsGrid.ItemsSource = Game.GetInstance().UpdateHighResultsList();
        }

        /// <summary>
        /// Opens another page in the browser window.
        /// </summary>
        private void MoreGamesButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HtmlPage.Window.Navigate(new Uri("http://www.moregames.example", UriKind.Absolute));
        }

        #region Score Log Methods

        private void UserName_KeyDown(object sender, KeyEventArgs e)
        {
                       
        }

        /// <summary>
        /// The sender must be a Grid whose first child is a Path. That path gets a white 2 px
        /// outline while the mouse is over it.
        /// </summary>
        private void Path_MouseEnter(object sender, MouseEventArgs e)
        {
            var p = (sender as Grid).Children[0] as Path;
            p.Stroke = new SolidColorBrush(Colors.White);
            p.StrokeThickness = 2;

        }

        private void Path_MouseLeave(object sender, MouseEventArgs e)
        {
            var p = (sender as Grid).Children[0] as Path;
            p.Stroke = null;

        }

        /// <summary>
        /// Both branches set colour and weight, so a reused row never keeps the highlight. Only the
        /// row whose index matches HighResultSelected is shown red and bold.
        /// </summary>
        private void HighResultList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (e.Row.GetIndex() == Game.GetInstance().HighResultSelected)
            {
                e.Row.Foreground = new SolidColorBrush(Colors.Red);
                e.Row.FontWeight = FontWeights.Bold;
            }
            else
            {
                e.Row.Foreground = (sender as DataGrid).Foreground;
                e.Row.FontWeight = FontWeights.Normal;
            }
        }

        #endregion


        #endregion

        private void MuteCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Mute toggles between 0 and 1, so a volume above 1 is replaced by 0 on the first
            // click.
            if (Game.GetInstance().GetVolume() > 0)
            {
                Game.GetInstance().SetVolume(0);
            }
            else
            {
                Game.GetInstance().SetVolume(1);
            }
            DisplayMusicStatus();
        }

        /// <summary>
        /// All three media elements take the stored volume, and both speaker paths are visible only
        /// when it is above 0.
        /// </summary>
        private void DisplayMusicStatus()
        {
            ClockMedia.Volume = Game.GetInstance().GetVolume();
            BonusMedia.Volume = Game.GetInstance().GetVolume();
            MistakeMedia.Volume = Game.GetInstance().GetVolume();
            if (Game.GetInstance().GetVolume() > 0)
            {
                SpeakerPath.Visibility = System.Windows.Visibility.Visible;
                SpeakerWavePath.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                SpeakerPath.Visibility = System.Windows.Visibility.Collapsed;
                SpeakerWavePath.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Posts the score and the escaped name as a form body, then refreshes the grid with this
        /// entry selected once the upload completes.
        /// </summary>
        private void SubmitButton_Click(object sender, RoutedEventArgs e)
        {
            ResultsGrid.Visibility = Visibility.Collapsed;
            HighResultPanel.Visibility = Visibility.Visible;

            WebClient client = new WebClient();
            Uri uri = new Uri("http://scores.example/submit", UriKind.Absolute);
            string format = "score={0}&name={1}";
            client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            client.UploadStringAsync(uri, string.Format(format, Game.GetInstance().Score, Uri.EscapeDataString(UserNameBox.Text)));
            client.UploadStringCompleted += (object s, UploadStringCompletedEventArgs ea) =>
            {
                Game.GetInstance().UpdateHighResultsListWithSelection(HighResultsGrid, UserNameBox.Text, Game.GetInstance().Score);
            };
        }

        /// <summary>
        /// Returns to the menu with the board dimmed behind it and the snapshot layer hidden.
        /// </summary>
        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            HighResultPanel.Visibility = Visibility.Collapsed;
            ResultsGrid.Visibility = Visibility.Collapsed;
            MenuPanel.Visibility = Visibility.Visible;
            ShapesCanvas.Opacity = 0.3;
            SnapshotCanvas.Opacity = 0;
            OverlayGrid.Opacity = 0.3;
        }
                    
        /// <summary>
        /// Starts from level 1 with a zero score. Reset runs before the new page is built, and that
        /// page then loads level 1.
        /// </summary>
        private void PlayButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MenuPanel.Visibility = Visibility.Collapsed;
            Game.GetInstance().Level = 1;
            Game.GetInstance().Score = 0;
            Game.GetInstance().Reset();

            ((PageSwitcher)Application.Current.RootVisual).Navigate(new MainPage());
        }

        /// <summary>
        /// Stops the level-up and flash storyboards and every bonus fade before leaving, then
        /// resets the game and shows the start page.
        /// </summary>
        private void HomeCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            lock (mylock)
            {
                if (levelUpSB != null)
                {
                    levelUpSB.Stop();
                }
                if (playingSB != null)
                {
                    playingSB.Stop();
                }
                Game.GetInstance().Stop();
                Game.GetInstance().Reset();

                foreach (Storyboard sb in storyboards)
                {
                    sb.Stop();
                }
                storyboards.Clear();
                ShapesCanvas.Children.Clear();

                Game.GetInstance().GameOver -= (object ss, EventArgs ee) => { };

                FlashOverlay.Visibility = Visibility.Collapsed;
                ((PageSwitcher)Application.Current.RootVisual).Navigate(new StartPage());
            }
        }
    }
}
