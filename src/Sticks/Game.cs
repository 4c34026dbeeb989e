/*
 * Keeps the shared game state: level, score, time left, mistakes, volume and running flag, raising
 * PropertyChanged so bound views update. Start records a start time and runs a 10 ms
 * DispatcherTimer whose tick recomputes the time left from the current board's limit, minus five
 * seconds per mistake. The tick raises GameOver once less than a second remains. Setting Score
 * runs a self-restarting zero-length storyboard that moves AnimatedScore toward the new value over
 * 500 ms. The high-result methods post action=get to the scores endpoint and parse the
 * ampersand-separated reply into Data rows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using System.Windows.Threading;
using System.Windows.Browser;
using System.Collections.ObjectModel;
using System.ServiceModel.Syndication;
using System.IO.IsolatedStorage;
using System.Windows.Controls.Primitives;
using System.Net;
using System.Windows.Markup;
using System.Xml.Serialization;
using System.ComponentModel;
using Puzzle;

namespace Sticks
{
    public class Game : INotifyPropertyChanged
    {
        /// <summary>
        /// Created by the static initializer; the constructor is private, so every caller of
        /// GetInstance shares this one object.
        /// </summary>
        private static Game _game = new Game();

        private int _level;
        /// <summary>
        /// Level is 1-based while this array is 0-based; GetCurrentLevel does the mapping.
        /// </summary>
        private Board[] _specs;

        private int _score;

        private TimeSpan _timeLeft;
        private DateTime _startTime;

        DispatcherTimer timer;
        /// <summary>
        /// GameOver is invoked in timer_Tick without a null check, so a handler must be assigned
        /// before Start lets the clock run out.
        /// </summary>
        public EventHandler<EventArgs> GameOver;
        public EventHandler<EventArgs> Tick;

        public int Level
        {
            get { return _level; }
            set
            {
                _level = value;

                // GetCurrentLevel reads Level, so _level must be assigned first or the old board's
                // limit would be used.
                _timeLeft = new TimeSpan(0, 0, GetCurrentLevel().GetTimeLimit());
    
                NotifyPropertyChanged("Level");
                // LevelAsString is computed from _level, so it is announced here alongside Level.
                NotifyPropertyChanged("LevelAsString");
                NotifyPropertyChanged("TimeLeft");
            }
        }
        public string LevelAsString { get { return "Level " + _level.ToString(); } }
        public int Score
        {
            get { return _score; }
            set
            {
                int oldScore = _score;
                _score = value;

                NotifyPropertyChanged("Score");

                // this animation does the trick
                Storyboard sb = new Storyboard { Duration = TimeSpan.FromMilliseconds(0) };
                DateTime startTime = DateTime.Now;
                double from = oldScore;
                // The difference may be negative, as when Reset sets 0, and the animation then
                // counts down.
                float points = _score - oldScore;

                sb.Completed += (s, ea) =>
                {
                    TimeSpan duration = DateTime.Now - startTime;
                    // Progress is linear in elapsed time; for example, from 100 to 200, after 250
                    // ms current is 100 + 250 / 500 * 100 = 150.
                    double current = from + (duration.TotalMilliseconds / 500 * points);

                    // At or past 500 ms the exact target is published and the storyboard is not
                    // restarted, ending the loop.
                    if (duration.TotalMilliseconds >= 500)
                    {
                        _animatedScore = (int)(from + points);
                        NotifyPropertyChanged("AnimatedScore");
                        return;
                    }

                    _animatedScore = (int)current;
                    NotifyPropertyChanged("AnimatedScore");

                    // Restarting the zero-length storyboard makes Completed fire again, so this
                    // lambda repeats on the UI thread until the branch above returns.
                    sb.Begin();
                };

                sb.Begin();
            }
        }
        private int _animatedScore;
        public int AnimatedScore
        {
            get { return _animatedScore; }
        }

        private double _volume;
        internal void SetVolume(double volume)
        {
            this._volume = volume;
        }
        internal double GetVolume()
        {
            return _volume;
        }

        /// <summary>
        /// Each mistake takes five seconds off the level's time limit in timer_Tick.
        /// </summary>
        private int _mistakes;
        internal void SetMistakes(int mistakes)
        {
            this._mistakes = mistakes;
        }
        internal int GetMistakes()
        {
            return _mistakes;
        }

        public TimeSpan TimeLeft { get { return _timeLeft; } }

        void timer_Tick(object sender, EventArgs ea)
        {
            TimeSpan diff = DateTime.Now - _startTime;

            // Remaining time is the limit minus 5 s per mistake minus elapsed time; with a 60 s
            // limit, 2 mistakes and 12.3 s elapsed, this gives 50 − 12.3 = 37.7 s.
            diff = new TimeSpan(0, 0, GetCurrentLevel().GetTimeLimit() - (GetMistakes() * 5)) - diff;

            if (diff.TotalSeconds <= 0)
            {
                // Clamped so TimeLeft never shows a negative span.
                diff = TimeSpan.Zero;
            }

            _timeLeft = diff;
            if (diff.TotalSeconds < 1)
            {
                // The timer is stopped before GameOver is raised so later ticks do not raise it
                // again.
                timer.Stop();
                this.GameOver(this, EventArgs.Empty);
            }

            NotifyPropertyChanged("TimeLeft");
        }

        internal Board GetCurrentLevel()
        {
            // Levels past the last board reuse the last one; with 5 boards, Level 3 gives index 2
            // and Level 7 gives index 4. Level must be at least 1.
            return _specs[Level >= _specs.Length ? _specs.Length - 1: Level - 1];
        }

        private bool _running = false;

        internal bool GetIsRunning()
        {
            return _running;
        }
        internal void SetIsRunning(bool running)
        {
            _running = running;
        }
			
        private Game()
        {
            // Must be set before Level = 1 below, whose setter calls GetCurrentLevel.
            this._specs = LevelCatalog.Levels;
            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            timer.Tick += new EventHandler(timer_Tick);
            Level = 1;
            SetVolume(1);
            // -1 marks that no high-score row is selected.
            HighResultSelected = -1;
        }

        internal static Game GetInstance()
        {
            return _game;
        }

        internal void Start() 
        {
            // Start resets only the clock and mistakes; level and score carry over, so it is
            // called at the start of each level.
            this._startTime = DateTime.Now;
            this.SetMistakes(0);
            NotifyPropertyChanged("TimeLeft");
            timer.Start();
            SetIsRunning(true);
        }
        internal void Stop()
        {
            timer.Stop();
            SetIsRunning(false);
        }

        /// <summary>
        /// Reset does not stop the timer; Stop does that. Setting Score to 0 also animates the
        /// displayed score down.
        /// </summary>
        internal void Reset()
        {
            Level = 1;
            this.SetMistakes(0);
            Score = 0;
            HighResultSelected = -1;
            SetIsRunning(false);
        }

        public ObservableCollection<Data> UpdateHighResultsList()
        {
            // The collection is returned empty right away and is filled when the reply arrives;
            // ObservableCollection notifies bound controls as rows are added.
            var items = new ObservableCollection<Data>();

            WebClient client = new WebClient();
            client.Headers["Content-type"] = "application/x-www-form-urlencoded";
            string action = "action=get";

            Uri uri = new Uri(@"http://scores.example/getscores.php", UriKind.Absolute);

            client.UploadStringAsync(uri, action);
            client.UploadStringCompleted += (s, e) =>
            {
                                // A failed request has no result: the list stays empty.
                                if (e.Error != null) return;
                                string data = e.Result;

                                // The reply is read as key=value pieces in groups of three (name,
                                // score, Unix time), with a trailing piece after the last
                                // ampersand skipped by the loop bound. For example, n=a&s=5&t=100&
                                // splits into 4 pieces, so j=0 reads pieces 0 to 2 and the loop
                                // ends.
                                string[] split = data.Split('&');

                                items.Clear();

                                for (int j = 0; j < split.Length - 1; j += 3)
                                {
                                        string[] stringName = split[j].Split('=');
                                        string[] scoreString = split[j + 1].Split('=');
                                        string[] timeString = split[j + 2].Split('=');
                                        // Convert.ToInt32 throws on text that is not a whole
                                        // number.
                                        Int32 timeStamp = Convert.ToInt32(timeString[1]);
                                        DateTime localDay = new DateTime(1970, 1, 1, 0,0,0, DateTimeKind.Utc);
                                        // The timestamp counts seconds from the Unix epoch in UTC
                                        // and is then shown in local time.
                                        localDay = localDay.AddSeconds(timeStamp);
                                        localDay = localDay.ToLocalTime();
                                        // Rows with a zero or negative timestamp are dropped, but
                                        // Place still comes from position j / 3, so a dropped row
                                        // leaves a gap in the numbering.
                                        if (timeStamp > 0)
                                        {
                                        items.Add(new Data
                                        {
                                            Place = ((j / 3) + 1).ToString(),
                                            Name = stringName[1],
                                            Score = scoreString[1],
                                            Time = localDay.ToShortDateString() + " at " + localDay.ToShortTimeString()
                                        });
                                        }
                                }
            };
            return items;
        }

        private int _highScoreSelected;
        public int HighResultSelected
        {
            get { return _highScoreSelected; }
            set { _highScoreSelected = value; }
        }


        /// <summary>
        /// Parses the reply the same way as UpdateHighResultsList, then finds the first row
        /// matching both the user name and the score.
        /// </summary>
        public void UpdateHighResultsListWithSelection(DataGrid dataGrid, string userName, int score)
        {
            var items = new ObservableCollection<Data>();

            WebClient client = new WebClient();
            client.Headers["Content-type"] = "application/x-www-form-urlencoded";
            string action = "action=get";

            Uri uri = new Uri(@"http://scores.example/getscores.php", UriKind.Absolute);

            client.UploadStringAsync(uri, action);
            client.UploadStringCompleted += (s, e) =>
            {
                // A failed request has no result: the grid keeps what it shows.
                if (e.Error != null) return;
                string data = e.Result;

                string[] split = data.Split('&');

                items.Clear();

                for (int j = 0; j < split.Length - 1; j += 3)
                {
                    string[] stringName = split[j].Split('=');
                    string[] scoreString = split[j + 1].Split('=');
                    string[] timeString = split[j + 2].Split('=');
                    Int32 timeStamp = Convert.ToInt32(timeString[1]);
                    DateTime localDay = new DateTime(1970, 1, 1, 0,0,0, DateTimeKind.Utc);
                    localDay = localDay.AddSeconds(timeStamp);
                    localDay = localDay.ToLocalTime();
                    if (timeStamp > 0)
                    {
                        items.Add(new Data
                        {
                            Place = ((j / 3) + 1).ToString(),
                            Name = stringName[1],
                            Score = scoreString[1],
                            Time = localDay.ToShortDateString() + " at " + localDay.ToShortTimeString()
                        });
                    }
                }

                int i;
                // If nothing matches, i ends equal to items.Count, which is stored as the
                // selection and skips the scroll below.
                for (i = 0; i < items.Count; i++)
                {

                    if (items[i].Name == userName)
                    {
                        // The comparison is on text, so a server score of 050 would not match 50.
                        if (items[i].Score == score.ToString())
                        {
                            break;
                        }
                    }
                }

                HighResultSelected = i;
                dataGrid.ItemsSource = items;
                // The layout is updated before ScrollIntoView so the grid has built rows for the
                // new source.
                dataGrid.UpdateLayout();
                if (i < items.Count)
                    dataGrid.ScrollIntoView(items[i], null);
            };
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
