/*
 * A user control holds a time of day as three integer fields edited through three text boxes, with
 * the control as each box's data context. The string properties parse and range-check typed text
 * and raise TimeValueChanged only when a field really changes, while the arrow keys step fields
 * directly and raise nothing. Value joins the fields into a DateTime on a fixed date, and its
 * setter goes through the string properties. Typing two characters moves focus from hours to
 * minutes to seconds, and clicking a box raises TimeClicked and empties it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Interaction logic for WpfControlTimePicker.xaml
    /// </summary>
    public partial class WpfControlTimePicker : UserControl
    {
        /// <summary>
        /// Raised by the three string setters when a parsed value differs from the stored one.
        /// </summary>
        public event EventHandler TimeValueChanged;

        /// <summary>
        /// Raised by the three click handlers, before the clicked box is emptied.
        /// </summary>
        public event EventHandler TimeClicked;

        /// <summary>
        /// All three start at 0, so a new control's Value is midnight on the fixed date.
        /// </summary>
        private int _hours { get; set; }
        private int _mins { get; set; }
        private int _secs { get; set; }

        public WpfControlTimePicker()
        {
            this.InitializeComponent();
            this.strHours.DataContext = this;
            this.strMins.DataContext = this;
            this.strSecs.DataContext = this;
        }

        /// <summary>
        /// The date part of an assigned value is dropped: setting 14:07:09 on any day stores 14, 7
        /// and 9, and reading returns January 1 of EntryConstants.MinimumYear at 14:07:09.
        /// </summary>
        public DateTime Value
        {
            get
            {
                // The arrow keys and the setters keep each field in its range, so this does not
                // throw.
                return new DateTime(VeldaTro.Britenix.Portable.Library.EntryConstants.MinimumYear, 1, 1, this._hours, this._mins, this._secs);
            }

            // Each changed component raises TimeValueChanged once, so one assignment can raise it
            // up to three times, and unchanged components raise nothing.
            set
            {
                this.StrHour = value.Hour.ToString();
                this.StrMin = value.Minute.ToString();
                this.StrSec = value.Second.ToString();
            }
        }

        /// <summary>
        /// The rebuilt value equals the current fields, so each string setter finds no change and
        /// no event is raised.
        /// </summary>
        public void OnTimeChanged(DependencyObject obj)
        {
            this.Value = new DateTime(VeldaTro.Britenix.Portable.Library.EntryConstants.MinimumYear, 1, 1, this._hours, this._mins, this._secs);
        }

        /// <summary>
        /// Arrow keys step the matching field within its range, without wrapping, and raise no
        /// event, so 23 plus Up stays 23 and 0 plus Down stays 0.
        /// </summary>
        private void Down(object sender, KeyEventArgs args)
        {
            // The sender's Name picks the field; other names, and keys other than Up and Down,
            // change nothing.
            switch (((Grid)sender).Name)
            {
                case "hour":
                    {
                        if (args.Key == Key.Up && this._hours < 23)
                        {
                            this._hours += 1;
                        }

                        if (args.Key == Key.Down && this._hours > 0)
                        {
                            this._hours -= 1;
                        }

                        break;
                    }

                case "min":
                    {
                        if (args.Key == Key.Up && this._mins < 59)
                        {
                            this._mins += 1;
                        }

                        if (args.Key == Key.Down && this._mins > 0)
                        {
                            this._mins -= 1;
                        }

                        break;
                    }

                case "sec":
                    {
                        if (args.Key == Key.Up && this._secs < 59)
                        {
                            this._secs += 1;
                        }

                        if (args.Key == Key.Down && this._secs > 0)
                        {
                            this._secs -= 1;
                        }

                        break;
                    }
            }
        }

        // String values for display
        public string StrHour
        {
            get
            {
                // No zero padding, so seven hours displays as "7", not "07".
                return this._hours.ToString();
            }
            set
            {
                int result;
                // Text that does not parse as an integer, including empty text, or an integer
                // outside 0 to 23, leaves the field unchanged.
                if (Int32.TryParse(value, out result) && result >= 0 && result < 24)
                {
                    // Re-entering the same value raises no event: "05" parses to 5, which equals a
                    // stored 5.
                    if (this._hours != result)
                    {
                        this._hours = result;
                        this.TimeValueChanged?.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        public string StrMin
        {
            get
            {
                return this._mins.ToString();
            }
            set
            {
                int result;
                // Same rule as hours with the range 0 to 59, so "60" is rejected and the old
                // minutes stay.
                if (Int32.TryParse(value, out result) && result >= 0 && result < 60)
                {
                    if (this._mins != result)
                    {
                        this._mins = result;
                        this.TimeValueChanged?.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        public string StrSec
        {
            get
            {
                return this._secs.ToString();
            }
            set
            {
                int result;
                if (Int32.TryParse(value, out result) && result >= 0 && result < 60)
                {
                    if (this._secs != result)
                    {
                        this._secs = result;
                        this.TimeValueChanged?.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        // Autotab of edit boxes
        private void Hour_changed(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Exactly two characters in the hour box clears the minutes box and moves keyboard
                // focus there; a one-digit hour leaves focus where it is.
                if (this.strHours.Text.Length == 2)
                {
                    this.strMins.Clear();
                    Keyboard.Focus(this.strMins);
                }
            }
            catch
            {
            }
        }

        private void Min_Changed(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The seconds box has no such handler, so focus stays in it however much is typed.
                if (this.strMins.Text.Length == 2)
                {
                    this.strSecs.Clear();
                    Keyboard.Focus(this.strSecs);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the text colour changes: gray when change is false, black when true.
        /// </summary>
        public void CanEdit(bool change)
        {
            if (!change)
            {
                this.strHours.Foreground = new SolidColorBrush(Colors.Gray);
                this.strMins.Foreground = new SolidColorBrush(Colors.Gray);
                this.strSecs.Foreground = new SolidColorBrush(Colors.Gray);
            }

            if (change)
            {
                this.strHours.Foreground = new SolidColorBrush(Colors.Black);
                this.strMins.Foreground = new SolidColorBrush(Colors.Black);
                this.strSecs.Foreground = new SolidColorBrush(Colors.Black);
            }
        }

        private void BringFocusH_Click(object sender, MouseButtonEventArgs e)
        {
            // Subscribers are notified before the box is cleared. Clearing only empties the text;
            // the stored field keeps its old value because empty text does not parse.
            this.TimeClicked?.Invoke(this, new EventArgs());
            this.strHours.Clear();
        }

        private void BringFocusM_Click(object sender, MouseButtonEventArgs e)
        {
            // Same order as the hour box: notify first, then empty the minutes box.
            this.TimeClicked?.Invoke(this, new EventArgs());
            this.strMins.Clear();
        }

        private void BringFocusS_Click(object sender, MouseButtonEventArgs e)
        {
            // Same order again for the seconds box.
            this.TimeClicked?.Invoke(this, new EventArgs());
            this.strSecs.Clear();
        }
    }
}
