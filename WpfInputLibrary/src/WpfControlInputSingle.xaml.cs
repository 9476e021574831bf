/*
 * A single-choice input control that builds one ToggleButton per response in iwe.RcToShow and
 * makes them act as a radio group. The user picks a response by clicking or by typing its key
 * text, which may span several characters. The field selection holds the chosen list index,
 * strKeyedSoFar holds a partly typed key, and preparing stops Tb_Checked from reacting while the
 * code sets IsChecked itself. Choices are written into iwe.IevNew. IsValueOK then runs
 * iwe.CheckNewValue and reports errors and new values to Pdp. The constructor sets status and
 * visibility, and PrepareLayout then fills the texts and the list.
 */
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Interaction logic for WpfControlInputSingle.xaml
    /// </summary>
    public partial class WpfControlInputSingle : UserControl,IComponentConnector
    {
        readonly ProjectSettings psMain;
        readonly ProjectDetailsPortable Pdp;
        readonly InputWindowEntry iwe;

        readonly int widthForKey, imageWidth;
        readonly bool isAnswerLock;

        /// <summary>
        /// Index into both iwe.RcToShow and responseList.Children, which ShowResponses builds in
        /// the same order; -1 means no selection.
        /// </summary>
        int selection;
        /// <summary>
        /// While true, Tb_Checked returns at once and SelectionChange skips reading the value.
        /// </summary>
        bool preparing;
        /// <summary>
        /// strErrorShowing keeps the last error text sent, so the same error is not raised or
        /// beeped again.
        /// </summary>
        string strKeyedSoFar, strErrorShowing;
        public bool NotWanted;

        // constructed 
        public WpfControlInputSingle(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputWindowEntry iweIn)
        {
            InitializeComponent();

            psMain = psMainIn;
            Pdp = pdpIn;
            iwe = iweIn;

            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            strErrorShowing = "";

            this.pictureBoxIcon.Source = (ImageSource)FindResource("questionIcon");
            this.pictureBoxType.Source = (ImageSource)FindResource("questionSingle");
            selection = -1;
            strKeyedSoFar = "";
            // A locked answer keeps its status. The flag then disables the buttons, hides the
            // empty button, makes typed characters beep, and adds the lock text to the bottom
            // display.
            if (iwe.IevOld.Ies == InputEntryStatus.AnswerLock)
            {
                isAnswerLock = true;
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.AnswerLock, iwe.IevOld.ObjectValue);
            }
            else
            {
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Keyed, iwe.IevOld.ObjectValue);
            }

            // The empty button shows only when blanks are allowed, the entry is not help text and
            // the answer is not locked.
            if (iwe.Qve.BlankAllowed && iwe.Qve.EntryType != EntryTypes.HelpText && !isAnswerLock)
            {
                this.buttonEmpty.Visibility = Visibility.Visible;
            }
            else
            {
                this.buttonEmpty.Visibility = Visibility.Collapsed;
            }

            imageWidth = 16;

            widthForKey += imageWidth;
        }

        void Tb_Checked(object sender, RoutedEventArgs e)
        {
            if (preparing) return;
            // Only a ToggleButton source updates the image and selection; any other source still
            // goes on to SelectionChange.
            if (e.Source is System.Windows.Controls.Primitives.ToggleButton tbThis)
            {
                SetImage(tbThis);
                e.Handled = true;
            }
            // A true result skips the focus reset; otherwise Pdp is asked to reset focus.
            if (SelectionChange()) return;

            Pdp.DoInputResetFocus(this, new EventArgs());
        }

        // for key pressed along the way
        void ResponseList_PreviewKeyDown(object sender, KeyEventArgs kea)
        {
            try
            {
                var key = kea.Key;
                if (WpfTools.InputIgnoreKey(key)) return;
                else if (key == Key.NumLock)
                {
                    Pdp.DoInputNumlock(this, kea);
                    return;
                }
                else if (key == Key.Return)
                {
                    Pdp.DoInputCompletedEntry(this, new EventArgsBool(true));
                    kea.Handled = true;
                    return;
                }
                else if (key == Key.Up || key == Key.Down)
                {
                    Pdp.DoInputUpDown(this, kea);
                    kea.Handled = true;
                    return;
                }
                // Backspace is marked handled even when nothing has been typed, in which case
                // RemovedCharacter returns NothingKeyed.
                if (kea.Key == Key.Back)
                {
                    RemovedCharacter();
                    kea.Handled = true;
                    return;
                }

                var c = NativeMethods.GetCharFromKey(key);
                if (key == Key.F5 || c == '*')
                {
                    Pdp.DoInputSkipEntry(this, kea);
                    kea.Handled = true;
                    return;
                }
                else if (isAnswerLock)
                {
                    System.Media.SystemSounds.Beep.Play();
                    kea.Handled = true;
                    return;
                }
                // An Ended result completes the entry with EventArgsBool(false), unlike Return,
                // which passes true. Unwanted beeps, and Wanted needs nothing more.
                var iku = AddedCharacter(c);

                if (iku == InputKeyUsed.Ended)
                {
                    Pdp.DoInputCompletedEntry(this, new EventArgsBool(false));
                }
                else if (iku == InputKeyUsed.Unwanted)
                {
                    System.Media.SystemSounds.Beep.Play();

                }
                // Every typed character reaching this point is marked handled, so it never lands
                // in another control.
                kea.Handled = true;
            }
            catch { }
        }

        void ButtonEmpty_Click(object sender, RoutedEventArgs e)
        {
            MakeEmpty();
        }

        bool SelectionChange()
        {
            // Help text entries return false without reading or checking a value.
            if (iwe.Qve.EntryType == EntryTypes.HelpText) return false;
            if (!preparing)
            {
                if (GetValueNow()) return true;
                ShowKeyed();
                IsValueOK(InputWhenChecking.WhilstInputting);
            }
            return false;
        }

        public void SetBorder(SolidColorBrush scb)
        {
            this.controlBorder.BorderBrush = scb;
        }

        public void SetBackground(SolidColorBrush scb)
        {
            this.controlBorder.Background = scb;
        }

        public bool PrepareLayout()
        {
            preparing = true;
            try
            {
                // Only the first entry on screen has its height capped to HeightAvailable.
                if (iwe.PositionOnScreen == 0)
                {
                    MaxHeight = iwe.HeightAvailable;
                }
                this.labelQuestion.Text = iwe.StrQuestion;
                this.labelInstruct.Text = iwe.StrInstruct;

                this.labelInstruct.Background = iwe.SbrInstruct;

                if (Pdp.LocationsInInput && iwe.Entry.EntryType == EntryTypes.Question)
                {
                    var qe = (QuestionEntry)iwe.Entry;
                    this.labelLocation.Text = qe.DisplayEntryLocations();
                }
                // UpdateLayout measures the texts just set, so ShowResponses reads a current
                // TopTextArea.ActualHeight.
                UpdateLayout();

                // When ShowResponses finds no room, PrepareLayout returns false and skips the
                // AfterFilling check.
                if (!ShowResponses())
                {
                    preparing = false;
                    return false;
                }
                // The AfterFilling stage does not raise DoInputNewValue; see IsValueOK.
                IsValueOK(InputWhenChecking.AfterFilling);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The catch does not rethrow, so preparing is cleared after an error too, and true is
            // returned.
            preparing = false;
            return true;
        }

        bool ShowResponses()
        {
            responseList.Children.Clear();
            try
            {
                // Room left for the list, e.g. HeightAvailable 300 and header height 200 give 300
                // - 200 - 9 = 91.
                var r = iwe.HeightAvailable - TopTextArea.ActualHeight - 9;
                // Only entries after the first can give up; the first always gets the list.
                if (iwe.PositionOnScreen > 0 && r < 20)
                    // there's no point in continuing if there's no room for any responses to follow
                {
                    return false;
                }
                else
                {
                    responseList.MaxHeight = r;
                }

                for (var i = 0; i < iwe.RcToShow.Count; i++)
                {
                    var rr = iwe.RcToShow[i];
                    // Only the first element of SelectedResps is compared, and a match sets
                    // selection to this list index.
                    var isThisSelected = (iwe.SelectedResps.Count > 0 && iwe.SelectedResps[0] == rr.ResponseNumber);
                    if (isThisSelected) selection = i;

                    var image1 = new Image { Width = 16, Height = 16 };
                    if (isThisSelected) image1.Source = (ImageSource)FindResource("radioButtonOnBitmap");
                    else image1.Source = (ImageSource)FindResource("radioButtonOffBitmap");

                    var textBlock = new TextBlock { Text = rr.InputKeyDisplay, Width = 50, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3, 0, 0, 0) };
                    var textBl = new TextBlock { VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap };
                    var text = rr.Text;
                    if (text != null)
                    {
                        // Text with '[' goes through carry-forward replacement, passing the entry
                        // index plus one.
                        if (text.Contains('['))
                        {
                            text = iwe.Irb.CarryForwardText(iwe.Irc.iri, iwe.IndexEntry + 1, text);
                        }
                        textBl.Text = text;
                    }
                    var dp = new DockPanel();
                    dp.Children.Add(image1);
                    // When keys are hidden, the key TextBlock is left out and its 3-unit left
                    // margin moves to the response text.
                    if (iwe.Iwo.Ifo.ShowResponseKeys)
                    {
                        dp.Children.Add(textBlock);
                    }
                    else
                    {
                        textBl.Margin = new Thickness(3, 0, 0, 0);
                    }
                    dp.Children.Add(textBl);
                    var tb = new ToggleButton
                    { OverridesDefaultStyle = true, FocusVisualStyle = null, Style = (Style)this.FindResource("CustomToggle") };
                    var scb = new SolidColorBrush { Color = Colors.White };
                    tb.Content = dp;
                    tb.HorizontalContentAlignment = HorizontalAlignment.Left;
                    tb.HorizontalAlignment = HorizontalAlignment.Stretch;
                    tb.IsChecked = isThisSelected;
                    // Locked buttons are disabled and get no handlers, so Tb_Checked never runs
                    // for them.
                    if (isAnswerLock) tb.IsEnabled = false;
                    else
                    {
                        // Both Checked and Unchecked go to Tb_Checked; SetImage tells them apart
                        // by IsChecked.
                        tb.Checked += Tb_Checked;
                        tb.Unchecked += Tb_Checked;
                    }
                    // Tag holds the list index. SetImage uses it as the selection and to find the
                    // button at that index in responseList.Children.
                    tb.Tag = i;
                    tb.BorderThickness = new Thickness(0);

                    responseList.Children.Add(tb);
                }
                // With no responses the list holds only this TextBlock, and AddedCharacter finds
                // nothing to match.
                if (iwe.RcToShow.Count < 1)
                {
                    var tb = new TextBlock { Text = AllTexts.INF_List_Empty };
                    responseList.Children.Add(tb);
                }
                ShowKeyed();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return true;
        }

        void SetImage(System.Windows.Controls.Primitives.ToggleButton tb)
        {
            // Children[0] of the DockPanel is the radio image, because ShowResponses adds it
            // first.
            var i = (int)tb.Tag;
            var img = (Image)((DockPanel)tb.Content).Children[0];
            selection = i;
            var tbb = (ToggleButton)responseList.Children[i];
            if (tb.IsChecked == true)
            {
                selection = i;
                tbb.BringIntoView();
                img.Source = (ImageSource)FindResource("radioButtonOnBitmap");
                // Unchecking the other buttons sets preparing around each change, so their
                // Unchecked events return early in Tb_Checked.
                foreach (var child in responseList.Children)
                {
                    if (child is ToggleButton item)
                    {
                        if (item.IsChecked == true)
                        {
                            // Tags are compared as object references; each button boxes its own
                            // index, so only the clicked button is skipped.
                            if (item.Tag != tb.Tag)
                            {
                                preparing = true;
                                item.IsChecked = false;
                                ((Image)((DockPanel)item.Content).Children[0]).Source = (ImageSource)FindResource("radioButtonOffBitmap");
                                preparing = false;
                            }

                        }
                    }
                }
            }
            else
            {
                if (selection == i) selection = -1;
                img.Source = (ImageSource)FindResource("radioButtonOffBitmap");
            }
        }

        public void GiveResponseFocus()
        {
            responseList.Focus();
            ShowKeyed();
        }

        public void MakeEmpty()
        {
            // if it's a help note you can't make it empty
            if (iwe.Qve.EntryType == EntryTypes.HelpText) return;
            // Empty status carries no object value.
            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Empty);

            // preparing stops each IsChecked = false from firing Tb_Checked, so SetImage is called
            // directly to reset each image.
            preparing = true;
            foreach (var child in responseList.Children)
            {
                if (child is ToggleButton item)
                {
                    item.IsChecked = false;
                    SetImage(item);
                }
            }
            preparing = false;
            // Selection is set to -1, so IsRoutingToEnd afterwards reports no routing.
            selection = -1;
            IsValueOK(InputWhenChecking.Emptying);
        }

        public InputKeyUsed AddedCharacter(char charTyped)
        {
            // Candidate key. For keys "A1" and "A2", typing 'a' gives "a", a case-insensitive
            // prefix of "A1", so it is buffered. Then '2' gives "a2", which matches "A2" exactly
            // and selects it.
            var strT = strKeyedSoFar + charTyped;
            int iExact = -1, iPossible = -1;

            // The loop stops at the first exact or prefix match, so list order decides which
            // response wins.
            for (var i = 0; i < iwe.RcToShow.Count; i++)
            {
                var rr = iwe.RcToShow[i];

                if (strT.Length == rr.InputKeyDisplay.Length)
                {
                    if (String.Compare(strT, rr.InputKeyDisplay, true) == 0)
                    {
                        iExact = i;
                        iPossible = i;
                        var tb = (ToggleButton)responseList.Children[iExact];
                        // The old preparing value is saved and restored, so setting IsChecked
                        // skips Tb_Checked; SetImage is then called directly.
                        var ppMatching = preparing;
                        preparing = true;
                        tb.IsChecked = true;
                        preparing = ppMatching;
                        SetImage(tb);
                        break;
                    }
                }
                else if (strT.Length < rr.InputKeyDisplay.Length)
                {
                    if (String.Compare(strT, rr.InputKeyDisplay.Substring(0, strT.Length), true) == 0)
                    {
                        iPossible = i;
                        break;
                    }
                }
            }
            // No response fits, so the buffer and the bottom display are cleared and the key is
            // refused.
            if (iPossible < 0)
            {
                strKeyedSoFar = "";
                BottomDisplay(strKeyedSoFar);
                return InputKeyUsed.Unwanted;
            }

            BottomDisplay(strT);

            // An exact match clears the buffer, and GetValueNow's result picks Wanted or Ended;
            // with false the caller completes the entry.
            if (iExact >= 0)
            {
                selection = iExact;
                strKeyedSoFar = "";
                if (GetValueNow()) return InputKeyUsed.Wanted;
                else return InputKeyUsed.Ended;
            }
            strKeyedSoFar = strT;
            return InputKeyUsed.Wanted;
        }

        public InputKeyUsed RemovedCharacter()
        {
            // Backspace on an empty buffer returns NothingKeyed.
            if (strKeyedSoFar.Length == 0) return InputKeyUsed.NothingKeyed;
            else
            {
                strKeyedSoFar = strKeyedSoFar.Substring(0, strKeyedSoFar.Length - 1);
                BottomDisplay(strKeyedSoFar);
                return InputKeyUsed.Wanted;
            }
        }

        internal void ShowKeyed()
        {
            string strEnt = "";
            if (iwe.Entry.EntryType == EntryTypes.Question)
            {
                var qe = (QuestionEntry)iwe.Entry;
                // Once the status has left Keyed, the key of the new value is shown. While it is
                // still Keyed, the key of the old value is shown.
                if (iwe.IevNew.Ies != InputEntryStatus.Keyed)
                {
                    if (iwe.IevNew.ObjectValue != null)
                    {
                        // ObjectValue is unboxed as an int response number, which is then looked
                        // up by number, not by position.
                        var iNewEntry = (int)iwe.IevNew.ObjectValue;
                        var indexNew = qe.ResponseList.FindIndexOfNumber(iNewEntry);
                        // A number not in the response list shows nothing.
                        if (indexNew >= 0)
                        {
                            strEnt = qe.ResponseList[indexNew].InputKeyDisplay;
                        }
                    }
                }
                else if (iwe.IevOld.ObjectValue != null)
                {
                    var iOldEntry = (int)iwe.IevOld.ObjectValue;
                    var iiahh = qe.ResponseList.FindIndexOfNumber(iOldEntry);
                    if (iiahh >= 0)
                    {
                        strEnt = qe.ResponseList[iiahh].InputKeyDisplay;
                    }
                }
            }

            BottomDisplay(strEnt);
        }

        void BottomDisplay(string strEntered)
        {
            if (isAnswerLock)
            {
                // The entered text is trimmed at the end before the lock text is added.
                Pdp.DoInputShowText(this, new EventArgsString(strEntered.TrimEnd() + " " + AllTexts.INF_Input_LockAnswer));
            }
            else
            {
                Pdp.DoInputShowText(this, new EventArgsString(strEntered.TrimEnd()));
            }
        }

        bool GetValueNow()
        {
            try
            {
                // No responses or no selection gives EmptyError with no value.
                if (iwe.RcToShow.Count == 0 || selection < 0)
                {
                    iwe.IevNew = new InputEntryValue(0, InputEntryStatus.EmptyError);
                }
                else
                {
                    // The selected list index becomes the response number stored in the new value.
                    // The method returns false on every path.
                    var n = selection;
                    var iAsked = iwe.RcToShow[n].ResponseNumber;
                    iwe.IevNew = new InputEntryValue(0, InputEntryStatus.EmptyError, iAsked);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                // On failure the old value is kept with status Unknown and marked FaultySet, and
                // IsValueOK then skips CheckNewValue.
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Unknown, iwe.IevOld.ObjectValue);
                iwe.Dlit = DataLogItemTypes.FaultySet;
            }
            return false;
        }

        public InputWhyZZZEND IsRoutingToEnd()
        {
            // The bounds check guards against a stale selection. A response that is not a
            // QuestionResponse gives NotRouting.
            if (selection >= 0 && selection < iwe.RcToShow.Count)
            {
                var qr = iwe.RcToShow[selection] as QuestionResponse;
                if (qr != null)
                {
                    if (qr.RoutingAfter != null)
                    {
                        // ForceEndSurvey maps to OnGoodEnd and ForceEndEarly to OnBadEnd; any
                        // other routing type gives NotRouting.
                        if (qr.RoutingAfter.RoutingType == RoutingTypes.ForceEndSurvey) return InputWhyZZZEND.OnGoodEnd;
                        if (qr.RoutingAfter.RoutingType == RoutingTypes.ForceEndEarly) return InputWhyZZZEND.OnBadEnd;
                    }
                }
            }
            return InputWhyZZZEND.NotRouting;
        }

        public bool IsValueOK(InputWhenChecking iwc)
        {
            // Unknown skips CheckNewValue, so a FaultySet mark from GetValueNow stays in place.
            if (iwe.IevNew.Ies != InputEntryStatus.Unknown) iwe.CheckNewValue(iwc);

            var strError = iwe.GetItemTypeText();
            // Pdp is told only when the error text changes, with a beep only when an error item is
            // set.
            if (strErrorShowing != strError)
            {
                strErrorShowing = strError;
                Pdp.DoInputShowError(this, new EventArgsString(strError));
                if (iwe.Dlit != DataLogItemTypes.None) System.Media.SystemSounds.Beep.Play();
            }
            if (iwe.Dlit == DataLogItemTypes.None)
            {
                // A value that passes is reported with this entry's screen position, except during
                // AfterFilling, so the first fill reports no new value.
                if (iwc != InputWhenChecking.AfterFilling) Pdp.DoInputNewValue(this, new EventArgsInt(iwe.PositionOnScreen));
                return true;
            }
            else return false;
        }
    }
}
