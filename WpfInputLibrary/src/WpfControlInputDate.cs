/*
 * Runs the input of one date answer for an InputWindowEntry, using a check box that switches the
 * answer on and a date picker. The constructor seeds IevNew from the stored value. PrepareLayout
 * then fills the labels and shows that value with preparing set, so the picker and box handlers
 * stay idle during setup. Afterwards each box or picker change runs GetValueNow, which packs and
 * validates the date into IevNew and Dlit, and then IsValueOK, which reports the resulting
 * message. Enter, Up/Down, F5 and NumLock are passed on through ProjectDetailsPortable calls.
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
    /// <summary>
    /// Interaction logic for WpfControlInputDate.xaml
    /// </summary>
    public partial class WpfControlInputDate : UserControl
    {
        private readonly ProjectSettings psMain;
        private readonly ProjectDetailsPortable Pdp;
        private readonly InputWindowEntry iwe;
        /// <summary>
        /// Set only in the constructor, from the stored status; it hides the Empty button, blocks
        /// keys and appends the lock text to the bottom line.
        /// </summary>
        private readonly bool isAnswerLock;
        /// <summary>
        /// Last text passed to DoInputShowError; IsValueOK sends it and beeps only when the text
        /// changes, so repeated checks with the same result stay quiet.
        /// </summary>
        private string strErrorShowing;
        /// <summary>
        /// True while PrepareLayout or MakeEmpty set controls from code, so the Checked and
        /// ValueChanged handlers skip recomputing.
        /// </summary>
        private bool preparing;
                
        public WpfControlInputDate(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputWindowEntry iweIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = pdpIn;
            iwe = iweIn;

            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            strErrorShowing = "";
            pictureBoxIcon.Source = (BitmapImage)this.FindResource("questionIcon");
            pictureBoxType.Source = (BitmapImage)this.FindResource("questionDate");

            // Same setup as the character control: the lock status is kept and any other status
            // becomes AnswerSet on a copy of the stored value.
            if (iwe.IevOld.Ies == InputEntryStatus.AnswerLock)
            {
                isAnswerLock = true;
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerLock, iwe.IevOld.ObjectValue);
            }
            else
            {
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerSet, iwe.IevOld.ObjectValue);
            }

            if (iwe.Qve.BlankAllowed && (!isAnswerLock))
            {
                buttonEmpty.Visibility = Visibility.Visible;
            }
            else
            {
                buttonEmpty.Visibility = Visibility.Hidden;
            }
            // Must come after IevNew and isAnswerLock are set, since IsValueOK reads IevNew and
            // BottomDisplay reads the lock.
            PrepareLayout();
        }

        private void Date_PreviewKeyDown(object sender, KeyEventArgs kea)
        {
            try
            {
                Key kt = kea.Key;
                // Ignored keys return unhandled, so they still reach the picker.
                if (WpfTools.InputIgnoreKey(kt)) { return; }

                if (kt == Key.NumLock)
                {
                    // NumLock is forwarded but not marked handled.
                    Pdp.DoInputNumlock(this, kea);
                    return;
                }
                if (kt == Key.Enter)
                {
                    Pdp.DoInputCompletedEntry(this, new EventArgsBool(true));
                    kea.Handled = true;
                    return;
                }
                if ((kt == Key.Up) || (kt == Key.Down))
                {
                    Pdp.DoInputUpDown(this, kea);
                    kea.Handled = true;
                    return;
                }
                char cc = NativeMethods.GetCharFromKey(kt);
                // F5 or the key mapped to '*' skips this entry.
                if ((kt == Key.F5) || (cc == '*'))
                {
                    Pdp.DoInputSkipEntry(this, kea);
                    kea.Handled = true;
                    return;
                }
                // A locked answer beeps and blocks key input to the picker.
                if (isAnswerLock) { SystemSounds.Beep.Play(); kea.Handled = true; }
            }
            catch { }
        }

        /// <summary>
        /// Pressing anywhere on the picker ticks the box, so picking a date turns the answer on.
        /// </summary>
        private void Date_Click(object sender, MouseButtonEventArgs e)
        {
            dateCheck.IsChecked = true;
        }

        /// <summary>
        /// Wired to Checked and Unchecked, so clearing the box also recomputes the value.
        /// </summary>
        private void DateCheck_Checked(object sender, RoutedEventArgs e)
        {
            if (!preparing)
            {
                GetValueNow();
                IsValueOK(InputWhenChecking.FinalChecking);
            }
        }

        private void ButtonEmpty_Click(object sender, RoutedEventArgs e)
        {
            // The empty answer carries no value and completes the entry directly, without going
            // through IsValueOK.
            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerNonApp);
            Pdp.DoInputCompletedEntry(this, new EventArgsBool(true));
        }

        private void DateTimePickerInput_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!preparing)
            {
                GetValueNow();
                IsValueOK(InputWhenChecking.FinalChecking);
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
        private void PrepareLayout()
        {
            preparing = true;
            try
            {
                labelQuestion.Text = iwe.StrQuestion;
                labelInstruct.Text = iwe.StrInstruct;
                labelInstruct.Background = iwe.SbrInstruct;

                if (Pdp.LocationsInInput)
                {
                    // Locations are shown only when the project flag is on and the entry is a
                    // question, since only QuestionEntry is cast here.
                    if (iwe.Entry.EntryType == EntryTypes.Question)
                    {
                        QuestionEntry qe = (QuestionEntry)iwe.Entry;
                        labelLocation.Text = qe.DisplayEntryLocations();
                    }
                }

                ShowResponse();
                // Runs the check once with the shown value so the first message appears with the
                // screen.
                IsValueOK(InputWhenChecking.PreparedScreen);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Reset after the catch, so a failure reported in the box still re-enables the
            // handlers.
            preparing = false;
        }

        internal void ShowResponse()
        {
            try
            {
                if (iwe.IevOld.ObjectValue != null)
                {
                    // Ticking the box raises DateCheck_Checked; during PrepareLayout the preparing
                    // flag keeps it from recomputing.
                    dateCheck.IsChecked = true;
                    // The stored object is cast straight to DateTime; any other type throws and is
                    // shown in the message box.
                    dateTimePickerInput.SelectedDate = (DateTime)iwe.IevOld.ObjectValue;
                    BottomDisplay(dateTimePickerInput.DisplayDate.ToShortDateString());
                }
                else
                {
                    // With no stored value, the picker shows today but stays unticked, so today is
                    // not taken as an answer.
                    dateTimePickerInput.SelectedDate = DateTime.Now;
                    dateCheck.IsChecked = false;
                    BottomDisplay("");
                }

                // This sets the Empty button from BlankAllowed and the lock, matching the
                // setting made in the constructor.
                if (iwe.Qve.BlankAllowed && (!isAnswerLock))
                {
                    buttonEmpty.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonEmpty.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void GiveResponseFocus()
        {
            dateTimePickerInput.Focus();
            // A null SelectedDate formats as an empty string here.
            BottomDisplay(dateTimePickerInput.SelectedDate.ToString());
        }

        public bool MakeEmpty()
        {
            // Clearing the picker would otherwise raise ValueChanged and rebuild IevNew from an
            // empty date.
            preparing = true;
            dateTimePickerInput.SelectedDate = null;
            preparing = false;
            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerNonApp);
            // Checked in Empty mode after IevNew is set, and the result is not used: the method
            // reports true in every case.
            IsValueOK(InputWhenChecking.Empty);
            return true;
        }

        private void BottomDisplay(string strEntered)
        {
            if (isAnswerLock)
            {
                // The lock text follows the trimmed entry after one space, so an empty entry
                // leaves a leading space.
                Pdp.DoInputShowText(this, new EventArgsString(strEntered.TrimEnd() + " " + AllTexts.INF_Input_LockAnswer));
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
                // Unticked, or null with IsChecked unknown, counts as no date: CorrectValue with
                // an AnswerError status and no value.
                if (dateCheck.IsChecked != true)
                {
                    iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerError);
                    iwe.Dlit = DataLogItemTypes.CorrectValue;
                    BottomDisplay("");
                }
                else
                {
                    // The date is packed as yyyymmdd for range checks, so 5 March 2021 gives
                    // 20210305. A null SelectedDate while ticked throws here and is reported as a
                    // processing error.
                    int iCheck = dateTimePickerInput.SelectedDate.Value.Year * 10000
                    + dateTimePickerInput.SelectedDate.Value.Month * 100 + dateTimePickerInput.SelectedDate.Value.Day;
                    // The validator gets the packed number as a string, e.g. "20210305".
                    iwe.Dlit = iwe.Qve.IsValidValue(iCheck.ToString());
                    if (iwe.Dlit == DataLogItemTypes.CorrectValue)
                    {
                        iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerSet, dateTimePickerInput.SelectedDate);
                    }
                    else
                    {
                        // A rejected date keeps status AnswerNotYet, so IsValueOK skips
                        // CheckNewValue and the Dlit set here decides the message.
                        iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerNotYet);
                    }
                    BottomDisplay(dateTimePickerInput.SelectedDate.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                // On failure the old value is kept under AnswerNotYet, with ProcessingError as the
                // message type.
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerNotYet, iwe.IevOld.ObjectValue);
                iwe.Dlit = DataLogItemTypes.ProcessingError;
            }
        }

        public bool IsValueOK(InputWhenChecking iwc)
        {
            // For AnswerNotYet the Dlit already set by GetValueNow is kept; other statuses are
            // rechecked for the given moment.
            if (iwe.IevNew.Ies != InputEntryStatus.AnswerNotYet)
            {
                iwe.CheckNewValue(iwc);
            }
            string strTemp = iwe.GetItemTypeText();
            // When the value is too high, the valid range is added to the message.
            if (iwe.Dlit == DataLogItemTypes.IntegerTooHigh) { strTemp += " " + iwe.Entry.ShowValidRange(); }
            // An unchanged message is not sent again, so one error beeps once until the result
            // changes.
            if (strErrorShowing != strTemp)
            {
                strErrorShowing = strTemp;
                Pdp.DoInputShowError(this, new EventArgsString(strTemp));
                if (iwe.Dlit != DataLogItemTypes.CorrectValue)
                {
                    SystemSounds.Beep.Play();
                }
            }
            if (iwe.Dlit == DataLogItemTypes.CorrectValue)
            {
                return true;
            }
            return false;
        }
    }
}
