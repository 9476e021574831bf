/*
 * Runs a dialog that edits a list of format settings in two linked ways: as syntax text in
 * TextFormats and as a list view with editors for boolean, numeric and character values. Edits go
 * to a working list, fslNew, cloned from the caller's list. ShowContent rebuilds the displayed
 * list, fslShowing, from Pdp.FiArray, filtered by table kind and the radio buttons. Each editor
 * writes into the selected item, adds it to fslNew when it is first set and rewrites the syntax
 * text; typed syntax is reparsed through CheckFormatsOverall. The drawing flag mutes event
 * handlers while code updates controls, and OK copies the working list back into the caller's
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {
    /// <summary>
    /// Interaction logic for WpfFormats.xaml
    /// </summary>
    public partial class WpfFormats : Window {
        /// <summary>
        /// Raised through OnPropertyChanged when StrFormatValue changes, for the TextBoxValue
        /// binding whose DataContext is set to this window in Window_Loaded.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private readonly ProjectSettings psMain;
        private readonly ProjectDetailsPortable Pdp;
        private readonly TableWhereFormat twf;
        /// <summary>
        /// The caller's list, which may be null; ButtonOK_Click updates it in place, so it stays
        /// the same object for the caller.
        /// </summary>
        private readonly FormatSettingList fsl;
        private readonly string strWhatToCheck;
        /// <summary>
        /// Working list edited by the dialog; CheckFormatsOverall replaces it with a fresh parse of
        /// the syntax text, so its entries are not always the objects shown in the list view.
        /// </summary>
        private FormatSettingList fslNew;
        /// <summary>
        /// Items bound to the list view: clones of fslNew entries plus default entries built from
        /// Pdp.FiArray; it is rebuilt on every ShowContent call.
        /// </summary>
        private FormatSettingList fslShowing;
        /// <summary>
        /// Backing value for StrFormatValue; SetChangeOptions assigns it directly, so loading an
        /// item raises no change notification.
        /// </summary>
        private long formatValue;
        /// <summary>
        /// Guard that is true while code fills controls, so handlers fired by those changes return
        /// without writing values back.
        /// </summary>
        private bool drawing;

        public string StrFormatValue {
            get {
                return (formatValue.ToString());
            }
            set {
                // Text that does not parse as an int, including numbers beyond the int range,
                // leaves the value unchanged; the drawing check ignores writes that come from
                // SetChangeOptions filling the box.
                if ((!drawing) && int.TryParse(value, out int iVal)) {
                    if (formatValue != iVal) {
                        formatValue = iVal;
                        OnPropertyChanged("StrFormatValue");
                        FormatSetting fsSell = (FormatSetting)ListViewFormats.SelectedItem;
                        if (!(fsSell is null)) {
                            if (fsSell is FormatSettingNumeric fsNum) {
                                fsNum.ValueLong = formatValue;
                                if (!fsSell.IsSetHere) {
                                    fsSell.IsSetHere = true;
                                    // The first edit of an unset item adds that same object to
                                    // fslNew and, with the Set filter active, to the shown list
                                    // too.
                                    fslNew.Add(fsSell);
                                    if (RadioSet.IsChecked == true) {
                                        fslShowing.Add(fsSell);
                                    }
                                }
                                // Items already set here are clones, so this loop copies the new
                                // value into the matching fslNew entry; typing 12 in place of 10
                                // leaves ValueLong 12 in both objects.
                                foreach (var onefsl in fslNew) {
                                    if (onefsl.WhichFormat == fsSell.WhichFormat) {
                                        if (onefsl is FormatSettingNumeric fsNumComp) {
                                            fsNumComp.ValueLong = fsNum.ValueLong;
                                        }
                                    }
                                }
                            }
                            // Rebinding the list also reselects the item, which runs
                            // SetChangeOptions again through SelectionChanged.
                            RedrawList(fsSell);
                        }
                        // Writing the text with drawing set keeps TextFormats_TextChanged from
                        // reparsing and replacing fslNew during this edit.
                        drawing = true;
                        TextFormats.Text = fslNew.ToString();
                        drawing = false;
                    }
                }
            }
        }
        protected void OnPropertyChanged(string name) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        public WpfFormats(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, string strWhatToCheckIn, TableWhereFormat twfIn, FormatSettingList fslIn) {
            // InitializeComponent can raise Checked events for radio buttons set in XAML; the flag
            // makes those handlers skip work before fslShowing exists.
            drawing = true;
            InitializeComponent();
            drawing = false;
            psMain = psMainIn;
            Pdp = pdpIn;
            twf = twfIn;
            strWhatToCheck = strWhatToCheckIn;
            fsl = fslIn;
            if (!(fsl is null)) {
                // A clone is edited so that Cancel leaves the caller's list unchanged.
                fslNew = fsl.Clone();
            } else {
                fslNew = new FormatSettingList();
            }
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }
        /// <summary>
        /// fslShowing must exist before any handler adds to it; ShowContent(false) then fills both
        /// the syntax text and the list.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            fslShowing = new FormatSettingList();
            TextBoxValue.DataContext = this;
            // Overlay and STP tables cannot open the signature dialog, and Remove Defaults is
            // shown only for the Global table.
            if (twf == TableWhereFormat.Overlay || twf == TableWhereFormat.STP) {
                ButtonFormatsSig.IsEnabled = false;
            }
            if (twf != TableWhereFormat.Global) {
                ButtonRemoveDefaults.Visibility = Visibility.Collapsed;
            }
            ShowContent(false);
        }
        // Add the F1 help key
        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            Pdp.DoHelpCall("format_options");
            e.Handled = true;
        }
        private void ButtonFormatsSig_Click(object sender, RoutedEventArgs e) {
            // The signature dialog receives fslNew; after a true result the text is rewritten
            // without the drawing guard, so TextFormats_TextChanged reparses it and rebuilds the
            // list.
            WpfFormatsSig FormatsSigBox = new WpfFormatsSig(psMain, Pdp, strWhatToCheck, twf, Pdp.FiArrayTables, fslNew) {
                Owner = this
            };
            if (FormatsSigBox.ShowDialog() == true) {
                TextFormats.Text = fslNew.ToString();
            }
        }
        /// <summary>
        /// Each filter radio rebuilds only the list and leaves the syntax text alone.
        /// </summary>
        private void RadioAll_Checked(object sender, RoutedEventArgs e) {
            if (!drawing) {
                ShowContent(true);
            };
        }
        private void RadioSpread_Checked(object sender, RoutedEventArgs e) {
            if (!drawing) {
                ShowContent(true);
            };
        }
        private void RadioTXT_Checked(object sender, RoutedEventArgs e) {
            if (!drawing) {
                ShowContent(true);
            };
        }
        private void RadioSet_Checked(object sender, RoutedEventArgs e) {
            if (!drawing) {
                ShowContent(true);
            };
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Brings the owner window to the front when this dialog closes.
            this.Owner?.Activate();
        }
        /// <summary>
        /// Selection changes made while the list is rebuilt are ignored; ShowContent calls
        /// SetChangeOptions itself once it finishes.
        /// </summary>
        private void ListViewFormats_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (!drawing) {
                SetChangeOptions();
            }
        }
        /// <summary>
        /// Same edit pattern as StrFormatValue for character settings.
        /// </summary>
        private void TextBoxChar_TextChanged(object sender, TextChangedEventArgs e) {
            if (!drawing) {
                FormatSetting fsSell = (FormatSetting)ListViewFormats.SelectedItem;
                if (!(fsSell is null)) {
                    if (fsSell is FormatSettingCharacter fsAlphaNum) {
                        // Only the first character is used; an empty box leaves the stored value
                        // as it was, but the list is still redrawn.
                        if (TextBoxChar.Text.Length > 0) {
                            fsAlphaNum.ValueChar = TextBoxChar.Text[0];
                            if (!fsSell.IsSetHere) {
                                fsSell.IsSetHere = true;
                                fslNew.Add(fsSell);
                                if (RadioSet.IsChecked == true) {
                                    fslShowing.Add(fsSell);
                                }
                            }
                            foreach (var onefsl in fslNew) {
                                if (onefsl.WhichFormat == fsSell.WhichFormat) {
                                    if (onefsl is FormatSettingCharacter fsAlphaNumComp) {
                                        fsAlphaNumComp.ValueChar = fsAlphaNum.ValueChar;
                                    }
                                }
                            }
                        }
                        RedrawList(fsSell);
                    }
                }
                drawing = true;
                TextFormats.Text = fslNew.ToString();
                drawing = false;
            }
        }
        /// <summary>
        /// Typed syntax is reparsed on every change; fslNew is replaced even when the check fails,
        /// but the list is rebuilt only for valid text, so a half-typed entry leaves the old list
        /// on screen.
        /// </summary>
        private void TextFormats_TextChanged(object sender, TextChangedEventArgs e) {
            if (!drawing) {
                if (CheckFormatsOverall(out EntryLog elFormats)) {
                    ShowContent(true);
                }
            }
        }
        private void ButtonOK_Click(object sender, RoutedEventArgs e) {
            // GetContentOK reparses the text into fslNew first, so the copy below reflects the
            // current syntax text.
            if (GetContentOK()) {
                // An empty working list clears the caller's list and its syntax string; if fsl is
                // null nothing is copied, yet the dialog still returns true.
                if (!(fsl is null) && (fslNew is null || fslNew.Count == 0)) {
                    fsl.Clear();
                    fsl.StrFormatSyntax = "";
                } else if (!(fsl is null) && fslNew.FormatStatus == DefStatus.OK) {
                    // The list is sorted, then its entries are copied into the existing fsl
                    // object, together with its syntax string.
                    fslNew.Sort();
                    fsl.Clear();
                    foreach (var onefsl in fslNew) {
                        fsl.Add(onefsl);
                    }
                    fsl.StrFormatSyntax = fslNew.StrFormatSyntax;
                }
                DialogResult = true;
                this.Close();
            }
        }
        private void ButtonCancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Restores the selected setting to its default from Pdp.FiArray and drops it from fslNew.
        /// </summary>
        private void ButtonDefault_Click(object sender, RoutedEventArgs e) {
            try {
                FormatSetting fsSel = (FormatSetting)ListViewFormats.SelectedItem;
                if (!(fsSel is null)) {
                    fsSel.IsSetHere = false;
                    // The casts below expect the FormatInfo subtype to match the setting subtype;
                    // a mismatch throws and is reported by the catch.
                    FormatInfo fiTab = Pdp.FiArray[fsSel.WhichFormat];
                    if (fsSel is FormatSettingBoolean fsBoolean) {
                        fsBoolean.ValueBool = ((FormatInfoBoolean)fiTab).ValueBool;
                    } else if (fsSel is FormatSettingNumeric fsNum) {
                        fsNum.ValueLong = ((FormatInfoNumeric)fiTab).ValueLong;
                    } else if (fsSel is FormatSettingCharacter fsChar) {
                        fsChar.ValueChar = ((FormatInfoCharacter)fiTab).ValueChar;
                    }
                    RedrawList(fsSel);
                    FormatSetting fsRemove = null;
                    // Only the first fslNew entry with the same format index is removed.
                    foreach (var onefsl in fslNew) {
                        if (onefsl.WhichFormat == fsSel.WhichFormat) {
                            fsRemove = onefsl;
                            break;
                        }
                    }
                    if (!(fsRemove is null)) {
                        _ = fslNew.Remove(fsRemove);
                    }
                }
                drawing = true;
                TextFormats.Text = fslNew.ToString();
                drawing = false;
            } catch (Exception Ex) {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void ButtonFormatsDef_Click(object sender, RoutedEventArgs e) {
            // The log window opens only when the check fails; valid formats show nothing.
            if (!CheckFormatsOverall(out EntryLog elFormats)) {
                Window elBox = new WpfLog(Pdp, psMain, elFormats, null) {
                    Owner = this
                };
                _ = elBox.ShowDialog();
            }
        }
        private void RadioOn_Checked(object sender, RoutedEventArgs e) {
            if (!drawing) {
                // Only the button that became checked acts, so one click runs SetBoolean once.
                if (RadioOn.IsChecked == true) {
                    SetBoolean(true);
                }
            }
        }
        private void RadioOff_Checked(object sender, RoutedEventArgs e) {
            if (!drawing) {
                if (RadioOff.IsChecked == true) {
                    SetBoolean(false);
                }
            }
        }
        /// <summary>
        /// Same edit pattern as StrFormatValue for boolean settings, called from the On and Off
        /// radio handlers.
        /// </summary>
        private void SetBoolean(bool isOn) {
            if (!drawing) {
                FormatSetting fsSell = (FormatSetting)ListViewFormats.SelectedItem;
                if (!(fsSell is null)) {
                    if (fsSell is FormatSettingBoolean fsAlphaNum) {
                        fsAlphaNum.ValueBool = isOn;
                        if (!fsSell.IsSetHere) {
                            fsSell.IsSetHere = true;
                            fslNew.Add(fsSell);
                            if (RadioSet.IsChecked == true) {
                                fslShowing.Add(fsSell);
                            }
                        }
                        foreach (var onefsl in fslNew) {
                            if (onefsl.WhichFormat == fsSell.WhichFormat) {
                                if (onefsl is FormatSettingBoolean fsAlphaNumComp) {
                                    fsAlphaNumComp.ValueBool = fsAlphaNum.ValueBool;
                                }
                            }
                        }
                        RedrawList(fsSell);
                    }
                }
                drawing = true;
                TextFormats.Text = fslNew.ToString();
                drawing = false;
            }
        }
        /// <summary>
        /// Drops every fslNew entry whose value equals its default in Pdp.FiArray.
        /// </summary>
        private void ButtonRemoveDefaults_Click(object sender, RoutedEventArgs e) {
            // Iterating backwards keeps indices valid after a removal: with three entries,
            // removing index 2 leaves indices 0 and 1 still to visit unchanged.
            for (int i=fslNew.Count - 1; i >=0; i--) {
                FormatSetting fsx = fslNew[i];
                FormatInfo fi = Pdp.FiArray[fsx.WhichFormat];
                bool isSame = false;
                if (fsx is FormatSettingBoolean fsxb) {
                    isSame = fsxb.ValueBool == ((FormatInfoBoolean)fi).ValueBool;
                } else if (fsx is FormatSettingNumeric fsxn) {
                    isSame = fsxn.ValueLong == ((FormatInfoNumeric)fi).ValueLong;
                } else if (fsx is FormatSettingCharacter fsxc) {
                    isSame = fsxc.ValueChar == ((FormatInfoCharacter)fi).ValueChar;
                }
                if (isSame) {
                    fslNew.Remove(fsx);
                }
            }
            // A full redraw rewrites the syntax text under the drawing guard and rebuilds the list
            // from the reduced fslNew.
            ShowContent(false);
        }
        private void RedrawList(FormatSetting fsToShow) {
            // Assigning the same collection again would not refresh the view, so clearing
            // ItemsSource first makes it regenerate items with their new values.
            ListViewFormats.ItemsSource = null;
            ListViewFormats.ItemsSource = fslShowing;
            // Reselecting the edited item keeps the editors on it; if it is not in fslShowing, the
            // selection stays empty.
            ListViewFormats.SelectedItem = fsToShow;
            ListViewFormats.ScrollIntoView(fsToShow);
        }
        /// <summary>
        /// Show the tab and format selection
        /// </summary>
        /// <param name="listOnly">if true, only refresh the listview</param>
        private void ShowContent(bool listOnly) {
            // Keeps SelectionChanged and TextChanged handlers from running while the controls are
            // rebuilt.
            drawing = true;
            try {
                if (!listOnly) {
                    if (!(fslNew is null) && fslNew.Count > 0) {
                        // After the text is written, CheckFormatsOverall reparses it into fslNew
                        // and updates the status image; the result is ignored here.
                        TextFormats.Text = fslNew.ToString();
                        _ = CheckFormatsOverall(out _);
                    } else {
                        TextFormats.Text = "";
                    }
                }
                // Every call starts from an empty list, so the current selection is lost.
                fslShowing = new FormatSettingList();
                for (int i = 0; i < Pdp.FiArray.Length; i++) {
                    FormatInfo fi = Pdp.FiArray[i];
                    // Null, invalid and CL-only formats are never shown; the checks below hide
                    // formats not allowed for the current table kind.
                    if (!(fi is null) && !fi.NotValidFormat && !fi.CLOnlyFormat) {
                        if (twf == TableWhereFormat.Global && fi.NotAllowedInGlobal) {
                            continue;
                        } else if (twf == TableWhereFormat.Overlay && !fi.AllowedOnOverlay) {
                            continue;
                        } else if (twf == TableWhereFormat.STP && !fi.AskForSTP) {
                            continue;
                        }
                        // Spread hides formats usable only in TXT, and TXT shows only those; for
                        // example, with TXT checked an entry whose Usable differs from TXT is
                        // skipped.
                        if (!(RadioSpread.IsChecked == true && fi.Usable == FormatUsable.TXT)) {
                            if (!(RadioTXT.IsChecked == true && fi.Usable != FormatUsable.TXT)) {
                                bool setHere = false;
                                if (!(fslNew is null)) {
                                    // The array index i is the format number, matching how other
                                    // methods look up Pdp.FiArray[WhichFormat]; the first fslNew
                                    // entry with that index is shown as a clone marked as set
                                    // here.
                                    foreach (var fsx in fslNew) {
                                        if (fsx.WhichFormat == i) {
                                            setHere = true;
                                            FormatSetting	 fsxClone = fsx.Clone();
                                            fsxClone.IsSetHere = true;
                                            fslShowing.Add(fsxClone);
                                            break;
                                        }
                                    }
                                }
                                // With the Set filter only formats present in fslNew appear;
                                // otherwise an unset format is shown with its default value and
                                // description.
                                if (!(RadioSet.IsChecked == true || setHere)) {
                                    FormatSetting fsA = null;
                                    if (fi is FormatInfoBoolean fiBoolean) {
                                        fsA = new FormatSettingBoolean(i, fi.StrName, fiBoolean.ValueBool);

                                    } else if (fi is FormatInfoNumeric fiNumeric) {
                                        fsA = new FormatSettingNumeric(i, fi.StrName, fiNumeric.ValueLong);

                                    } else if (fi is FormatInfoCharacter fiChar) {
                                        fsA = new FormatSettingCharacter(i, fi.StrName, fiChar.ValueChar);
                                    }
                                    if (!(fsA is null)) {
                                        fsA.StrDescription = fi.StrDescription;
                                        fslShowing.Add(fsA);
                                    }
                                }
                            }
                        }
                    }
                }
                ListViewFormats.ItemsSource = fslShowing;
            } catch (Exception Ex) {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The flag is reset outside the try block, so handlers work again even after an error.
            drawing = false;
            // Editors are refreshed for whatever is selected after the rebuild, usually nothing,
            // which disables them.
            SetChangeOptions();
        }
        /// <summary>
        /// Validate the format input
        /// </summary>
        /// <returns>True if no errors</returns>
        private bool GetContentOK() {
            try {
                if (!CheckFormatsOverall(out EntryLog elFormats)) {
                    _ = MessageBox.Show(AllTexts.ERR_Format_Syntax, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            } catch (Exception Ex) {
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Check the controls for the format based on the selected one from the list
        /// </summary>
        private void SetChangeOptions() {
            // Setting radio states and text boxes below would otherwise fire handlers that write
            // the values straight back into the setting.
            drawing = true;
            Binding bindingCtrls = BindingOperations.GetBinding(TextBoxValue, TextBox.TextProperty);
            // Validation rules from the previously selected item are cleared so that one item's
            // numeric range is not applied to another.
            bindingCtrls.ValidationRules.Clear();
            if (ListViewFormats.SelectedItems.Count == 0) {
                ButtonDefault.IsEnabled = false;
                NotBoolean();
                NotNumeric();
                NotCharacter();
                drawing = false;
                return;
            }
            FormatSetting fsSell = (FormatSetting)ListViewFormats.SelectedItem;
            // Default can only be used on a setting that has a value set here.
            ButtonDefault.IsEnabled = fsSell.IsSetHere;
            if (fsSell is FormatSettingBoolean fsAlphaNum) {
                NotCharacter();
                NotNumeric();
                LabelBool.IsEnabled = true;
                LabelBoolName.IsEnabled = true;
                LabelBoolName.Content = fsSell.StrFormat;
                RadioOn.IsEnabled = true;
                RadioOn.IsChecked = (fsAlphaNum.ValueBool);
                RadioOn.Visibility = Visibility.Visible;
                RadioOff.IsEnabled = true;
                RadioOff.IsChecked = !fsAlphaNum.ValueBool;
                RadioOff.Visibility = Visibility.Visible;
            } else if (fsSell is FormatSettingNumeric fsNummeric) {
                NotBoolean();
                NotCharacter();
                LabelValue.IsEnabled = true;
                LabelValueName.IsEnabled = true;
                LabelValueName.Content = fsSell.StrFormat;
                TextBoxValue.IsEnabled = true;
                formatValue = fsNummeric.ValueLong;
                TextBoxValue.Text = formatValue.ToString();
                TextBoxValue.Visibility = Visibility.Visible;
                // The numeric text box is checked against the Min and Max range of the matching
                // FormatInfoNumeric entry.
                if (Pdp.FiArray[fsSell.WhichFormat] is FormatInfoNumeric fiX) {
                    ValidateLong validateNumRange = new ValidateLong {
                        Min = fiX.Min,
                        Max = fiX.Max
                    };
                    bindingCtrls.ValidationRules.Add(validateNumRange);
                }
            } else if (fsSell is FormatSettingCharacter fsAlphaNumber) {
                NotBoolean();
                NotNumeric();
                LabelChar.IsEnabled = true;
                LabelCharName.IsEnabled = true;
                LabelCharName.Content = fsSell.StrFormat;
                TextBoxChar.IsEnabled = true;
                TextBoxChar.Text = fsAlphaNumber.ValueChar.ToString();
                TextBoxChar.Visibility = Visibility.Visible;
            } else {
                NotBoolean();
                NotNumeric();
                NotCharacter();
            }
            drawing = false;
        }
        /// <summary>
        /// Hidden, unlike Collapsed, keeps each editor's layout space so the window does not shift
        /// when the selection type changes.
        /// </summary>
        private void NotBoolean() {
            LabelBool.IsEnabled = false;
            LabelBoolName.IsEnabled = false;
            LabelBoolName.Content = "";
            RadioOn.IsEnabled = false;
            RadioOn.IsChecked = false;
            RadioOn.Visibility = Visibility.Hidden;
            RadioOff.IsEnabled = false;
            RadioOff.IsChecked = false;
            RadioOff.Visibility = Visibility.Hidden;
        }
        private void NotNumeric() {
            LabelValue.IsEnabled = false;
            LabelValueName.IsEnabled = false;
            LabelValueName.Content = "";
            TextBoxValue.IsEnabled = false;
            TextBoxValue.Text = "";
            TextBoxValue.Visibility = Visibility.Hidden;
        }
        private void NotCharacter() {
            LabelChar.IsEnabled = false;
            LabelCharName.IsEnabled = false;
            LabelCharName.Content = "";
            TextBoxChar.IsEnabled = false;
            TextBoxChar.Text = "";
            TextBoxChar.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Check the format
        /// </summary>
        /// <param name="elFormats">Log entry or null</param>
        /// <returns>true if no problems</returns>
        private bool CheckFormatsOverall(out EntryLog elFormats) {
            elFormats = null;
            if (twf == TableWhereFormat.Global || twf == TableWhereFormat.STP) {
                elFormats = new EntryLog(AllTexts.INF_Global_Formats);
            } else if (twf == TableWhereFormat.Overlay) {
                elFormats = new EntryLog(AllTexts.INF_Formats_Overlay);
            } else {
                elFormats = new EntryLog(AllTexts.INF_Formats_Standard);
            }
            try {
                // Blank text counts as valid: the working list is emptied and the status image
                // cleared.
                if (string.IsNullOrWhiteSpace(TextFormats.Text)) {
                    fslNew = new FormatSettingList();
                    ButtonFormatsDefImage.Source = null;
                    return true;
                }
                // fslNew is replaced by a new parse of the text, so earlier references in
                // fslShowing no longer point to its entries.
                fslNew = new FormatSettingList(TextFormats.Text);
                CheckTablesClass.CheckFormats(elFormats, Pdp, strWhatToCheck, twf, 0, fslNew);
                // The status that CheckFormats leaves in fslNew decides the result and which
                // status image is shown.
                if (fslNew.FormatStatus == DefStatus.OK) {
                    ButtonFormatsDefImage.Source = (System.Windows.Media.Imaging.BitmapImage)FindResource("ImageDefinitionOK");
                    return true;
                }
                ButtonFormatsDefImage.Source = (System.Windows.Media.Imaging.BitmapImage)FindResource("ImageDefinitionFaulty");
                return false;
            } catch (Exception Ex) {
                // A parse or check exception is shown to the user and treated as a failed check.
                _ = MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }
    }
}
