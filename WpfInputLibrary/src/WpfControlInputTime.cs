/*
 * Lets the user answer a time-of-day question, reading the old answer from iwe.IevOld and writing
 * the result into iwe.IevNew and iwe.Dlit. A checkbox decides whether a time is given at all:
 * unchecked means no value, and the picker is editable only while it is checked. Each user change
 * runs GetValueNow to turn the picker value into a new entry value, then IsValueOK to run the
 * entry's checks and report the message through Pdp. The preparing flag skips that pair while the
 * control sets its own values, and a locked answer keeps its old value and beeps on typing.
 */
using System;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    public partial class WpfControlInputTime : UserControl
    {
        private readonly ProjectSettings psMain;
        private readonly ProjectDetailsPortable Pdp;
        private readonly InputWindowEntry iwe;
        /// <summary>
        /// Set once in the constructor from the old status; when true the blank button stays
        /// hidden, typed keys are swallowed and shown text gets the lock suffix.
        /// </summary>
        private readonly bool isAnswerLock;
        /// <summary>
        /// Last message passed to DoInputShowError; IsValueOK compares against it so an unchanged
        /// message is not sent again and does not beep again.
        /// </summary>
        private string strErrorShowing;
        /// <summary>
        /// True while code sets the checkbox or picker itself, so the change handlers skip
        /// validation for those changes.
        /// </summary>
        private bool preparing;

        public WpfControlInputTime(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputWindowEntry iweIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = pdpIn;
            iwe = iweIn;

            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            strErrorShowing = "";

            pictureBoxIcon.Source = (BitmapImage)FindResource("questionIcon");
            pictureBoxType.Source = (BitmapImage)FindResource("questionTime");
            // A locked answer keeps Locked status with the old value; otherwise the old value
            // starts out as a completed input, so leaving without changes keeps it.
            if (iwe.IevOld.Ies == InputEntryStatus.Locked)
            {
                isAnswerLock = true;
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Locked, iwe.IevOld.ObjectValue);
            }
            else
            {
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.InputCompleted, iwe.IevOld.ObjectValue);
            }
            if (iwe.Qve.BlankAllowed && !isAnswerLock)
            {
                buttonEmpty.Visibility = Visibility.Visible;
            }
            else
            {
                buttonEmpty.Visibility = Visibility.Hidden;
            }

            // The picker is editable only while the checkbox is checked; the Checked and Unchecked
            // handlers keep this in step afterwards.
            if (timeCheck.IsChecked != true)
            {
                timePicker.CanEdit(false);
            }

            PrepareLayout();
        }

        private void Time_PreviewKeyDown(object sender, KeyEventArgs kea)
        {
            try
            {
                Key key = kea.Key;
                // Keys are tested in order: ignored keys pass untouched, then NumLock, Return,
                // Up/Down and the skip keys each go to Pdp before the lock check, so navigation
                // still works on a locked answer.
                if (WpfTools.InputIgnoreKey(key))
                {
                    return;
                }

                if (key == Key.NumLock)
                {
                    Pdp.DoInputNumlock(this, kea);
                    return;
                }
                if (key == Key.Return)
                {
                    Pdp.DoInputCompletedEntry(this, new EventArgsBool(true));
                    kea.Handled = true;
                    return;
                }
                if (key == Key.Up || key == Key.Down)
                {
                    Pdp.DoInputUpDown(this, kea);
                    kea.Handled = true;
                    return;
                }
                char c = NativeMethods.GetCharFromKey(key);
                if (key == Key.F5 || c == '*')
                {
                    Pdp.DoInputSkipEntry(this, kea);
                    kea.Handled = true;
                    return;
                }

                // Any other key on a locked answer beeps and is marked handled so the picker never
                // sees it; on an unlocked answer it reaches the picker.
                if(isAnswerLock)
                {
                    SystemSounds.Beep.Play();
                    kea.Handled = true;
                }
            }
            catch 
            {
            }
        }

        private void ButtonEmpty_Click(object sender, RoutedEventArgs e)
        {
            // Records an explicit empty answer with no value and completes the entry at once.
            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.InputEmpty);
            Pdp.DoInputCompletedEntry(this, new EventArgsBool(true));
        }

        private void TimePicker_ValueChanged(object sender, EventArgs e)
        {
            if (!preparing)
            {
                GetValueNow();
                IsValueOK(InputWhenChecking.UserValue);
            }
        }

        private void TimeBox_Clicked(object sender, EventArgs e)
        {
            // Checking the box here makes the picker editable through TimeCheck_Checked, which
            // also validates the current value.
            timeCheck.IsChecked = true;
        }

        private void TimeCheck_Checked(object sender, RoutedEventArgs e)
        {
            timePicker.CanEdit(true);
            if (!preparing)
            {
                GetValueNow();
                IsValueOK(InputWhenChecking.UserValue);
            }
        }

        private void TimeCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            timePicker.CanEdit(false);
            if (!preparing)
            {
                GetValueNow();
                IsValueOK(InputWhenChecking.UserValue);
            }
        }
        public void SetBorder(SolidColorBrush scb)
        {
            controlBorder.BorderBrush = scb;
        }
        public void SetBackground(SolidColorBrush scb)
        {
            controlBorder.Background = scb;
        }

        /// <summary>
        /// Fills question, instruction and location texts, shows the stored answer and runs a first
        /// check with InputWhenChecking.None; preparing stays true throughout so events raised by
        /// ShowResponse do not replace IevNew.
        /// </summary>
        internal void PrepareLayout()
        {
            preparing = true;
            try
            {
                labelQuestion.Text = iwe.StrQuestion;
                labelInstruct.Text = iwe.StrInstruct;
                labelInstruct.Background = iwe.SbrInstruct;
                // Locations are shown only when Pdp enables them and the entry is a question,
                // which is the case the cast to QuestionEntry relies on.
                if (Pdp.LocationsInInput && iwe.Entry.EntryType == EntryTypes.Question)
                {
                    QuestionEntry qe = (QuestionEntry)iwe.Entry;
                    labelLocation.Text = qe.DisplayEntryLocations();
                }
                ShowResponse();
                IsValueOK(InputWhenChecking.None);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            preparing = false;
        }

        internal void ShowResponse()
        {
            try
            {
                // A stored value is shown checked with its time in long time format; with no
                // stored value the box is cleared and the picker shows the current time, which
                // counts as no value until the box is checked.
                if (iwe.IevOld.ObjectValue != null)
                {
                    timeCheck.IsChecked = true;
                    timePicker.Value = (DateTime)iwe.IevOld.ObjectValue;
                    BottomDisplay(timePicker.Value.ToString("T"));
                }
                else
                {
                    timePicker.Value = DateTime.Now;
                    timeCheck.IsChecked = false;
                    BottomDisplay("");
                }
                if (iwe.Qve.BlankAllowed && !isAnswerLock)
                {
                    buttonEmpty.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonEmpty.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void GiveResponseFocus()
        {
            timePicker.Focus();
            // Shows the picker's full value in the status text, including its date part.
            BottomDisplay(timePicker.Value.ToString());
        }

        public bool MakeEmpty()
        {
            // preparing guards the uncheck so TimeCheck_Unchecked does not run GetValueNow and
            // replace the empty value with NoChecksYet.
            preparing = true;
            timeCheck.IsChecked = false;
            preparing = false;
            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.InputEmpty);
            IsValueOK(InputWhenChecking.Empty);
            // Returns true in every case; the check result is only shown, not returned.
            return true;
        }

        private void BottomDisplay(string strEntered)
        {
            if (isAnswerLock)
            {
                Pdp.DoInputShowText(this, new EventArgsString(strEntered.TrimEnd() + $" {AllTexts.INF_Input_LockAnswer}"));
            }
            else
            {
                Pdp.DoInputShowText(this, new EventArgsString(strEntered.TrimEnd()));
            }
        }

        private void GetValueNow()
        {
            try
            {
                // Unchecked means no time given: status NoChecksYet with no value and an
                // Information log type, so IsValueOK still passes it to CheckNewValue.
                if (timeCheck.IsChecked != true)
                {
                    iwe.IevNew = new InputEntryValue(0, InputEntryStatus.NoChecksYet);
                    iwe.Dlit = DataLogItemTypes.Information;
                    BottomDisplay("");
                    return;
                }
                // The time is packed as HHMMSS for IsValidValue, e.g. 14:05:09 gives 140000 + 500
                // + 9 = 140509, passed as the string "140509".
                int iHMS = timePicker.Value.Hour * 10000 + timePicker.Value.Minute * 100 + timePicker.Value.Second;
                iwe.Dlit = iwe.Qve.IsValidValue(iHMS.ToString());
                if (iwe.Dlit == DataLogItemTypes.Information)
                {
                    DateTime dt = timePicker.Value;
                    // Only the time of day is kept, placed on the first day of
                    // EntryConstants.MinimumYear, so the date held by the picker never reaches the
                    // answer.
                    iwe.IevNew = new InputEntryValue(0, InputEntryStatus.NoChecksYet, new DateTime(EntryConstants.MinimumYear, 1, 1, dt.Hour, dt.Minute, dt.Second));
                }
                else
                {
                    // A failed check stores Invalid with no value; IsValueOK then skips
                    // CheckNewValue so this Dlit is the one reported.
                    iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Invalid);
                }
                BottomDisplay(timePicker.Value.ToString());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                // On an exception the old value is kept but marked Invalid, and Dlit Bad makes
                // IsValueOK report an error.
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Invalid, iwe.IevOld.ObjectValue);
                iwe.Dlit = DataLogItemTypes.Bad;
            }
        }

        /// <summary>
        /// Returns true only when iwe.Dlit ends as Information; the message comes from
        /// iwe.GetItemTypeText, with the valid range appended for NumericNotInRange, and is shown
        /// only when it differs from the last one.
        /// </summary>
        public bool IsValueOK(InputWhenChecking iwc)
        {
            if (iwe.IevNew.Ies != InputEntryStatus.Invalid)
            {
                iwe.CheckNewValue(iwc);
            }

            string strMessage = iwe.GetItemTypeText();
            if (iwe.Dlit == DataLogItemTypes.NumericNotInRange)
            {
                strMessage += " " + iwe.Entry.ShowValidRange();
            }

            if (strErrorShowing != strMessage)
            {
                strErrorShowing = strMessage;
                Pdp.DoInputShowError(this, new EventArgsString(strMessage));
                // Beeps only for results other than Information, so returning to the normal text
                // is silent.
                if (iwe.Dlit != DataLogItemTypes.Information)
                {
                    SystemSounds.Beep.Play();
                }
            }

            if (iwe.Dlit == DataLogItemTypes.Information)
            {
                return true;
            }

            return false;
        }
    }
}
