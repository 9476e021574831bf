/*
 * Runs a modal dialog that edits the significance-test formats (levels, groups, total markers,
 * proportion and mean tests, minimum bases, footnote) of a table format list. The dialog edits
 * fslNew, a working list made from the caller's fsl, and fsdSignificance, which the grid binds to.
 * Each section has a ShowContent method that paints it from fslNew, falling back to fiDefault, a
 * SetDefault method that removes the section's entries and repaints, and a GetSettings method that
 * writes the controls back. On OK, GetContentOK writes every section and runs the format check,
 * and the result is copied into fsl. The drawing flag stops Checked handlers from reacting to
 * changes the code makes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfFormatsSig
    {
        // variables
        private readonly ProjectSettings psMain;
        /// <summary>
        /// Used to open help and passed to the format check and to the log window.
        /// </summary>
        private readonly ProjectDetailsPortable Pdp;

        /// <summary>
        /// Which part of the table these formats apply to; only Cells shows the discrete t-test
        /// choices, and the value also goes to the format check.
        /// </summary>
        private readonly TableWhereFormat twf;
        /// <summary>
        /// Default format values indexed by (int)FormatID; an entry of the wrong kind, or null,
        /// makes each ShowContent method keep its own fallback constant.
        /// </summary>
        private readonly FormatInfo[] fiDefault;
        /// <summary>
        /// The caller's list, rewritten only in ButtonOK_Click and left as it is on Cancel; it may
        /// be null.
        /// </summary>
        private readonly FormatSettingList fsl;
        /// <summary>
        /// Passed unchanged to CheckTablesClass.CheckFormats.
        /// </summary>
        private readonly string strWhatToCheck;
        /// <summary>
        /// Working list that all SetDefault and GetSettings methods change; it is what the check
        /// validates.
        /// </summary>
        private readonly FormatSettingList fslNew;

        /// <summary>
        /// Bound to GridSigFormats in Window_Loaded; ShowContent methods set its Str... text
        /// properties, and GetSettings methods read its typed properties back.
        /// </summary>
        public FormatsSigDetails fsdSignificance;

        /// <summary>
        /// True while the dialog itself sets controls; every Set/Default handler and both
        /// OverlapChanged methods return at once when it is set, which keeps programmatic ticks
        /// from removing settings or starting a chain of cross-updates.
        /// </summary>
        private bool drawing = false;

        // start
        public WpfFormatsSig(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, string strWhatToCheckIn, TableWhereFormat twfIn, FormatInfo[] fiDefaultIn, FormatSettingList fslIn)
        {
            // preset
            drawing = true;
            // XAML defaults can raise Checked events while the window is built; with drawing true
            // those handlers return before fslNew exists.
            InitializeComponent();
            drawing = false;

            psMain = psMainIn;
            Pdp = pdpIn;

            twf = twfIn;
            strWhatToCheck = strWhatToCheckIn;
            fiDefault = fiDefaultIn;

            fsl = fslIn;

            // With no incoming list the dialog starts empty, so every section shows its default.
            if (fsl != null) fslNew = fsl.Clone();
            else fslNew = new FormatSettingList();

            // Created before Window_Loaded, since the ShowContent methods write into it.
            fsdSignificance = new FormatsSigDetails();

            // Font family and scaled size come from the project settings, so the dialog matches
            // the rest of the program.
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        /// <summary>
        /// Binds the grid, hides the cell-only choices where they do not apply, and then paints
        /// each section from fslNew.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GridSigFormats.DataContext = fsdSignificance;

            // For any target other than Cells, the discrete choices are both disabled and
            // collapsed; a stored code 7, 8 or 4 can still tick them, but they stay hidden.
            if (twf != TableWhereFormat.Cells)
            {
                PropTDiscrete.IsEnabled = false;
                PropTDiscreteWith.IsEnabled = false;
                MeanTDiscrete.IsEnabled = false;

                PropTDiscrete.Visibility = Visibility.Collapsed;
                PropTDiscreteWith.Visibility = Visibility.Collapsed;
                MeanTDiscrete.Visibility = Visibility.Collapsed;

            }

            // Each ShowContent call sets drawing itself, so the order only matters where sections
            // are cross-linked, and those links are off while drawing.
            ShowContentLevel();
            ShowContentGroups();
            ShowContentTotal();
            ShowContentProp();
            ShowContentMinimum();
            ShowContentMean();
            ShowContentMinimumMean();
            ShowContentFoot();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Brings the owner window back to the front once this modal dialog goes away.
            if (Owner != null) Owner.Activate();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the help topic with the key "formats_sig"; marking the event handled stops it
            // from routing further.
            Pdp.DoHelpCall("formats_sig");
            e.Handled = true;
        }

        // handle processing
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // GetContentOK returns true only when the check leaves fslNew in Used status;
            // otherwise the dialog stays open.
            if (GetContentOK() == true)
            {
                // An empty working list means everything is back to default, so the caller's list
                // is emptied and its syntax text is reset.
                if (fslNew == null || fslNew.Count == 0)
                {
                    if (fsl != null)
                    {
                        fsl.Clear();
                        fsl.StrFormatSyntax = "";
                    }
                }
                else if (fslNew.FormatStatus == DefStatus.Used)
                {
                    // Sorts the entries before they are copied, so fsl gets them in the list's
                    // sorted order along with the syntax text from the check.
                    fslNew.Sort();

                    fsl.Clear();
                    foreach (FormatSetting fs in fslNew) fsl.Add(fs);
                    fsl.StrFormatSyntax = fslNew.StrFormatSyntax;
                }

                // Setting DialogResult tells the ShowDialog caller that fsl may have changed.
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Leaves fsl as it is; only fslNew and fsdSignificance, which are owned by this dialog,
        /// were changed.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        // handle level of signifcance
        private void LevelDefault_Checked(object sender, RoutedEventArgs e)
        {
            // Ticking Default by the user drops all three level entries; when ShowContentLevel
            // ticks it, drawing stops this from happening.
            if (drawing == true) return;

            SetDefaultLevel();
        }

        private void LevelSet_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            // Choosing Set only unlocks the inputs; nothing is written to fslNew until OK runs
            // GetSettingsLevel.
            LevelBlock.IsEnabled = true;
        }

        private void GroupsDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            SetDefaultGroups();
        }

        private void GroupsSet_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            GroupsBlock.IsEnabled = true;
        }

        private void TotalDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            SetDefaultTotal();
        }

        private void TotalSet_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            TotalBlock.IsEnabled = true;
        }

        private void FootDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            SetDefaultFoot();
        }

        private void FootSet_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            FootBlock.IsEnabled = true;
        }

        private void PropDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            SetDefaultProp();
        }

        private void PropSet_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            PropBlock.IsEnabled = true;
        }

        /// <summary>
        /// Choosing none leaves the mean choices as they are.
        /// </summary>
        private void PropNone_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Plain choices pass (false, false), so a mean set to overlap or discrete is put back to
        /// the plain mean test.
        /// </summary>
        private void PropZ_Checked(object sender, RoutedEventArgs e)
        {
            PropOverlapChanged(false, false);
        }

        private void PropZSeparate_Checked(object sender, RoutedEventArgs e)
        {
            PropOverlapChanged(false, false);
        }
        private void PropT_Checked(object sender, RoutedEventArgs e)
        {
            PropOverlapChanged(false, false);
        }

        private void PropTWith_Checked(object sender, RoutedEventArgs e)
        {
            PropOverlapChanged(false, false);
        }

        /// <summary>
        /// Overlap choices, with or without the extra option, ask for the overlap mean test.
        /// </summary>
        private void PropTOverlap_Checked(object sender, RoutedEventArgs e)
        {
            PropOverlapChanged(true, false);
        }
        private void PropTOverlapWith_Checked(object sender, RoutedEventArgs e)
        {
            PropOverlapChanged(true, false);
        }

        /// <summary>
        /// Discrete choices ask for the discrete mean test.
        /// </summary>
        private void PropTDiscrete_Checked(object sender, RoutedEventArgs e)
        {
            PropOverlapChanged(false, true);
        }

        private void PropTDiscreteWith_Checked(object sender, RoutedEventArgs e)
        {
            PropOverlapChanged(false, true);
        }

        // handle prop
        private void PropOverlapChanged(bool IsOverlap, bool IsDiscrete)
        {
            // Keeps the mean section consistent with the chosen proportion test. For example,
            // picking PropTOverlap while the mean shows Mean ticks MeanOverlap and MeanSet, so on
            // OK SigMean is stored as 3.
            if (drawing == true) return;

            if (IsOverlap == true)
            {
                // A mean set to none is never overridden, and an overlap that is already chosen
                // needs no change.
                if (MeanNone.IsChecked == true || MeanOverlap.IsChecked == true) return;

                // Stops MeanOverlap_Checked from calling MeanOverlapChanged back, which would
                // change the proportion choice again.
                drawing = true;

                MeanOverlap.IsChecked = true;
                MeanBlock.IsEnabled = true;
                // MeanSet_Checked returns early while drawing is set, so the block is enabled by
                // hand above; with MeanSet ticked, GetSettingsMean will store the mean choice on
                // OK.
                MeanSet.IsChecked = true;

                drawing = false;
            }
            else if (IsDiscrete == true)
            {
                if (MeanNone.IsChecked == true || MeanTDiscrete.IsChecked == true) return;

                drawing = true;

                MeanTDiscrete.IsChecked = true;
                MeanBlock.IsEnabled = true;
                MeanSet.IsChecked = true;

                drawing = false;
            }
            else
            {
                // A plain proportion choice only matters when the mean is on overlap or discrete;
                // otherwise the mean is left as it is.
                if (MeanOverlap.IsChecked == false && MeanTDiscrete.IsChecked == false) return;

                drawing = true;

                // Falls back to the plain mean test, which GetSettingsMean stores as 1.
                Mean.IsChecked = true;
                MeanBlock.IsEnabled = true;
                MeanSet.IsChecked = true;

                drawing = false;
            }
        }

        // handle min check
        private void MinimumDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            SetDefaultMinimum();
        }

        private void MinimumSet_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            MinimumBlock.IsEnabled = true;
        }

        // handle mean
        private void MeanDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            SetDefaultMean();
        }

        private void MeanSet_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            MeanBlock.IsEnabled = true;
        }

        /// <summary>
        /// Choosing none leaves the proportion choices as they are.
        /// </summary>
        private void MeanNone_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void Mean_Checked(object sender, RoutedEventArgs e)
        {
            MeanOverlapChanged(false, false);
        }

        private void MeanCombined_Checked(object sender, RoutedEventArgs e)
        {
            MeanOverlapChanged(false, false);
        }

        private void MeanOverlap_Checked(object sender, RoutedEventArgs e)
        {
            MeanOverlapChanged(true, false);
        }

        private void MeanDiscrete_Checked(object sender, RoutedEventArgs e)
        {
            MeanOverlapChanged(false, true);
        }

        private void MinimumMeanDefault_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            SetDefaultMinimumMean();
        }

        private void MinimumMeanSet_Checked(object sender, RoutedEventArgs e)
        {
            if (drawing == true) return;

            MinimumMeanBlock.IsEnabled = true;
        }

        // handle mean
        private void MeanOverlapChanged(bool IsOverlap, bool IsDiscrete)
        {
            // Mirror of PropOverlapChanged for the proportion section. For example, choosing
            // MeanDiscrete while PropZ is ticked switches to PropTDiscrete and PropSet, so on OK
            // SigProp is stored as 7.
            if (drawing == true) return;

            if ( IsOverlap == true)
            {
                // Both overlap variants of the proportion test count as a match, so an existing
                // PropTOverlapWith is kept.
                if (PropNone.IsChecked == true || PropTOverlap.IsChecked == true || PropTOverlapWith.IsChecked == true) return;

                drawing = true;

                PropTOverlap.IsChecked = true;
                PropBlock.IsEnabled = true;
                PropSet.IsChecked = true;

                drawing = false;
            }
            else if (IsDiscrete == true)
            {
                // Both discrete variants count as a match, so an existing PropTDiscreteWith is
                // kept.
                if (PropNone.IsChecked == true || PropTDiscrete.IsChecked == true || PropTDiscreteWith.IsChecked == true) return;

                drawing = true;

                PropTDiscrete.IsChecked = true;
                PropBlock.IsEnabled = true;
                PropSet.IsChecked = true;

                drawing = false;
            }
            else
            {
                // Only an overlap or discrete proportion test has to be moved off when the mean
                // goes to a plain test.
                if (PropTOverlap.IsChecked == false && PropTOverlapWith.IsChecked == false && PropTDiscrete.IsChecked == false && PropTDiscreteWith.IsChecked == false) return;

                drawing = true;

                // Falls back to the plain t-test, which GetSettingsProp stores as 3.
                PropT.IsChecked = true;
                PropBlock.IsEnabled = true;
                PropSet.IsChecked = true;

                drawing = false;
            }
        }

        // set level of signifance
        private void SetDefaultLevel()
        {
            // All three levels are removed together, matching ShowContentLevel, which treats them
            // as one Set/Default choice.
            FormatSetting fs = fslNew.GetNamedFormat(FormatID.LevelA);
            if (fs != null) fslNew.Remove(fs);
            FormatSetting fs1 = fslNew.GetNamedFormat(FormatID.LevelB);
            if (fs1 != null) fslNew.Remove(fs1);
            FormatSetting fs2 = fslNew.GetNamedFormat(FormatID.LevelC);
            if (fs2 != null) fslNew.Remove(fs2);

            // Repaints from fiDefault; with no level entries left, ShowContentLevel ticks
            // LevelDefault and locks the block.
            ShowContentLevel();
        }

        private void ShowContentLevel()
        {
            // Set before any IsChecked change below, so the Set/Default handlers do not react; it
            // is reset after the catch, so an exception does not leave it stuck.
            drawing = true;

            try
            {
                bool b_set = false;

                long lValue = 0;

                // The array index throws if fiDefault is shorter than the ID; the catch below
                // reports this in a message box.
                FormatInfoNumeric fin = fiDefault[((int)FormatID.LevelA)] as FormatInfoNumeric;
                if (fin != null) lValue = fin.ValueLong;

                // A stored entry overrides the default and marks the section as Set.
                FormatSettingNumeric fsn = fslNew.GetNamedFormat(FormatID.LevelA) as FormatSettingNumeric;
                if (fsn != null)
                {
                    b_set = true;
                    lValue = fsn.ValueLong;
                }

                // When neither a default nor a stored value applies, 0 reaches SetLevelValue and
                // shows as empty text.
                fsdSignificance.StrSigLevelA = SetLevelValue(lValue);

                // Reset so a missing default for B does not carry over A's value.
                lValue = 0;

                FormatInfoNumeric fin1 = fiDefault[((int)FormatID.LevelB)] as FormatInfoNumeric;
                if (fin1 != null) lValue = fin1.ValueLong;

                FormatSettingNumeric fsn1 = fslNew.GetNamedFormat(FormatID.LevelB) as FormatSettingNumeric;
                if (fsn1 != null)
                {
                    b_set = true;
                    lValue = fsn1.ValueLong;
                }

                fsdSignificance.StrSigLevelB = SetLevelValue(lValue);

                lValue = 0;

                FormatInfoNumeric fin2 = fiDefault[((int)FormatID.LevelC)] as FormatInfoNumeric;
                if (fin2 != null) lValue = fin2.ValueLong;

                FormatSettingNumeric fsn2 = fslNew.GetNamedFormat(FormatID.LevelC) as FormatSettingNumeric;
                if (fsn2 != null)
                {
                    b_set = true;
                    lValue = fsn2.ValueLong;
                }

                fsdSignificance.StrSigLevelC = SetLevelValue(lValue);

                // A single stored level is enough to show the whole level section as Set.
                if (b_set == true)
                {
                    LevelBlock.IsEnabled = true;
                    LevelSet.IsChecked = true;
                }
                else
                {
                    LevelBlock.IsEnabled = false;
                    LevelDefault.IsChecked = true;
                }
            }
            catch (Exception Exc)
            {
                // Any failure while painting is shown to the user rather than thrown out of the
                // event handler.
                MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing = false;
        }

        /// <summary>
        /// Converts the percent typed by the user to the stored code: 99.9 becomes 100, 95.7
        /// becomes 95, and anything outside 50 to 99, such as 120 or 40, becomes 101.
        /// </summary>
        private long GetLevelValue(double value)
        {
            // Exact compare against 99.9, the only fractional level that is kept; 99.5 is
            // truncated to 99 by the next line.
            if (value == 99.9) return 100;

            if (value >= 50 && value <= 99) return (long)value;

            // 101 falls outside the range SetLevelValue shows, so the field comes back empty when
            // the dialog repaints.
            return 101;
        }

        /// <summary>
        /// Inverse of GetLevelValue for display: 100 shows as "99.9", values from 50 to 99 show as
        /// they are, and 0 or 101 show as empty text.
        /// </summary>
        private string SetLevelValue(long value)
        {
            if (value < 50 || value > 100) return "";

            if (value == 100) return "99.9";

            return value.ToString();
        }

        private void GetSettingsLevel()
        {
            // With Default ticked, nothing is written, and any level entries were already removed
            // by SetDefaultLevel.
            if (LevelSet.IsChecked == true)
            {
                // Reads the typed value from the bound object, so binding has to have pushed the
                // text into SigLevelA before OK.
                long lValue = GetLevelValue(fsdSignificance.SigLevelA);

                FormatSetting fs = fslNew.GetNamedFormat(FormatID.LevelA);

                // An entry that is already present is updated in place, which keeps one entry per
                // ID; a missing one is added with its code.
                FormatSettingNumeric fsn = fs as FormatSettingNumeric;
                if (fsn != null)
                {
                    fsn.ValueLong = lValue;
                }
                else
                {
                    fs = new FormatSettingNumeric((int)FormatID.LevelA, "SLA", lValue);
                    fslNew.Add(fs);
                }

                lValue = GetLevelValue(fsdSignificance.SigLevelB);

                FormatSetting fs1 = fslNew.GetNamedFormat(FormatID.LevelB);

                FormatSettingNumeric fsn1 = fs1 as FormatSettingNumeric;
                if (fsn1 != null)
                {
                    fsn1.ValueLong = lValue;
                }
                else
                {
                    fs1 = new FormatSettingNumeric((int)FormatID.LevelB, "SLB", lValue);
                    fslNew.Add(fs1);
                }

                lValue = GetLevelValue(fsdSignificance.SigLevelC);

                FormatSetting fs2 = fslNew.GetNamedFormat(FormatID.LevelC);

                FormatSettingNumeric fsn2 = fs2 as FormatSettingNumeric;
                if (fsn2 != null)
                {
                    fsn2.ValueLong = lValue;
                }
                else
                {
                    fs2 = new FormatSettingNumeric((int)FormatID.LevelC, "SLC", lValue);
                    fslNew.Add(fs2);
                }
            }
        }


        // set significance groups
        private void SetDefaultGroups()
        {
            // Hands the removal of the SigGroups entry to HandleFormats, then repaints from
            // fiDefault.
            HandleFormats.RemoveFormatValue(FormatID.SigGroups, fslNew);

            ShowContentGroups();
        }

        private void ShowContentGroups()
        {
            drawing = true;

            try
            {
                bool b_set = false;

                long lValue = 0;

                // Starts at 0 when the default is missing or not numeric, which shows as
                // GroupTotal.
                FormatInfoNumeric fin = fiDefault[((int)FormatID.SigGroups)] as FormatInfoNumeric;
                if (fin != null) lValue = fin.ValueLong;

                FormatSettingNumeric fsn = fslNew.GetNamedFormat(FormatID.SigGroups) as FormatSettingNumeric;
                if (fsn != null)
                {
                    b_set = true;
                    lValue = fsn.ValueLong;
                }

                // Codes 1, 2, 11 and 12 pick their own choice; any other value, including 0 and 3,
                // ticks GroupTotal.
                if (lValue == 1) GroupHeader.IsChecked = true;
                else if (lValue == 2) GroupOver.IsChecked = true;
                else if (lValue == 11) GroupHeaderAnd.IsChecked = true;
                else if (lValue == 12) GroupOverAnd.IsChecked = true;
                else GroupTotal.IsChecked = true;

                // Locks the choices when they only show the default, so the user must tick Set
                // before changing them.
                if (b_set == true)
                {
                    GroupsBlock.IsEnabled = true;
                    GroupsSet.IsChecked = true;
                }
                else
                {
                    GroupsBlock.IsEnabled = false;
                    GroupsDefault.IsChecked = true;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing = false;
        }

        private void GetSettingsGroups()
        {
            // Only a section switched to Set is written; a Default section was already removed
            // from fslNew.
            if (GroupsSet.IsChecked == true)
            {
                long lValue = 0;

                // Starts from the default value, which is kept only when no choice is ticked.
                FormatInfoNumeric fin = fiDefault[((int)FormatID.SigGroups)] as FormatInfoNumeric;
                if (fin != null) lValue = fin.ValueLong;

                // Same codes as ShowContentGroups, so a stored value shows the same choice when
                // the dialog opens again. Whole table is stored as 3, since 0 turns the tests off.
                if (GroupHeader.IsChecked == true) lValue = 1;
                else if (GroupOver.IsChecked == true) lValue = 2;
                else if (GroupHeaderAnd.IsChecked == true) lValue = 11;
                else if (GroupOverAnd.IsChecked == true) lValue = 12;
                else if (GroupTotal.IsChecked == true) lValue = 3;

                // Looks up by ID, so one entry per ID is kept whether it is updated or added.
                FormatSetting fs = fslNew.GetNamedFormat(FormatID.SigGroups);

                FormatSettingNumeric fsn = fs as FormatSettingNumeric;
                if (fsn != null)
                {
                    fsn.ValueLong = lValue;
                }
                else
                {
                    fs = new FormatSettingNumeric((int)FormatID.SigGroups, "SHG", lValue);
                    fslNew.Add(fs);
                }
            }
        }

        // set significance total
        private void SetDefaultTotal()
        {
            // Both marker entries go together, matching the single Set/Default choice for the
            // total section.
            FormatSetting fs = fslNew.GetNamedFormat(FormatID.TotalMarkerA);
            if (fs != null) fslNew.Remove(fs);

            FormatSetting fs1 = fslNew.GetNamedFormat(FormatID.TotalMarkerB);
            if (fs1 != null) fslNew.Remove(fs1);

            ShowContentTotal();
        }

        private void ShowContentTotal()
        {
            drawing = true;

            try
            {
                bool b_set = false;

                // '+' is the fallback when fiDefault has no character entry for this ID.
                char cValue = '+';

                FormatInfoCharacter fin = fiDefault[((int)FormatID.TotalMarkerA)] as FormatInfoCharacter;
                if (fin != null) cValue = fin.ValueChar;

                FormatSettingCharacter fsn = fslNew.GetNamedFormat(FormatID.TotalMarkerA) as FormatSettingCharacter;
                if (fsn != null)
                {
                    b_set = true;
                    cValue = fsn.ValueChar;
                }

                // The char is shown as one-character text; GetSettingsTotal later reads
                // SigTotalMarkerA as a char.
                fsdSignificance.StrSigTotalMarkerA = cValue.ToString();

                cValue = '+';

                FormatInfoCharacter fin1 = fiDefault[((int)FormatID.TotalMarkerB)] as FormatInfoCharacter;
                if (fin1 != null) cValue = fin1.ValueChar;

                FormatSettingCharacter fsn1 = fslNew.GetNamedFormat(FormatID.TotalMarkerB) as FormatSettingCharacter;
                if (fsn1 != null)
                {
                    b_set = true;
                    cValue = fsn1.ValueChar;
                }

                fsdSignificance.StrSigTotalMarkerB = cValue.ToString();

                // Either stored marker puts the whole total section into Set.
                if (b_set == true)
                {
                    TotalBlock.IsEnabled = true;
                    TotalSet.IsChecked = true;
                }
                else
                {
                    TotalBlock.IsEnabled = false;
                    TotalDefault.IsChecked = true;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing = false;
        }

        private void GetSettingsTotal()
        {
            if (TotalSet.IsChecked == true)
            {
                // Each marker is written back on its own, updated in place when present and added
                // with its code when missing.
                char cValue = fsdSignificance.SigTotalMarkerA;

                FormatSetting fs = fslNew.GetNamedFormat(FormatID.TotalMarkerA);

                FormatSettingCharacter fsn = fs as FormatSettingCharacter;
                if (fsn != null)
                {
                    fsn.ValueChar = cValue;
                }
                else
                {
                    fs = new FormatSettingCharacter((int)FormatID.TotalMarkerA, "SMA", cValue);
                    fslNew.Add(fs);
                }

                cValue = fsdSignificance.SigTotalMarkerB;

                FormatSetting fs1 = fslNew.GetNamedFormat(FormatID.TotalMarkerB);

                FormatSettingCharacter fsn1 = fs1 as FormatSettingCharacter;
                if (fsn1 != null)
                {
                    fsn1.ValueChar = cValue;
                }
                else
                {
                    fs1 = new FormatSettingCharacter((int)FormatID.TotalMarkerB, "SMB", cValue);
                    fslNew.Add(fs1);
                }
            }
        }

        // set signficance prop
        private void SetDefaultProp()
        {
            // Hands the removal of the SigProp entry to HandleFormats, then repaints.
            HandleFormats.RemoveFormatValue(FormatID.SigProp, fslNew);

            ShowContentProp();
        }

        private void ShowContentProp()
        {
            drawing = true;

            try
            {
                bool b_set = false;
                long lValue = 0;

                FormatInfoNumeric fin = fiDefault[((int)FormatID.SigProp)] as FormatInfoNumeric;
                if (fin != null) lValue = fin.ValueLong;

                FormatSettingNumeric fsn = fslNew.GetNamedFormat(FormatID.SigProp) as FormatSettingNumeric;
                if (fsn != null)
                {
                    b_set = true;
                    lValue = fsn.ValueLong;
                }

                // Codes 1 to 8 map to the eight test choices; 0 or any other value ticks PropNone,
                // which GetSettingsProp stores back as 0.
                if (lValue == 1) PropZ.IsChecked = true;
                else if (lValue == 2) PropZSeparate.IsChecked = true;
                else if (lValue == 3) PropT.IsChecked = true;
                else if (lValue == 4) PropTWith.IsChecked = true;
                else if (lValue == 5) PropTOverlap.IsChecked = true;
                else if (lValue == 6) PropTOverlapWith.IsChecked = true;
                else if (lValue == 7) PropTDiscrete.IsChecked = true;
                else if (lValue == 8) PropTDiscreteWith.IsChecked = true;
                else PropNone.IsChecked = true;

                if (b_set == true)
                {
                    PropBlock.IsEnabled = true;
                    PropSet.IsChecked = true;
                }
                else
                {
                    PropBlock.IsEnabled = false;
                    PropDefault.IsChecked = true;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing = false;
        }

        private void GetSettingsProp()
        {
            if (PropSet.IsChecked == true)
            {
                // The default only survives when no radio button is ticked, since the chain below
                // covers PropNone and all eight tests.
                long lValue = 0;

                FormatInfoNumeric fin = fiDefault[((int)FormatID.SigProp)] as FormatInfoNumeric;
                if (fin != null) lValue = fin.ValueLong;

                // Same code table as ShowContentProp, so a stored value opens on the same choice.
                if (PropNone.IsChecked == true) lValue = 0;
                else if (PropZ.IsChecked == true) lValue = 1;
                else if (PropZSeparate.IsChecked == true) lValue = 2;
                else if (PropT.IsChecked == true) lValue = 3;
                else if (PropTWith.IsChecked == true) lValue = 4;
                else if (PropTOverlap.IsChecked == true) lValue = 5;
                else if (PropTOverlapWith.IsChecked == true) lValue = 6;
                else if (PropTDiscrete.IsChecked == true) lValue = 7;
                else if (PropTDiscreteWith.IsChecked == true) lValue = 8;

                FormatSetting fs = fslNew.GetNamedFormat(FormatID.SigProp);

                FormatSettingNumeric fsn = fs as FormatSettingNumeric;
                if (fsn != null)
                {
                    fsn.ValueLong = lValue;
                }
                else
                {
                    fs = new FormatSettingNumeric((int)FormatID.SigProp, "SIG", lValue);
                    fslNew.Add(fs);
                }
            }
        }

        // set minimum
        private void SetDefaultMinimum()
        {
            // Hands the removal of the MinProp entry to HandleFormats, then repaints.
            HandleFormats.RemoveFormatValue(FormatID.MinProp, fslNew);

            ShowContentMinimum();
        }

        private void ShowContentMinimum()
        {
            drawing = true;

            try
            {
                bool b_set = false;

                // 30 is the fallback base when fiDefault has no numeric entry.
                long lValue = 30;

                FormatInfoNumeric fin = fiDefault[((int)FormatID.MinProp)] as FormatInfoNumeric;
                if (fin != null) lValue = fin.ValueLong;

                FormatSettingNumeric fsn = fslNew.GetNamedFormat(FormatID.MinProp) as FormatSettingNumeric;
                if (fsn != null)
                {
                    b_set = true;
                    lValue = fsn.ValueLong;
                }

                // Shown as text through the bound object; GetSettingsMinimum reads the typed
                // SigMinPropBase back.
                fsdSignificance.StrSigMinPropBase = lValue.ToString();

                if (b_set == true)
                {
                    MinimumBlock.IsEnabled = true;
                    MinimumSet.IsChecked = true;
                }
                else
                {
                    MinimumBlock.IsEnabled = false;
                    MinimumDefault.IsChecked = true;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing = false;
        }

        private void GetSettingsMinimum()
        {
            // Skipped when Default is ticked, so the default base is never copied into fslNew.
            if (MinimumSet.IsChecked == true)
            {
                // Goes through an int cast before it is stored as long, so the value has to fit
                // the int range.
                long lValue = (int)fsdSignificance.SigMinPropBase;

                FormatSetting fs = fslNew.GetNamedFormat(FormatID.MinProp);

                FormatSettingNumeric fsn = fs as FormatSettingNumeric;
                if (fsn != null)
                {
                    fsn.ValueLong = lValue;
                }
                else
                {
                    fs = new FormatSettingNumeric((int)FormatID.MinProp, "MCT", lValue);
                    fslNew.Add(fs);
                }
            }
        }
        
 
        // set significance mean
        private void SetDefaultMean()
        {
            // Hands the removal of the SigMean entry to HandleFormats, then repaints.
            HandleFormats.RemoveFormatValue(FormatID.SigMean, fslNew);

            ShowContentMean();
        }

        private void ShowContentMean()
        {
            drawing = true;

            try
            {
                bool b_set = false;
                // With no default, 0 ticks MeanNone.
                long lValue = 0;

                FormatInfoNumeric fin = fiDefault[((int)FormatID.SigMean)] as FormatInfoNumeric;
                if (fin != null) lValue = fin.ValueLong;

                FormatSettingNumeric fsn = fslNew.GetNamedFormat(FormatID.SigMean) as FormatSettingNumeric;
                if (fsn != null)
                {
                    b_set = true;
                    lValue = fsn.ValueLong;
                }

                // Codes 0, 2, 3 and 4 have their own choice; 1 and any unknown value tick the
                // plain mean test.
                if (lValue == 0) MeanNone.IsChecked = true;
                else if (lValue == 2) MeanCombined.IsChecked = true;
                else if (lValue == 3) MeanOverlap.IsChecked = true;
                else if (lValue == 4) MeanTDiscrete.IsChecked = true;
                else Mean.IsChecked = true;
                
                if (b_set == true)
                {
                    MeanBlock.IsEnabled = true;
                    MeanSet.IsChecked = true;
                }
                else
                {
                    MeanBlock.IsEnabled = false;
                    MeanDefault.IsChecked = true;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing = false;
        }

        private void GetSettingsMean()
        {
            if (MeanSet.IsChecked == true)
            {
                // Starts from the default so a value survives if no mean choice is ticked.
                long lValue = 0;

                FormatInfoNumeric fin = fiDefault[((int)FormatID.SigMean)] as FormatInfoNumeric;
                if (fin != null) lValue = fin.ValueLong;

                // A plain if rather than else if: the chain that follows gives 0 again when only
                // MeanNone is ticked, because none of its branches match.
                if (MeanNone.IsChecked == true) lValue = 0;
                // The plain mean test is stored as 1, the code ShowContentMean shows as Mean.
                if (Mean.IsChecked == true) lValue = 1;
                else if (MeanCombined.IsChecked == true) lValue = 2;
                else if (MeanOverlap.IsChecked == true) lValue = 3;
                else if (MeanTDiscrete.IsChecked == true) lValue = 4;

                FormatSetting fs = fslNew.GetNamedFormat(FormatID.SigMean);

                FormatSettingNumeric fsn = fs as FormatSettingNumeric;
                if (fsn != null)
                {
                    fsn.ValueLong = lValue;
                }
                else
                {
                    fs = new FormatSettingNumeric((int)FormatID.SigMean, "TTV", lValue);
                    fslNew.Add(fs);
                }
            }
        }

        /// <summary>
        /// Hands the removal of the MinMean entry to HandleFormats, then repaints.
        /// </summary>
        private void SetDefaultMinimumMean()
        {
            HandleFormats.RemoveFormatValue(FormatID.MinMean, fslNew);

            ShowContentMinimumMean();
        }

        private void ShowContentMinimumMean()
        {
            drawing = true;

            try
            {
                bool b_set = false;

                // 2 is the fallback minimum base for means when fiDefault has no numeric entry.
                long lValue = 2;

                FormatInfoNumeric fin = fiDefault[((int)FormatID.MinMean)] as FormatInfoNumeric;
                if (fin != null) lValue = fin.ValueLong;

                FormatSettingNumeric fsn = fslNew.GetNamedFormat(FormatID.MinMean) as FormatSettingNumeric;
                if (fsn != null)
                {
                    b_set = true;
                    lValue = fsn.ValueLong;
                }

                // Shown as text; GetSettingsMinimumMean reads the typed SigMinMeanBase back.
                fsdSignificance.StrSigMinMeanBase = lValue.ToString();

                if (b_set == true)
                {
                    MinimumMeanBlock.IsEnabled = true;
                    MinimumMeanSet.IsChecked = true;
                }
                else
                {
                    MinimumMeanBlock.IsEnabled = false;
                    MinimumMeanDefault.IsChecked = true;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing = false;
        }

        private void GetSettingsMinimumMean()
        {
            if (MinimumMeanSet.IsChecked == true)
            {
                // Same int cast as the proportion minimum, then stored under its code.
                long lValue = (int)fsdSignificance.SigMinMeanBase;

                FormatSetting fs = fslNew.GetNamedFormat(FormatID.MinMean);

                FormatSettingNumeric fsn = fs as FormatSettingNumeric;
                if (fsn != null)
                {
                    fsn.ValueLong = lValue;
                }
                else
                {
                    fs = new FormatSettingNumeric((int)FormatID.MinMean, "MCM", lValue);
                    fslNew.Add(fs);
                }
            }
        }

        /// <summary>
        /// Hands the removal of the FootSig entry to HandleFormats, then repaints.
        /// </summary>
        private void SetDefaultFoot()
        {
            HandleFormats.RemoveFormatValue(FormatID.FootSig, fslNew);

            ShowContentFoot();
        }

        private void ShowContentFoot()
        {
            drawing = true;

            try
            {
                bool b_set = false;

                // True is the fallback when fiDefault has no boolean entry, so the footnote shows
                // as Yes.
                bool blValue = true;

                FormatInfoBoolean fin = fiDefault[((int)FormatID.FootSig)] as FormatInfoBoolean;
                if (fin != null) blValue = fin.ValueBool;

                FormatSettingBoolean fsn = fslNew.GetNamedFormat(FormatID.FootSig) as FormatSettingBoolean;
                if (fsn != null)
                {
                    b_set = true;
                    blValue = fsn.ValueBool;
                }

                // Only an explicit false ticks No; a missing value shows as Yes.
                if (blValue == false) FootNo.IsChecked = true;
                else FootYes.IsChecked = true;

                if (b_set == true)
                {
                    FootBlock.IsEnabled = true;
                    FootSet.IsChecked = true;
                }
                else
                {
                    FootBlock.IsEnabled = false;
                    FootDefault.IsChecked = true;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing = false;
        }

        private void GetSettingsFoot()
        {
            if (FootSet.IsChecked == true)
            {
                bool blValue = true;

                FormatInfoBoolean fin = fiDefault[((int)FormatID.FootSig)] as FormatInfoBoolean;
                if (fin != null) blValue = fin.ValueBool;

                // The Yes check comes second, so if both were ticked the stored value would be
                // true.
                if (FootNo.IsChecked == true) blValue = false;
                if (FootYes.IsChecked == true) blValue = true;

                FormatSetting fs = fslNew.GetNamedFormat(FormatID.FootSig);

                FormatSettingBoolean fsn = fs as FormatSettingBoolean;
                if (fsn != null)
                {
                    fsn.ValueBool = blValue;
                }
                else
                {
                    fs = new FormatSettingBoolean((int)FormatID.FootSig, "FSL", blValue);
                    fslNew.Add(fs);
                }
            }
        }

        // handle processing
        private bool GetContentOK()
        {
            // Writes every section into fslNew first, so the check sees the full set of edits.
            try
            {
                // handle level
                GetSettingsLevel();

                // handle groups
                GetSettingsGroups();

                // handle total
                GetSettingsTotal();

                // handle prop
                GetSettingsProp();

                // handle min
                GetSettingsMinimum();

                // handle mean
                GetSettingsMean();

                // handle mean minimum
                GetSettingsMinimumMean();

                // handle foot
                GetSettingsFoot();

                // check it
                EntryLog el = new EntryLog(AllTexts.INF_Formats_Sig, null);
                // The check gets the target, the text to check and the working list, and writes
                // any problems into the log; FormatStatus is read right after it.
                CheckTablesClass.CheckFormats(el, Pdp, strWhatToCheck, twf, 0, fslNew);

                // Used status accepts the dialog, even if the log holds entries.
                if (fslNew.FormatStatus == DefStatus.Used) return true;

                // A rejected list shows its log as a child of this dialog; an empty log rejects
                // without a message.
                if (el.HasContents == true)
                {
                    Window wpfLog = new WpfLog(Pdp, psMain, el, null);
                    wpfLog.Owner = this;
                    wpfLog.ShowDialog();
                }

                // fslNew keeps the written values, so the user can fix them and press OK again.
                return false;
            }
            catch (Exception Exc)
            {
                // A failure while reading or checking keeps the dialog open and reports the
                // message.
                MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

    }
}
