/*
 * A WPF control that collects a free-text or fixed-width character answer for one input entry and
 * keeps `iwe.IevNew` and `iwe.Dlit` in step with what is typed. The constructor picks the icons,
 * seeds the new value from the old one and then calls `PrepareLayout`. After that, each text
 * change goes through `GetValueNow`, which stores the value and calls `IsValueOK`. `IsValueOK`
 * passes any changed error text to `Pdp`. The `preparing` flag stops the code's own writes to the
 * text box from being validated as user input. Navigation keys and completion are forwarded to
 * `Pdp` and are not handled here.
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
    /// Interaction logic for WpfControlInputCharacter.xaml
    /// </summary>
    public partial class WpfControlInputCharacter : UserControl
    {
        private readonly ProjectSettings psMain;
        private readonly ProjectDetailsPortable Pdp;
        private readonly InputWindowEntry iwe;
        /// <summary>
        /// Set only in the constructor, from the old status. When true, typing is swallowed with a
        /// beep, the empty button stays hidden and the bottom text carries the lock note.
        /// </summary>
        private readonly bool isAnswerLock;
        /// <summary>
        /// The last error text sent to `Pdp`. `IsValueOK` reports and beeps only when the text
        /// differs from this, so a repeated identical error stays silent.
        /// </summary>
        private string strErrorShowing;
        /// <summary>
        /// True while code writes `textBoxValue.Text`, so `TextBoxValue_TextChanged` skips
        /// `GetValueNow` for those writes.
        /// </summary>
        private bool preparing;
        /// <summary>
        /// True only when the last validated text held non-whitespace characters.
        /// </summary>
        private bool answerHasBeenSet;
                
        public WpfControlInputCharacter(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputWindowEntry iweIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = pdpIn;
            iwe = iweIn;

            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            strErrorShowing = "";
            answerHasBeenSet = false;

            pictureBoxIcon.Source = (BitmapImage)this.FindResource("questionIcon");
            if (iwe.Entry.AnswerType == AnswerType.VerbatimText)
            {
                pictureBoxType.Source = (BitmapImage)this.FindResource("questionVerb");
            }
            else
            {
                pictureBoxType.Source = (BitmapImage)this.FindResource("questionChar");
            }

            // The new value starts with the old object value, so an answer the user never edits
            // keeps its stored value and its lock status.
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
            // Runs last because `IsValueOK` inside `PrepareLayout` reads `iwe.IevNew`, which must
            // already be assigned above.
            PrepareLayout();
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs kea)
        {
            try
            {
                Key kt = kea.Key;
                // Ignored keys return without setting `Handled`, so the text box still processes
                // them normally.
                if(WpfTools.InputIgnoreKey(kt)) { return; }

                if (kt == Key.NumLock)
                {
                    // NumLock is forwarded but not marked handled, so the key also reaches the
                    // rest of WPF.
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
                // F5 is tested by key, while '*' is tested by the character the key maps to.
                char cc = NativeMethods.GetCharFromKey(kt);
                if ((kt == Key.F5) || (cc == '*'))
                {
                    Pdp.DoInputSkipEntry(this, kea);
                    kea.Handled = true;
                    return;
                }
                // Only keys that reach this point are blocked when locked. Enter, Up/Down, NumLock
                // and skip still work on a locked answer.
                if (isAnswerLock) { SystemSounds.Beep.Play(); kea.Handled = true; }
            }
            catch { }
        }

        /// <summary>
        /// Marks the entry not applicable with no value and completes it at once, without running
        /// `IsValueOK`.
        /// </summary>
        private void ButtonEmpty_Click(object sender, RoutedEventArgs e)
        {
            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerNonApp);
            Pdp.DoInputCompletedEntry(this, new EventArgsBool(true));
        }

        private void TextBoxValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!preparing)
            {
                GetValueNow();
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

                if (iwe.Entry.AnswerType == AnswerType.VerbatimText)
                {
                    // The box is filled with 'Z' characters: 2000 for verbatim text, or
                    // `DataWidth` otherwise, e.g. 5 for a width of 5. `preparing` keeps each
                    // append from being validated, and `ShowResponse` below replaces this text
                    // before the method returns.
                    for (int i = 0; i < 2000; i++)
                    {
                        textBoxValue.Text += "Z";
                    }
                }
                else
                {
                    for (int i = 0; i < iwe.Qve.DataWidth; i++)
                    {
                        textBoxValue.Text += "Z";
                    }
                }

                // Casing applies only to Question entries. If both flags are set, upper case wins.
                if (iwe.Entry.EntryType == EntryTypes.Question)
                {
                    QuestionEntry qe = (QuestionEntry)iwe.Entry;
                    if (qe.CaseUpper) { textBoxValue.CharacterCasing = CharacterCasing.Upper; }
                    else if (qe.CaseLower) { textBoxValue.CharacterCasing = CharacterCasing.Lower; }
                }

                if (Pdp.LocationsInInput)
                {
                    if (iwe.Entry.EntryType == EntryTypes.Question)
                    {
                        QuestionEntry qe = (QuestionEntry)iwe.Entry;
                        labelLocation.Text = qe.DisplayEntryLocations();
                    }
                }

                ShowResponse();
                // Shows the starting error state for the value that was loaded.
                IsValueOK(InputWhenChecking.PreparedScreen);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Reset after the catch, so an exception during preparation still re-enables
            // validation.
            preparing = false;
        }

        /// <summary>
        /// Replaces the text with as many empty lines as it currently wraps to (3 lines gives three
        /// newlines), reads `ActualHeight`, then restores the text. If an exception occurs, the
        /// height read on entry is returned.
        /// </summary>
        public double SetTextBoxLines()
        {
            double dHeight = this.ActualHeight;
            string strValue = textBoxValue.Text;
            preparing = true;
            try
            {
                int noLines = textBoxValue.LineCount;
                textBoxValue.Text = "";
                for (int i = 0; i < noLines; i++)
                {
                    textBoxValue.Text += Environment.NewLine;
                }
                dHeight = this.ActualHeight;
            }
            catch { }
            textBoxValue.Text = strValue;
            preparing = false;
            return dHeight;
        }

        internal void ShowResponse()
        {
            try
            {
                if (iwe.IevOld.ObjectValue != null)
                {
                    // A stored value that is not a string throws here, and the catch below shows
                    // the message.
                    textBoxValue.Text = (string)iwe.IevOld.ObjectValue;
                }
                else
                {
                    textBoxValue.Text = "";
                }
                BottomDisplay(textBoxValue.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void GiveResponseFocus()
        {            
            // Layout is updated before focusing. Selecting all means the first keystroke replaces
            // the shown value.
            this.UpdateLayout();
            FocusManager.SetFocusedElement(this, textBoxValue);
            Keyboard.Focus(textBoxValue);
            textBoxValue.SelectAll();
            BottomDisplay(textBoxValue.Text);
        }

        public bool HasBeenSet()
        {
            return answerHasBeenSet;
        }

        /// <summary>
        /// Clears the text without validation, marks the entry not applicable and re-checks it as
        /// empty. It returns true in every case.
        /// </summary>
        public bool MakeEmpty()
        {
            preparing = true;
            textBoxValue.Text = "";
            preparing = false;
            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerNonApp);
            IsValueOK(InputWhenChecking.Empty);
            return true;
        }

        private void BottomDisplay(string strEntered)
        {
            if (isAnswerLock)
            {
                // Trailing spaces are trimmed before display, and a locked answer gets the lock
                // note appended.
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
                // Blank input clears `answerHasBeenSet` and stores an AnswerError status with no
                // value, while `Dlit` is set to CorrectValue.
                if (string.IsNullOrWhiteSpace(textBoxValue.Text))
                {
                    answerHasBeenSet = false;
                    iwe.IevNew = new InputEntryValue(0,InputEntryStatus.AnswerError);
                    iwe.Dlit = DataLogItemTypes.CorrectValue;
                }
                else
                {
                    answerHasBeenSet = true;
                    string strNew = textBoxValue.Text.TrimEnd();
                    // A valid value is stored with AnswerError status, and `CheckNewValue` in
                    // `IsValueOK` then evaluates it. An invalid one becomes AnswerNotYet, so that
                    // check is skipped and only `Dlit`'s text is shown.
                    iwe.Dlit = iwe.Qve.IsValidValue(strNew);
                    if (iwe.Dlit == DataLogItemTypes.CorrectValue)
                    {
                        iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerError, strNew);
                        if ((iwe.Qve != null) && iwe.Qve.MoveOnFull)
                        {
                            if ((strNew.Length == iwe.Qve.DataWidth) && (IsValueOK(InputWhenChecking.FinalChecking)))
                            {
                                Pdp.DoInputCompletedEntry(this, new EventArgsBool(true));
                                return;
                            }
                        }
                    }
                    else
                    {
                        iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerNotYet);
                    }
                }
                BottomDisplay(textBoxValue.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                // After an exception, the old value is restored as AnswerNotYet and the item is
                // logged as a processing error.
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerNotYet, iwe.IevOld.ObjectValue);
                iwe.Dlit = DataLogItemTypes.ProcessingError;
            }
            IsValueOK(InputWhenChecking.FinalChecking);
        }

        /// <summary>
        /// Values with AnswerNotYet status are not passed to `CheckNewValue`. The error text is
        /// sent and a beep played only when the text changes, and the beep only for a result other
        /// than CorrectValue. The method returns whether `Dlit` is CorrectValue.
        /// </summary>
        public bool IsValueOK(InputWhenChecking iwc)
        {
            if (iwe.IevNew.Ies != InputEntryStatus.AnswerNotYet)
            {
                iwe.CheckNewValue(iwc);
            }
            string strTemp = iwe.GetItemTypeText();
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
