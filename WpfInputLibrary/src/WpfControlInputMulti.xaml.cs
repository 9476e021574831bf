/*
 * Provides an embedded WPF entry control for a multi-choice question. It draws each response as a
 * toggle button with a checkbox or radio icon, and the operator selects responses either by
 * clicking or by typing response keys. Clicks and key matches both end in SelectResponse, which
 * updates the icon and the sorted list of selected indices. Unless the preparing flag is set,
 * SelectResponse then rebuilds the entry's new value in GetValueNow and checks it with IsValueOK.
 * Typed keys build up until they match a response key exactly, and '+', '-' and '/' switch between
 * toggle, additive, subtractive and slash modes. Results, text and focus requests leave the
 * control as events raised on the shared project details object, and PrepareLayout builds the
 * buttons whose child positions every later selection call indexes by.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    using Key = System.Windows.Input.Key;
    /// <summary>
    /// Interaction logic for WpfControlInputMulti.xaml
    /// Embedded multi-choice question entry
    /// </summary>
    public partial class WpfControlInputMulti
    {
        /// <summary>
        /// Indices into iwe.RcToShow, which are also child positions in responseList, of the
        /// responses currently selected. It is kept sorted and free of duplicates, so the keyed
        /// display and the stored value list responses in screen order.
        /// </summary>
        List<int> selections = new List<int>();
        readonly ProjectSettings psMain;
        readonly ProjectDetailsPortable Pdp;
        readonly InputWindowEntry iwe;
        readonly int widthForKey;
        readonly int imageWidth;
        /// <summary>
        /// Set once from the old value's Lock status. When set, the buttons are disabled and typed
        /// response keys only beep.
        /// </summary>
        private readonly bool isAnswerLock;
        /// <summary>
        /// The error text last sent out by IsValueOK. IsValueOK compares against it so the same
        /// reason is not raised and beeped again on every check.
        /// </summary>
        private string strErrorShowing;
        /// <summary>
        /// Decides what an exact key match does: toggle replaces the selection, while KeyOn and
        /// KeyOff add or remove a single response before returning to toggle.
        /// </summary>
        private InputMultiKeyMode imkm;
        /// <summary>
        /// Random is the slash mode, in which several keys can be typed in a row without each one
        /// completing the entry.
        /// </summary>
        private InputMultiKeyType imkt;
        /// <summary>
        /// Guard flag that is set while the code itself changes IsChecked or builds the list. It
        /// makes Tb_Checked and SelectionChange return at once, which avoids re-entry and repeated
        /// value checks.
        /// </summary>
        private bool preparing;
        /// <summary>
        /// Partial key typed so far that is a prefix of some response key; AddedCharacter clears it
        /// on an exact match or on an unknown character.
        /// </summary>
        private string strKeyedSoFar;
        public bool NotWanted;
        #region Constructors
        public WpfControlInputMulti()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The new value starts with the old object value and a Lock or Clear status, so ShowKeyed
        /// can show the stored answer before anything is changed.
        /// </summary>
        public WpfControlInputMulti(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputWindowEntry iweIn) : this()
        {
            psMain = psMainIn;
            Pdp = pdpIn;
            iwe = iweIn;
            Focusable = true;     
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            strErrorShowing = "";
            pictureBoxIcon.Source = (BitmapImage)FindResource("questionIcon");
            pictureBoxType.Source = (BitmapImage)FindResource("answerMulti");
            strKeyedSoFar = "";
            imkm = InputMultiKeyMode.KeyToggle;
            imkt = InputMultiKeyType.NotRandom;
            if (iwe.IevOld.Ies == InputEntryStatus.Lock)
            {
                isAnswerLock = true;
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Lock, iwe.IevOld.ObjectValue);
            }
            else
            {
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Clear, iwe.IevOld.ObjectValue);
            }
            // An empty answer can be chosen only when blanks are allowed, the entry is not a
            // verify pass and the answer is not locked.
            if (iwe.Qve.BlankAllowed && iwe.Qve.EntryType != EntryTypes.Verify && !isAnswerLock)
            {
                buttonEmpty.Visibility = Visibility.Visible;
            }
            else
            {
                buttonEmpty.Visibility = Visibility.Hidden;
            }
            if (isAnswerLock)
            {
                buttonAll.Visibility = Visibility.Hidden;
            }
            imageWidth = 16;
            widthForKey += imageWidth;
        }
        #endregion
        #region Part1Response events
        /// <summary>
        /// Handles both Checked and Unchecked, since ShowResponses attaches it to both. The
        /// button's IsChecked state after the click gives the direction, and its Tag gives the
        /// response index.
        /// </summary>
        private void Tb_Checked(object sender, RoutedEventArgs e)
        {
            // Skips changes the code made itself, because SetImage sets IsChecked while preparing
            // is true.
            if (preparing) { return; }
            if (e.Source is ToggleButton)
            {
                ToggleButton tb = e.Source as ToggleButton;
                int index = (int)tb.Tag;
                SelectResponse(index, tb.IsChecked.Value);
            }
        }
        #endregion

        #region Part1Main events - Keys and the other five buttons
        /// <summary>
        /// Keys are tested in a fixed order: navigation, completion, backspace and skip come before
        /// the lock test, so they still work on a locked answer. Only the keys that are left reach
        /// AddedCharacter. Any exception is swallowed so a bad key never leaves the handler.
        /// </summary>
        private void ResponseList_PreviewKeyDown(object sender, KeyEventArgs kea)
        {
            try
            {
                Key key = kea.Key;
                if (WpfTools.InputIgnoreKey(key))
                {
                    return;     // Ignore modifier keys
                }
                if (key == Key.NumLock)
                {
                    Pdp.DoInputNumlock(this, kea);
                    return;
                }
                // With Ctrl held, only Ctrl+A is used to select all; other Ctrl combinations
                // return unhandled so normal processing goes on.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    if (key.ToString() == "A")
                    {
                        SetAll();
                        kea.Handled = true;
                    }
                    return;
                }
                // Return completes the entry with true, while a key sequence that AddedCharacter
                // ends completes it with false.
                if (key == Key.Return)
                {
                    Pdp.DoInputCompletedEntry(this, new EventArgsBool(true));
                    kea.Handled = true;
                    return;
                }
                if(key == Key.Up || key == Key.Down)
                {
                    Pdp.DoInputUpDown(this, kea);
                    kea.Handled = true;
                    return;
                }
                // Backspace only trims the partial key; the Start result for an empty buffer is
                // not used here.
                if (kea.Key == Key.Back)
                {
                    RemovedCharacter();
                    kea.Handled = true;
                    return;
                }
                // The key is turned into its character so that '*' can be recognised whatever
                // physical key produced it.
                char charTyped = NativeMethods.GetCharFromKey(key);
                if (key == Key.F5 || charTyped == '*')
                {
                    Pdp.DoInputSkipEntry(this, kea);
                    kea.Handled = true;
                    return;
                }
                if (isAnswerLock)
                {
                    SystemSounds.Beep.Play();   // Ignore everything else
                    kea.Handled = true;
                    return;
                }
                // End, for example an exact key in toggle mode, completes the entry, Unused beeps,
                // and Used just keeps the typing going.
                InputKeyUsed iku = AddedCharacter(charTyped);
                if (iku == InputKeyUsed.End)
                {
                    Pdp.DoInputCompletedEntry(this, new EventArgsBool(false));
                }
                else if (iku == InputKeyUsed.Unused)
                {
                    SystemSounds.Beep.Play();
                }
                kea.Handled = true;
            }
            catch { }
        }

        private void ButtonEmpty_Click(object sender, RoutedEventArgs e)
        {
            MakeEmpty();
        }

        private void ButtonAll_Click(object sender, RoutedEventArgs e)
        {
            SetAll();
        }
        #endregion

        #region Part1Main utilities

        /// <summary>
        /// Runs after every selection change that is not made under the preparing flag. Verify
        /// entries are left alone; otherwise the value is rebuilt from the selections, the keyed
        /// text is refreshed and the value is checked with OnLeave.
        /// </summary>
        private bool SelectionChange()
        {
            if(preparing || iwe.Qve.EntryType == EntryTypes.Verify) { return false; }
            if(GetValueNow()) { return true; }

            ShowKeyed();
            IsValueOK(InputWhenChecking.OnLeave);
            return false;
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
        /// Builds the question text and the response list. It returns false only when ShowResponses
        /// finds too little room; an exception is shown to the user and true is still returned.
        /// </summary>
        public bool PrepareLayout()
        {
            // Only the control at position 0 is capped to the available height; later ones are
            // instead refused in ShowResponses when space runs short.
            if(iwe.PositionOnScreen == 0)
            {
                this.MaxHeight = iwe.HeightAvailable;
            }
            // Held during the build so that setting IsChecked on the new buttons raises no
            // selection handling.
            preparing = true;
            try
            {
                labelQuestion.Text = iwe.StrQuestion;
                labelInstruct.Text = iwe.StrInstruct;
                labelInstruct.Background = iwe.SbrInstruct;
                if(Pdp.LocationsInInput && iwe.Entry.EntryType == EntryTypes.Question)
                {
                    QuestionEntry qe = (QuestionEntry)iwe.Entry;
                    labelLocation.Text = qe.DisplayEntryLocations();
                }
                // Forces a measure pass so that TopTextArea.ActualHeight, used in ShowResponses,
                // has a real value.
                this.UpdateLayout();
                if (!ShowResponses())
                {
                    preparing = false;
                    return false;
                }
                IsValueOK(InputWhenChecking.BeforeOperatorFocus);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            preparing = false;
            return true;
        }

        /// <summary>
        /// Rebuilds one toggle button per response to show, in RcToShow order. The button at child
        /// position i therefore has Tag i and stands for RcToShow[i], which SelectResponse and
        /// SetImage depend on. Responses already in iwe.SelectedResps start checked and go into
        /// selections.
        /// </summary>
        internal bool ShowResponses()
        {
            responseList.Children.Clear();
            try
            {
                selections = new List<int>();
                // The list may use what is left below the question text, less 9. For example, 200
                // available with a 120 high text area gives 71. A control placed after the first
                // with less than 20 shows nothing and reports false.
                double widthAvailable = iwe.HeightAvailable - TopTextArea.ActualHeight - 9; 
                if (iwe.PositionOnScreen > 0 && widthAvailable < 20)     
                {
                    return false;       // Nothing to show
                }
                responseList.MaxHeight = widthAvailable;
                StringBuilder sbSelected = new StringBuilder();
                for (int i = 0; i < iwe.RcToShow.Count; i++)
                {
                    Response resp = iwe.RcToShow[i];
                    // Pre-selection is matched by response number, but selections stores the list
                    // index i.
                    bool bSelected = iwe.SelectedResps.Contains(resp.ResponseNumber);
                    if (bSelected)                      // Add number
                    {
                        if (!selections.Contains(i))
                        {
                            selections.Add(i);
                            selections.Sort();
                        }
                        sbSelected.Append(' ');
                        sbSelected.Append(resp.InputKeyDisplay);
                    }
                    // Build a new items structure (Image + text)
                    Image img = new Image { Width = 16, Height = 16 };
                    // Four icons: a ticked or empty box for normal responses, and an on or off
                    // radio for single-only responses.
                    if (bSelected && !resp.SingleOnly)
                    {
                        img.Source = (BitmapImage)FindResource("multiBoxSelectBitmap");
                    }
                    else
                    {
                        if (resp.SingleOnly && !bSelected)
                        {
                            img.Source = (BitmapImage)FindResource("radioButtonOffBitmap");
                        }
                        else
                        {
                            if (resp.SingleOnly & bSelected)
                            {
                                img.Source = (BitmapImage)FindResource("radioButtonOnBitmap");
                            }
                            else
                            {
                                img.Source = (BitmapImage)FindResource("multiBoxBitmap");
                            }
                        }
                    }
                    TextBlock textBlock1 = new TextBlock { Text = resp.InputKeyDisplay, Width = 50, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3, 0, 0, 0)};
                    TextBlock textBlock = new TextBlock
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        TextWrapping = TextWrapping.Wrap,
                        Focusable = false
                    };
                    string strResponse = resp.Text;
                    if (strResponse != null)
                    {
                        // Text containing '[' is passed to CarryForwardText with the next entry
                        // index, so earlier answers can be placed into the response text.
                        if (strResponse.Contains('['))
                        {
                            strResponse = iwe.Irb.CarryForwardText(iwe.Irc.iri, iwe.IndexEntry + 1, strResponse);
                        }
                        textBlock.Text = strResponse;
                    }
                    DockPanel item = new DockPanel();
                    item.Children.Add(img);
                    // The key column is added only when response keys are shown; without it the
                    // response text takes the left margin instead.
                    if(iwe.Iwo.Ifo.ShowResponseKeys)
                    {
                        item.Children.Add(textBlock1);
                    }
                    else
                    {
                        textBlock.Margin = new Thickness(3, 0, 0, 0);
                    }
                    item.Children.Add(textBlock);
                    ToggleButton tb = new ToggleButton
                    {
                        FocusVisualStyle = null,
                        OverridesDefaultStyle = true,
                        Style = (Style) FindResource("CustomToggle")
                    };
                    tb.Content = item;
                    tb.HorizontalContentAlignment = HorizontalAlignment.Left;
                    tb.HorizontalAlignment = HorizontalAlignment.Stretch;
                    tb.IsChecked = bSelected;
                    // Locked answers get disabled buttons and no handlers, so clicks cannot change
                    // them.
                    if(isAnswerLock)
                    {
                        tb.IsEnabled = false;
                    }
                    else
                    {
                        tb.Checked += Tb_Checked;
                        tb.Unchecked += Tb_Checked;
                    }
                    tb.Tag = i;
                    tb.BorderThickness = new Thickness(0);
                    tb.Focusable = false;
                    responseList.Children.Add(tb);
                }
                // With no responses a single text line is shown instead, so responseList then
                // holds no toggle buttons.
                if (iwe.RcToShow.Count < 1)
                {   // If there are no responses to this question 
                    TextBlock textBlock = new TextBlock { Text = AllTexts.INF_List_Empty };
                    responseList.Children.Add(textBlock);
                }
                ShowKeyed();                        // Show any text keyed so far
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return true;
        }

        /// <summary>
        /// Keyboard focus has to be on responseList because key entry is handled in its
        /// PreviewKeyDown.
        /// </summary>
        public void GiveResponseFocus()
        {
            this.UpdateLayout();
            FocusManager.SetFocusedElement(this, responseList);
            Keyboard.Focus(responseList);
            ShowKeyed();
        }

        /// <summary>
        /// Marks the answer as deliberately empty. Verify entries are ignored.
        /// </summary>
        public void MakeEmpty()
        {
            if(iwe.Qve.EntryType == EntryTypes.Verify) { return; }

            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Empty);
            // Preparing stays set while buttons are cleared so that SelectionChange does not run
            // GetValueNow, which would overwrite the Empty status with DontKnow.
            preparing = true;
            foreach (var obj in responseList.Children)
            {
                ToggleButton tb = obj as ToggleButton;
                if (tb != null)
                {
                    tb.IsChecked = false;
                    int index = (int)tb.Tag;
                    SelectResponse(index, tb.IsChecked.Value);
                }
            }
            preparing = false;
            ClearSelected();
            IsValueOK(InputWhenChecking.FromElementMenu);
        }

        /// <summary>
        /// Adds one typed character to the partial key and acts on the result. An exact match
        /// selects or deselects per the current mode, a prefix match keeps the text, and an unknown
        /// character may be a mode key. Returns End when the entry is complete, Used when the key
        /// was taken and Unused when the caller should beep.
        /// </summary>
        public InputKeyUsed AddedCharacter(char charTyped)
        {
            string strSearching = strKeyedSoFar + charTyped;
            int exact = -1;
            int approximate = -1;
            // Case-insensitive search that stops at the first response, in list order, matching
            // exactly or by prefix. With keys "10" listed before "1", typing '1' matches "10" as a
            // prefix and waits for more input.
            for (int i = 0; i < iwe.RcToShow.Count; i++)
            {
                Response resp = iwe.RcToShow[i];
                if (strSearching.Length == resp.InputKeyDisplay.Length)
                {
                    if (string.Compare(strSearching, resp.InputKeyDisplay, true) != 0) { continue; }
                    exact = i;
                    approximate = i;
                    break;
                }
                if (strSearching.Length >= resp.InputKeyDisplay.Length) { continue; }
                if (string.Compare(strSearching, resp.InputKeyDisplay.Substring(0, strSearching.Length), true) == 0)
                {
                    approximate = i;
                    break;
                }
            }

            // Mode characters count only when no response key starts with the typed text, so a
            // response keyed "+" would take priority.
            if (approximate < 0)
            {                                           // Keys typed not known
                if (charTyped == '+')
                {
                    imkm = InputMultiKeyMode.KeyOn;     // Set to additive mode
                    ShowKeysSoFar("");
                    return InputKeyUsed.Used;
                }
                if (charTyped == '-')
                {
                    imkm = InputMultiKeyMode.KeyOff;    // Set to subtractive mode
                    ShowKeysSoFar("");
                    return InputKeyUsed.Used;
                }
                // A first '/' starts slash mode, clearing the selection when in toggle mode; a
                // second '/' ends slash mode and completes the entry.
                if (charTyped == '/')                    // Set to slash mode with random order
                {
                    if (imkt == InputMultiKeyType.Random)
                    {
                        imkt = InputMultiKeyType.NotRandom;
                        ShowKeysSoFar("");
                        return InputKeyUsed.End;
                    }
                    imkt = InputMultiKeyType.Random;
                    if (imkm == InputMultiKeyMode.KeyToggle) { ClearSelected(); }
                    ShowKeysSoFar("");
                    return InputKeyUsed.Used;
                }
                // Character not known, show selected responses and error
                imkm = InputMultiKeyMode.KeyToggle;
                imkt = InputMultiKeyType.NotRandom;
                strKeyedSoFar = "";
                ShowKeysSoFar("");
                return InputKeyUsed.Unused;
            }
            // The text is shown before the mode is reset below, so "+ a" or "- a" is still visible
            // for the match just made.
            ShowKeysSoFar(strSearching);
            
            if (exact >= 0)
            {
                // In toggle mode outside slash mode, for example, typing "B" with "A" selected
                // clears A, selects B and then returns End.
                if (imkm == InputMultiKeyMode.KeyToggle)        // Toggle mode
                {
                    if (imkt != InputMultiKeyType.Random)
                    {
                        ClearSelected();
                    }
                    SelectResponse(exact, true);
                }
                else
                {
                    if (imkm == InputMultiKeyMode.KeyOn)        // Additive mode
                    {
                        SelectResponse(exact, true);
                    }
                    else
                    {
                        if (imkm == InputMultiKeyMode.KeyOff)   // Subtractive mode
                        {
                            SelectResponse(exact, false);
                        }
                    }
                }
                strKeyedSoFar = "";
                // Outside slash mode, '+' or '-' applies to one response only and then falls back
                // to toggle without ending the entry. In slash mode the mode is kept and Used is
                // returned so more keys can follow.
                if (imkt != InputMultiKeyType.Random)
                {
                    if (imkm == InputMultiKeyMode.KeyToggle)
                    {
                        return InputKeyUsed.End;
                    }
                    imkm = InputMultiKeyMode.KeyToggle;
                }
            }
            else
            {
                // A prefix match only grows the partial key and selects nothing yet.
                strKeyedSoFar = strSearching;
            }
            return InputKeyUsed.Used;
        }

        /// <summary>
        /// The trimmed text is shown without the '+', '-' or '/' prefix that ShowKeysSoFar would
        /// add.
        /// </summary>
        public InputKeyUsed RemovedCharacter()
        {
            if (strKeyedSoFar.Length == 0)
            {
                return InputKeyUsed.Start;
            }
            strKeyedSoFar = strKeyedSoFar.Substring(0, strKeyedSoFar.Length - 1);
            BottomDisplay(new StringBuilder(strKeyedSoFar));
            return InputKeyUsed.Used;
        }
        /// <summary>
        /// Shows the mode prefix and the partial key. In slash mode it also lists the keys of the
        /// current selections in index order, for example "/ A C " followed by the typed text.
        /// </summary>
        private void ShowKeysSoFar(string strKeyedSoFarNew)
        {
            StringBuilder sbKeyedSoFar = new StringBuilder();
            try
            {
                if (imkt == InputMultiKeyType.Random)
                {
                    sbKeyedSoFar.Append("/ ");
                    if(selections.Count > 0)
                    {
                        foreach (var index in selections)
                        {
                            if (index >= 0)
                            {
                                sbKeyedSoFar.Append(iwe.RcToShow[index].InputKeyDisplay);
                                sbKeyedSoFar.Append(' ');
                            }
                        }
                    }
                }
                else
                {
                    if (imkm == InputMultiKeyMode.KeyOn)
                    {
                        sbKeyedSoFar.Append("+ ");
                    }
                    else
                    {
                        if (imkm == InputMultiKeyMode.KeyOff)
                        {
                            sbKeyedSoFar.Append("- ");
                        }
                    }
                }
                sbKeyedSoFar.Append(strKeyedSoFarNew);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            BottomDisplay(sbKeyedSoFar);
        }

        /// <summary>
        /// Shows the answer as response keys: the new value once it has left the Clear status,
        /// otherwise the stored old value. Response numbers are looked up in the question's full
        /// ResponseList, and numbers not found there are skipped.
        /// </summary>
        internal void ShowKeyed()
        {
            StringBuilder sb = new StringBuilder();
            if (iwe.Entry.EntryType == EntryTypes.Question)
            {
                QuestionEntry qe = (QuestionEntry)iwe.Entry;
                if (iwe.IevNew.Ies != InputEntryStatus.Clear)
                {
                    int[] answered = (int[])iwe.IevNew.ObjectValue;
                    if (answered != null)
                    {
                        foreach (int num in answered)
                        {
                            int ind = qe.ResponseList.FindIndexOfNumber(num);
                            if (ind >= 0)
                            {
                                sb.Append(qe.ResponseList[ind].InputKeyDisplay);
                                sb.Append(" ");
                            }
                        }
                    }
                }
                else
                {
                    int[] answered = (int[])iwe.IevOld.ObjectValue;
                    if (answered != null)
                    {
                        foreach (int num in answered)
                        {
                            int ind = qe.ResponseList.FindIndexOfNumber(num);
                            if (ind >= 0)
                            {
                                sb.Append(qe.ResponseList[ind].InputKeyDisplay);
                                sb.Append(" ");
                            }
                        }
                    }
                }
            }
            BottomDisplay(sb);
        }

        /// <summary>
        /// Adds the lock notice when locked and trims trailing spaces before raising the text
        /// event.
        /// </summary>
        private void BottomDisplay(StringBuilder sbEntered)
        {
            if(isAnswerLock)
            {
                sbEntered.Append(" ");
                sbEntered.Append(AllTexts.INF_Input_LockAnswer);
            }
            Pdp.DoInputShowText(this, new EventArgsString(sbEntered.ToString().TrimEnd()));
        }

        /// <summary>
        /// Set all values - ignoring any that are defined 'single only'
        /// </summary>
        public bool SetAll()
        {
            // Starts from an empty selection, then ticks every response that is not single-only
            // with preparing set. This lets the value be built and checked just once, after the
            // loop, instead of once per response.
            ClearSelected();
            preparing = true;
            for (int i = 0; i < iwe.RcToShow.Count; i++)
            {
                if (!iwe.RcToShow[i].SingleOnly)
                {
                    SelectResponse(i, true);
                }
            }
            preparing = false;
            GetValueNow();
            IsValueOK(InputWhenChecking.OnLeave);
            Pdp.DoInputResetFocus(this, new EventArgs());
            return true;
        }

        /// <summary>
        /// Retrieve the value from the selected responses
        /// </summary>
        private bool GetValueNow()
        {
            // Turns the selected indices into response numbers in the new value. The status is
            // DontKnow with the number array, or DontKnow with no value when nothing is left.
            // Every path returns false.
            try
            {
                if (iwe.RcToShow.Count == 0)
                {               // No responses at all
                    iwe.IevNew = new InputEntryValue(0, InputEntryStatus.DontKnow);
                    return false;
                }

                int singleResp = -1;
                List<int> listSelections = new List<int>();
                foreach (int i in selections)
                {
                    if (i >= 0)
                    {
                        Response resp = iwe.RcToShow[i];
                        // A single-only response selected together with others is dropped from the
                        // value. The message is shown unless RejectEmbedded is set.
                        if (resp.SingleOnly && selections.Count > 1)
                        {                           // Not wanted
                            if (!resp.RejectEmbedded)
                            {       // If not embedded - "Rejected" not included
                                MessageBox.Show(AllTexts.ERR_Data_RespSingle, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            singleResp = i;     // Then deselect at the end
                        }
                        else
                        {
                            listSelections.Add(resp.ResponseNumber);
                        }
                    }
                }
                // Deselecting here goes back through SelectResponse, which, when not preparing,
                // rebuilds the value again without this response.
                if (singleResp >= 0)
                {
                    SelectResponse(singleResp, false);
                }
                if (listSelections.Count == 0)
                {               // No responses at all
                    iwe.IevNew = new InputEntryValue(0, InputEntryStatus.DontKnow);
                    return false;
                }
                int[] selected = listSelections.ToArray();
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.DontKnow, selected);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                // On failure the old value is kept with an Error status, and IsValueOK then skips
                // CheckNewValue for it.
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Error, iwe.IevOld.ObjectValue);
                iwe.Dlit = DataLogItemTypes.INVALID;
            }
            return false;
        }

        /// <summary>
        /// Looks through the selections in index order. The first selected QuestionResponse whose
        /// routing is NextSeq or CloseCaseEnd decides the result; indices out of range and
        /// responses without routing are skipped.
        /// </summary>
        public InputWhyZZZEND IsRoutingToEnd()
        {
            foreach (int i in selections)
            {
                if (i < 0 || i >= iwe.RcToShow.Count) { continue; }
                QuestionResponse qResp = iwe.RcToShow[i] as QuestionResponse;
                if (qResp == null || qResp.RoutingAfter == null) { continue; }
                if (qResp.RoutingAfter.RoutingType == RoutingTypes.NextSeq)
                {
                    return InputWhyZZZEND.NextSeq;
                }
                if (qResp.RoutingAfter.RoutingType == RoutingTypes.CloseCaseEnd)
                {
                    return InputWhyZZZEND.Close;
                }
            }
            return InputWhyZZZEND.NoLeave;
        }

        /// <summary>
        /// Runs the entry's own check, then reports the item type text as the current error and
        /// beeps only when that text has changed and is not AttributeOK. Returns true only for
        /// AttributeOK.
        /// </summary>
        public bool IsValueOK(InputWhenChecking iwc)
        {
            // An Error value set by GetValueNow is not checked again, so its INVALID log type
            // stays in place.
            if (iwe.IevNew.Ies != InputEntryStatus.Error)
            {
                iwe.CheckNewValue(iwc);
                // Check things like count maths
            }
            string strReason = iwe.GetItemTypeText();
            // When the list is over its maximum, the reason text gets the limit appended, for
            // example "... Max=3" when DataRepeats is 3.
            if (iwe.Dlit == DataLogItemTypes.TestListOverMax)
            {
                strReason = strReason + " " + AllTexts.INF_Settings_Max + "=" + ((QuestionEntry)iwe.Entry).DataRepeats;
            }
            if (strErrorShowing != strReason)
            {
                strErrorShowing = strReason;
                Pdp.DoInputShowError(this, new EventArgsString(strReason));
                if (iwe.Dlit != DataLogItemTypes.AttributeOK)
                {
                    SystemSounds.Beep.Play();
                }
            }
            if (iwe.Dlit == DataLogItemTypes.AttributeOK)
            {
                // The check made before the operator has focus does not raise the new value event,
                // so only real changes report a value.
                if(iwc != InputWhenChecking.BeforeOperatorFocus)
                {
                    Pdp.DoInputNewValue(this, new EventArgsInt(iwe.PositionOnScreen));
                }
                return true;
            }
            return false;
        }
        #endregion
        #region Utilities

        /// <summary>
        /// Empties the selections and then resets every button icon. The caller's preparing value
        /// is saved and restored, so calls nested inside SetAll or MakeEmpty keep their guard, and
        /// SelectionChange stays quiet meanwhile.
        /// </summary>
        private void ClearSelected()
        {
            bool bPrep = preparing;
            preparing = true;
            selections.Clear();
            foreach (var obj in responseList.Children)
            {
                ToggleButton tb = obj as ToggleButton;
                if (tb != null)
                {
                    int i = (int)tb.Tag;
                    SelectResponse(i, false);
                }
            }
            preparing = bPrep;
        }

        /// <summary>
        /// Requires responseList child index to equal the response index, as ShowResponses lays
        /// them out.
        /// </summary>
        private void SelectResponse(int index, bool select)
        {
            ToggleButton tb = (ToggleButton)responseList.Children[index];
            SetImage(index, select, tb);
            SelectionChange();
        }

        /// <summary>
        /// Sets the checked state, icon and selection list for one response. Selecting also scrolls
        /// the button into view and asks for focus to be reset.
        /// </summary>
        private void SetImage(int index, bool select, ToggleButton tb)
        {
            // Setting IsChecked below raises Checked or Unchecked; the flag makes Tb_Checked
            // ignore it, which would otherwise call back into SelectResponse.
            bool bPrep = preparing;
            preparing = true;
            try
            {
                DockPanel dp = (DockPanel)tb.Content;
                Response resp = iwe.RcToShow[index];
                Image img = (Image) dp.Children[0];
                ToggleButton tbResp = (ToggleButton)responseList.Children[index];
                if (select)
                {
                    tb.IsChecked = true;
                    tbResp.BringIntoView();
                    if (resp.SingleOnly)
                    {
                        img.Source = (BitmapImage)FindResource("radioButtonOnBitmap");
                    }
                    else
                    {
                        img.Source = (BitmapImage)FindResource("multiBoxSelectBitmap");
                    }
                    if (!selections.Contains(index))
                    {
                        selections.Add(index);
                        selections.Sort();
                    }

                    // Asked after each selection so that focus goes back to where key entry
                    // continues after a mouse click.
                    Pdp.DoInputResetFocus(this, new EventArgs());
                }
                else
                {
                    if (!select)
                    {
                        tb.IsChecked = false;
                        if (resp.SingleOnly)
                        {
                            img.Source = (BitmapImage)FindResource("radioButtonOffBitmap");
                        }
                        else
                        {
                            img.Source = (BitmapImage)FindResource("multiBoxBitmap");
                        }
                        if (selections.Contains(index))
                        {
                            selections.Remove(index);
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            preparing = bPrep;
        }
        #endregion
    }
}
