/*
 * Lets the user set weighting targets for a list of target rows held in `wte.wtc`, each row being
 * one entry, filter state or response. The list view is rebuilt from `wte.wtc` so that row i of
 * the view is always `wte.wtc[i]`; every handler and setter indexes the collection through
 * `SelectedIndices` on that basis. Control events write the chosen usage, type, value, percentage,
 * base, efficiency or priority into every selected row, then call `ShowList` and, where the set of
 * enabled controls can change, `ShowTargetSettings`. The `showing` flag is raised while those two
 * methods change controls in code, so the resulting `CheckedChanged` and `TextChanged` events do
 * not write back into the data. A clone taken at load lets Abandon and Cancel go back to the
 * starting targets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Globalization;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class FormWeightTargets : Form
    {
        #region Readonly variables - set in constructor

        /// <summary>
        /// Supplies the project settings for fonts and number parsing, and the shared help
        /// provider.
        /// </summary>
        readonly Companion mainClass;

        /// <summary>
        /// Project whose entries are searched when a new entry is added to the list.
        /// </summary>
        readonly ProjectDistinct pdMain;

        #endregion

        #region Form variables

        /// <summary>
        /// Working set of targets; its `wtc` collection is edited in place and is the source for
        /// every rebuild of the list view.
        /// </summary>
        FormWeighting.WeightTargetEntries wte;

        /// <summary>
        /// Snapshot taken when the form loads. Abandon and Cancel clone it back into `wte` rather
        /// than assigning it, so the snapshot itself is never edited and can be restored more than
        /// once.
        /// </summary>
        FormWeighting.WeightTargetEntries wteKeep;

        /// <summary>
        /// True while the form fills controls in code; every event handler checks it first so that
        /// programmatic changes are not taken as user edits.
        /// </summary>
        bool showing;

        #endregion

        #region Class constructor

        /// <summary>
        /// Keeps the caller's objects, builds the controls, then applies the project's general
        /// font.
        /// </summary>
        public FormWeightTargets(Companion mainClassIn, ProjectDistinct pdMainIn, FormWeighting.WeightTargetEntries wteIn)
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            wte = wteIn;

            InitializeComponent();

            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

            // Must follow `InitializeComponent`, which assigns its own new provider to this field;
            // afterwards the field refers to the main class's shared provider.
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        #endregion

        #region Whole form control

        /// <summary>
        /// Takes the restore snapshot before any edit is possible, then fills the list and the
        /// settings panel with no rows selected.
        /// </summary>
        private void FormWeightTargets_Load(object sender, EventArgs e)
        {
            wteKeep = wte.Clone();

            // Requires the form to be shown with a `FormWeighting` owner. The row icon is chosen
            // by `(int)wt.tc` in `ShowList`, so the order of this image list has to match the
            // order of `TargetCategory`.
            listViewWeight.SmallImageList = ((FormWeighting)Owner).imageListTargets;

            ShowList(false);

            ShowTargetSettings();
        }

        /// <summary>
        /// Each change of selection refills the settings panel from the selected rows. Rebuilds
        /// done by `ShowList` clear and reselect items while `showing` is set, so they do not
        /// trigger a refill.
        /// </summary>
        private void listViewWeight_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!showing)
            {
                ShowTargetSettings();
            }
        }

        #endregion

        #region Menus controls

        /// <summary>
        /// Appends the rows for one chosen entry, then rebuilds without keeping the selection,
        /// which leaves the settings panel cleared.
        /// </summary>
        private void includeAnotheToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!showing)
            {
                AddEntryToList();

                ShowList(false);

                ShowTargetSettings();
            }
        }

        /// <summary>
        /// Removal is not guarded by `showing` because it changes no input control itself.
        /// </summary>
        private void removeAnEntryFromTheListToolStripMenuItem_Click
            (object sender, System.EventArgs e)
        {
            RemoveFromList();
        }

        /// <summary>
        /// Restores the targets held at load time and redraws with nothing selected.
        /// </summary>
        private void abandonChangesToolStripMenuItem_Click
            (object sender, EventArgs e)
        {
            wte = wteKeep.Clone();

            ShowList(false);

            ShowTargetSettings();
        }

        /// <summary>
        /// Closes with OK and skips the zero-target check done by the OK button.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PasteTargets();
        }

        #endregion

        #region Buttons controls

        /// <summary>
        /// Replaces the working set with a fresh clone of the load-time snapshot before closing
        /// with Cancel.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            wte = wteKeep.Clone();

            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Counts Target rows whose type is Value or Percentage and whose target is NaN or exactly
        /// zero. For example, three such rows holding 40, NaN and 0 give `tz` = 2. The count only
        /// produces a warning; the form closes with OK in every case.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            int tz = 0;

            foreach (FormWeighting.WeightTarget wt in wte.wtc)
            {
                if (wt.tu == TargetUsage.Target)
                {
                    if (wt.tt == TargetType.Value || wt.tt == TargetType.Percentage)
                    {
                        if (Double.IsNaN(wt.TargetValue) || wt.TargetValue == (double)0)
                        {
                            tz = tz + 1;
                        }
                    }
                }
            }

            // `OccurrencesDot` builds the count prefix that goes in front of the error text.
            if (tz > 0)
            {
                MessageBox.Show(TextHandle.OccurrencesDot(tz) + AllTexts.ERR_Target_Zero,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion

        #region Usage buttons controls

        /// <summary>
        /// `CheckedChanged` fires on the button losing its check as well as on the one gaining it,
        /// so only the newly checked button applies a usage. The same pattern holds for every radio
        /// handler below.
        /// </summary>
        private void radioButtonIgnore_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                if (radioButtonIgnore.Checked)
                {
                    SetNewUsage(TargetUsage.Ignore);
                }
            }
        }

        private void radioButtonKeep_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                if (radioButtonKeep.Checked)
                {
                    SetNewUsage(TargetUsage.KeepExisting);
                }
            }
        }

        private void radioButtonAllZero_CheckedChanged(object sender, EventArgs e)
        {
            if (!showing)
            {
                if (radioButtonAllZero.Checked)
                {
                    SetNewUsage(TargetUsage.AllZero);
                }
            }
        }

        private void radioButtonFixed_CheckedChanged(object sender, EventArgs e)
        {
            if (!showing)
            {
                if (radioButtonFixed.Checked)
                {
                    SetNewUsage(TargetUsage.Fixed);
                }
            }
        }

        /// <summary>
        /// Writes every parsed keystroke straight into the selected rows; input that fails to parse
        /// leaves the data unchanged.
        /// </summary>
        private void textBoxFixed_TextChanged(object sender, EventArgs e)
        {
            if (!showing)
            {
                SetNewFixed();
            }
        }

        private void radioButtonTarget_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                if (radioButtonTarget.Checked)
                {
                    SetNewUsage(TargetUsage.Target);
                }
            }
        }

        #endregion

        #region Target setting controls

        /// <summary>
        /// Changing the type refreshes the settings panel as well, because the type decides which
        /// of the value, percentage and base controls are enabled.
        /// </summary>
        private void radioButtonValue_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                if (radioButtonValue.Checked)
                {
                    SetNewType(TargetType.Value);
                }
            }
        }

        private void radioButtonPercent_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                if (radioButtonPercent.Checked)
                {
                    SetNewType(TargetType.Percentage);
                }
            }
        }

        private void radioButtonUnweighted_CheckedChanged(object sender, EventArgs e)
        {
            if (!showing)
            {
                if (radioButtonUnweighted.Checked)
                {
                    SetNewType(TargetType.AsNotWeighted);
                }
            }
        }

        /// <summary>
        /// Value and percentage text boxes both write `TargetValue`; the selected type decides how
        /// the number is read.
        /// </summary>
        private void textBoxValue_TextChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                SetNewValue();
            }
        }

        private void textBoxPercent_TextChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                SetNewPercent();
            }
        }

        /// <summary>
        /// The check boxes are three-state, so their setters ignore the indeterminate state, which
        /// stands for mixed values among the selected rows.
        /// </summary>
        private void checkBoxBase_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                SetNewPercentBase();
            }
        }

        private void checkBoxMaxEfficiency_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                SetNewFix();
            }
        }

        private void textBoxPriority_TextChanged(object sender, System.EventArgs e)
        {
            if (!showing)
            {
                SetNewPriority();
            }
        }

        #endregion

        #region List handling


        /// <summary>
        /// Opens the entry chooser and appends target rows for the chosen entry to the end of
        /// `wte.wtc`. There is no check for an entry already present, so choosing it again appends
        /// another set of rows. Any exception is reported in a message box and the list is left
        /// with whatever rows were added before it.
        /// </summary>
        private void AddEntryToList()
        {
            try
            {
                FormEntryChoose.EntryChooseTypes ectIn = FormEntryChoose.EntryChooseTypes.AnyForWeightTargets;

                FormEntryChoose fEC = new FormEntryChoose(mainClass, pdMain, ectIn, null, null);

                if (fEC.ShowDialog() == DialogResult.OK)
                {
                    // Takes the name from the first selected item in the chooser; a dialog result
                    // of OK is relied on to mean at least one item is selected.
                    string strFindEntryName = fEC.listViewEntryChoose.SelectedItems[0].Text;

                    // The search result is 1-based, with 0 taken as not found, hence the `> 0`
                    // test and the `- 1` when indexing and storing `indexEntry`.
                    int intSelect = pdMain.Pdp.Entries.EntryFindEntryBase1(strFindEntryName, 0);

                    if (intSelect > 0)
                    {
                        Entry en = pdMain.Pdp.Entries[intSelect - 1];

                        // A filter entry yields two rows, the not-base row first and then the base
                        // row, each pointing back to the entry by object and by 0-based index.
                        if (en.EntryType == EntryTypes.Filter)
                        {
                            FormWeighting.WeightTarget wtTemp = new FormWeighting.WeightTarget();

                            wtTemp.tc = TargetCategory.NotBase;
                            wtTemp.strEntryName = en.Name;
                            wtTemp.wr.entry = en;
                            wtTemp.wr.indexEntry = intSelect - 1;
                            wtTemp.wr.Text = AllTexts.CON_Filter_Not + en.Text;
                            wte.wtc.Add(wtTemp);

                            FormWeighting.WeightTarget wt = new FormWeighting.WeightTarget();

                            wt.tc = TargetCategory.Base;
                            wt.strEntryName = en.Name;
                            wt.wr.entry = en;
                            wt.wr.indexEntry = intSelect - 1;
                            wt.wr.Text = en.Text;
                            wte.wtc.Add(wt);
                        }
                        else if (en.IsQuestionOrVariable)
                        {
                            QueVarEntry qvEn = (QueVarEntry)en;

                            bool blBase = false;

                            // An entry with filters applied first gets a failed/passed pair of
                            // rows, and `blBase` then marks every response or quantity row of this
                            // entry as having a base. For example, a select-one question with
                            // filters and three listed responses adds five rows: not-base, base
                            // and three single-response rows, each with `HasBase` set.
                            if (qvEn.HasEntryFiltersApplied)
                            {
                                blBase = true;

                                FormWeighting.WeightTarget wtTemp = new FormWeighting.WeightTarget();

                                wtTemp.tc = TargetCategory.NotBase;
                                wtTemp.strEntryName = en.Name;
                                wtTemp.wr.Text = AllTexts.INF_Filters_Failed;
                                wtTemp.wr.entry = en;
                                wtTemp.wr.indexEntry = intSelect - 1;
                                wte.wtc.Add(wtTemp);

                                FormWeighting.WeightTarget wt = new FormWeighting.WeightTarget();

                                wt.tc = TargetCategory.Base;
                                wt.strEntryName = en.Name;
                                wt.wr.Text = AllTexts.INF_Filters_Passed;
                                wt.wr.entry = en;
                                wt.wr.indexEntry = intSelect - 1;
                                wte.wtc.Add(wt);
                            }

                            if (qvEn.HasResponseFromList && qvEn.HasOnePlusResponses)
                            {
                                foreach (Response r in qvEn.ResponseList)
                                {
                                    FormWeighting.WeightTarget wt = new FormWeighting.WeightTarget();

                                    // A reject-supplemental flag takes precedence over the answer
                                    // type; otherwise select-one answers give single-response rows
                                    // and every other answer type gives multi-response rows.
                                    if (r.RejectSupplemental)
                                    {
                                        wt.tc = TargetCategory.RejectResponse;
                                    }
                                    else if (qvEn.AnswerType == AnswerType.SelectOne)
                                    {
                                        wt.tc = TargetCategory.SingleResponse;
                                    }
                                    else
                                    {
                                        wt.tc = TargetCategory.MultiResponse;
                                    }

                                    wt.ResponseNumber = r.ResponseNumber;
                                    wt.strEntryName = en.Name;
                                    wt.HasBase = blBase;
                                    wt.wr.Text = r.Text;
                                    wt.wr.entry = en;
                                    wt.wr.indexEntry = intSelect - 1;
                                    wte.wtc.Add(wt);
                                }
                            }

                            // Entered numbers and entered text add one quantity row; such a row
                            // cannot use percentage targets or the keep, zero or fixed usages
                            // later on.
                            if (qvEn.AnswerType == AnswerType.EnteredNumber || qvEn.AnswerType == AnswerType.EnteredText)
                            {
                                FormWeighting.WeightTarget wt = new FormWeighting.WeightTarget();

                                wt.tc = TargetCategory.Quantity;
                                wt.strEntryName = en.Name;
                                wt.HasBase = blBase;
                                wt.wr.Text = en.Text;
                                wt.wr.entry = en;
                                wt.wr.indexEntry = intSelect - 1;
                                wte.wtc.Add(wt);
                            }
                        }
                    }
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Removes the selected rows from `wte.wtc`, skipping any row of category `AllTarget`, so
        /// those rows can never be removed here.
        /// </summary>
        private void RemoveFromList()
        {
            if (listViewWeight.SelectedIndices.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None,
                    AllTexts.INF_Banner_User,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return;
            }

            try
            {
                // Goes from the last selected index to the first so that each `RemoveAt` only
                // shifts rows that have already been handled. With rows 2 and 5 selected, row 5
                // goes first and row 2 is still at index 2 afterwards.
                for (int i = listViewWeight.SelectedIndices.Count - 1; i >= 0; i--)
                {
                    int intSelect = listViewWeight.SelectedIndices[i];

                    if (wte.wtc[intSelect].tc != TargetCategory.AllTarget)
                    {
                        wte.wtc.RemoveAt(intSelect);
                    }
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            // The rebuild drops the selection, because the old indices no longer match the rows.
            ShowList(false);
        }

        /// <summary>
        /// Fills the selected rows with targets pasted as a table from the clipboard. The number of
        /// cells has to equal the number of selected rows; cells are handed out row by row, left to
        /// right, in the order of `SelectedIndices`. For example, two rows of three cells need six
        /// selected rows, and the first cell of the second row goes to the fourth selected row.
        /// </summary>
        private void PasteTargets()
        {
            int intList = listViewWeight.SelectedIndices.Count;

            if (intList <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None,
                    AllTexts.INF_Banner_User,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return;
            }

            try
            {
                SpreadFileDetails sf = new SpreadFileDetails(false);

                sf.StrFullFileName = AllTexts.INF_Clipboard_Name;
                sf.CftSpread = CSVFileType.FromClipBoard;
                sf.HeaderLine = 0;
                sf.DataStartRow = 1;

                sf.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sf.StrFullFileName);

                DataObject doSpread = (DataObject)Clipboard.GetDataObject();

                // Unicode text is preferred over plain text; a clipboard holding neither is
                // rejected before any parsing.
                if (doSpread.GetDataPresent(DataFormats.UnicodeText) == true)
                {
                    sf.StrFromString =
                        doSpread.GetData(DataFormats.UnicodeText).ToString();
                }
                else if (doSpread.GetDataPresent(DataFormats.Text) == true)
                {
                    sf.StrFromString =
                        doSpread.GetData(DataFormats.Text).ToString();
                }
                else
                {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Unusable,
                        AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return;
                }

                HandleSpread.LoadStringToDataSet(sf);

                // Problems logged while loading are shown first, and the paste stops unless the
                // user chooses to go on.
                if (sf.ElLogSpread.HasContents == true)
                {
                    FormLog fLog =
                        new FormLog(mainClass, sf.ElLogSpread,
                        AllTexts.QUE_Ask_Proceed);

                    if (fLog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                }

                // Cell count is columns times rows, so a 0-row or 0-column table is rejected as
                // unusable before the count check.
                int intNumber = sf.DtInUse.Columns.Count * sf.DtInUse.Rows.Count;

                if (intNumber <= 0)
                {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Unusable,
                        AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return;
                }

                if (intNumber != intList)
                {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Number,
                        AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    return;
                }

                int intCount = 0;

                foreach (DataRow dr in sf.DtInUse.Rows)
                {
                    foreach (DataColumn dc in sf.DtInUse.Columns)
                    {
                        int intSelect = listViewWeight.SelectedIndices[intCount++];

                        FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                        String str = GetCell.GetStringFromDR(dr[dc]);

                        // A blank cell sets the row to Ignore without clearing its type or value.
                        if (str == null || str.Trim() == "")
                        {
                            wt.tu = TargetUsage.Ignore;
                        }
                        else if (str.Trim().EndsWith("%"))
                        {
                            str = str.TrimEnd(' ', '%');

                            Double dblTemp;

                            if (Double.TryParse(str, NumberStyles.Float,
                                    NumberFormatInfo.CurrentInfo, out dblTemp))
                            {
                                wt.tu = TargetUsage.Target;
                                wt.tt = TargetType.Percentage;
                                wt.TargetValue = dblTemp;
                            }
                            else
                            {
                                wt.tu = TargetUsage.Ignore;
                            }
                        }
                        else
                        {
                            // Any other cell that parses as a number in the current culture
                            // becomes a Value target; text that does not parse sets the row to
                            // Ignore.
                            Double dblTemp;

                            if (Double.TryParse(str, NumberStyles.Float,
                                    NumberFormatInfo.CurrentInfo, out dblTemp))
                            {
                                wt.tu = TargetUsage.Target;
                                wt.tt = TargetType.Value;
                                wt.TargetValue = dblTemp;
                            }
                            else
                            {
                                wt.tu = TargetUsage.Ignore;
                            }
                        }
                    }
                }

                sf.CloseAll();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            // Runs after an exception too, so the list always shows whatever was written before
            // the failure, with the selection kept.
            ShowList(true);

            ShowTargetSettings();
        }

        #endregion

        #region Setting changes

        /// <summary>
        /// Applies a usage to each selected row whose usage differs, leaving rows that already have
        /// it as they are. For Target, rows with no type yet get a type copied from existing
        /// targets, looking first at the selected rows and then at the whole list, with Value as
        /// the default.
        /// </summary>
        private void SetNewUsage(TargetUsage tuSet)
        {
            try
            {
                TargetType tt = TargetType.Ignore;

                if (tuSet == TargetUsage.Target)
                {
                    // Among the selected Target rows that have a type, the last one in selection
                    // order supplies the type.
                    foreach (int intSelect in listViewWeight.SelectedIndices)
                    {
                        FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                        if ((wt.tu == TargetUsage.Target)
                            && (wt.tt != TargetType.Ignore))
                        {
                            tt = wt.tt;
                        }
                    }

                    if (tt == TargetType.Ignore)
                    {
                        // Walks the list by item count and indexes `wte.wtc` with it, which holds
                        // because `ShowList` keeps the two the same length and order.
                        for (int i = 0; i < listViewWeight.Items.Count; i++)
                        {
                            FormWeighting.WeightTarget wt = wte.wtc[i];

                            if ((wt.tu == TargetUsage.Target)
                                && (wt.tt != TargetType.Ignore))
                            {
                                tt = wt.tt;
                            }
                        }
                    }

                    // Example: with no Target rows anywhere, choosing Target gives every selected
                    // row the Value type.
                    if (tt == TargetType.Ignore)
                    {
                        tt = TargetType.Value;
                    }
                }

                foreach (int intSelect in listViewWeight.SelectedIndices)
                {
                    FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                    if (wt.tu != tuSet)
                    {
                        wt.tu = tuSet;

                        if (tuSet == TargetUsage.Target)
                        {
                            // The first two rows of the collection always get the Value type when
                            // switched to Target, whatever type was chosen above.
                            if (intSelect < 2)
                            {
                                wt.tt = TargetType.Value;
                            }
                            else if (wt.tt == TargetType.Ignore)
                            {
                                wt.tt = tt;
                            }
                        }
                        else
                        {
                            // Any usage other than Target resets the type to Ignore, so switching
                            // back to Target later picks a type again.
                            wt.tt = TargetType.Ignore;
                        }
                    }
                }

                // Both refreshes are needed because the usage decides which of the detail controls
                // are enabled.
                ShowList(true);

                ShowTargetSettings();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Accepts any number from 0 up to `Double.MaxValue` and writes it as the fixed value of
        /// every selected row. Only the list is redrawn; redrawing the settings panel would clear
        /// the text box while it is being typed in.
        /// </summary>
        private void SetNewFixed()
        {
            try
            {
                Double dblTempSet;

                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxFixed,
                    false,
                   0,
                   Double.MaxValue,
                    out dblTempSet, false))
                {
                    foreach (int intSelect in listViewWeight.SelectedIndices)
                    {
                        wte.wtc[intSelect].FixedValue = dblTempSet;
                    }

                    ShowList(true);
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Sets the same type on every selected row, whatever their usage.
        /// </summary>
        private void SetNewType(TargetType ttSet)
        {
            try
            {
                foreach (int intSelect in listViewWeight.SelectedIndices)
                {
                    wte.wtc[intSelect].tt = ttSet;
                }

                ShowList(true);

                ShowTargetSettings();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Parses the value box with a lower limit of 0 and no practical upper limit, and copies
        /// the result into `TargetValue` of each selected row.
        /// </summary>
        private void SetNewValue()
        {
            try
            {
                Double dblTempSet;

                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxValue,
                    false,
                   0, 
                   Double.MaxValue,
                    out dblTempSet, false))
                {
                    foreach (int intSelect in listViewWeight.SelectedIndices)
                    {
                        wte.wtc[intSelect].TargetValue = dblTempSet;
                    }

                    ShowList(true);
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Same as the value setter, but the accepted range is 0 to 100, as the number is a
        /// percentage.
        /// </summary>
        private void SetNewPercent()
        {
            try
            {
                Double dblTempSet;

                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxPercent,
                    false,
                   0, 
                   100,
                    out dblTempSet, false))
                {
                    foreach (int intSelect in listViewWeight.SelectedIndices)
                    {
                        wte.wtc[intSelect].TargetValue = dblTempSet;
                    }

                    ShowList(true);
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// `Checked` reads true in the indeterminate state as well, so that state is filtered out
        /// first; otherwise a mixed display would overwrite every row with true.
        /// </summary>
        private void SetNewPercentBase()
        {
            try
            {
                if (checkBoxBase.CheckState != CheckState.Indeterminate)
                {
                    foreach (int intSelect in listViewWeight.SelectedIndices)
                    {
                        wte.wtc[intSelect].PercentageBase = checkBoxBase.Checked;
                    }

                    ShowList(true);
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Writes the maximum-efficiency flag under the same rule as the base flag: the
        /// indeterminate state writes nothing.
        /// </summary>
        private void SetNewFix()
        {
            try
            {
                if (checkBoxMaxEfficiency.CheckState != CheckState.Indeterminate)
                {
                    foreach (int intSelect in listViewWeight.SelectedIndices)
                    {
                        wte.wtc[intSelect].MaxEfficiency = checkBoxMaxEfficiency.Checked;
                    }

                    ShowList(true);
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Parses the priority with a lower limit of 0 and writes it into each selected row; no
        /// other field changes.
        /// </summary>
        private void SetNewPriority()
        {
            try
            {
                Double dblTempSet;

                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxPriority,
                    false,
                   0, Double.MaxValue,
                    out dblTempSet, false))
                {
                    foreach (int intSelect in listViewWeight.SelectedIndices)
                    {
                        wte.wtc[intSelect].Priority = dblTempSet;
                    }

                    ShowList(true);
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        #endregion

        #region Showing data

        /// <summary>
        /// Rebuilds every list item from `wte.wtc`, keeping item index equal to collection index.
        /// When `keepSelected` is true, the selected indices are recorded first and set again on
        /// the new items, which relies on rows not having been added or removed in between. Control
        /// events are suppressed for the whole rebuild.
        /// </summary>
        private void ShowList(bool keepSelected)
        {
            showing = true;

            Cursor csMain = Cursor;
            Cursor = Cursors.WaitCursor;

            listViewWeight.BeginUpdate();

            try
            {
                List<int> liSelect = null;

                if (keepSelected == true && listViewWeight.SelectedIndices.Count > 0)
                {
                    liSelect = new List<int>(listViewWeight.SelectedIndices.Count);

                    foreach (int i in listViewWeight.SelectedIndices)
                    {
                        liSelect.Add(i);
                    }
                }

                listViewWeight.Items.Clear();

                foreach (FormWeighting.WeightTarget wt in wte.wtc)
                {
                    ListViewItem lvi = null;

                    // The image index is the numeric value of the target category.
                    lvi = new ListViewItem(wt.strEntryName, (int)wt.tc);

                    // Second column: the response number for response rows, a fixed label for
                    // not-base, base and quantity rows, otherwise blank.
                    if (wt.tc == TargetCategory.SingleResponse
                        || wt.tc == TargetCategory.MultiResponse
                        || wt.tc == TargetCategory.RejectResponse)
                    {
                        lvi.SubItems.Add(wt.ResponseNumber.ToString());
                    }
                    else if (wt.tc == TargetCategory.NotBase)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Target_NotBase);
                    }
                    else if (wt.tc == TargetCategory.Base)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Target_Base);
                    }
                    else if (wt.tc == TargetCategory.Quantity)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Target_Quantity);
                    }
                    else
                    {
                        lvi.SubItems.Add("");
                    }

                    if (wt.tu == TargetUsage.Ignore)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Weight_Ignore);
                    }
                    else if (wt.tu == TargetUsage.KeepExisting)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Weight_Keep);
                    }
                    else if (wt.tu == TargetUsage.AllZero)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Weight_Zero);
                    }
                    else if (wt.tu == TargetUsage.Fixed)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Weight_Fixed);
                    }
                    else if (wt.tu == TargetUsage.Target)
                    {
                        // Third column for targets: the type label, with "max" added for maximum
                        // efficiency or else the priority when it is not 1. A Value target with
                        // priority 2 shows the value label followed by "(2)".
                        String strTemp;

                        if (wt.tt == TargetType.Value)
                        {
                            strTemp = AllTexts.INF_Weight_Value;
                        }
                        else if (wt.tt == TargetType.Percentage)
                        {
                            if (wt.PercentageBase == true)
                            {
                                strTemp = AllTexts.INF_Weight_Base;
                            }
                            else
                            {
                                strTemp = AllTexts.INF_Weight_Total;
                            }
                        }
                        else if (wt.tt == TargetType.AsNotWeighted)
                        {
                            strTemp = AllTexts.INF_Weight_Unweighted;
                        }
                        else
                        {
                            strTemp = "";
                        }

                        if (wt.MaxEfficiency == true)
                        {
                            strTemp = strTemp + " (" + AllTexts.INF_Target_Max + ")";
                        }
                        else if (wt.Priority != (double)1)
                        {
                            strTemp = strTemp + " (" + wt.Priority.ToString() + ")";
                        }

                        lvi.SubItems.Add(strTemp);
                    }
                    else
                    {
                        lvi.SubItems.Add("");
                    }

                    // Fourth column: the target number, with "%" appended for percentages, or the
                    // fixed value for Fixed rows; other usages leave it blank.
                    if (wt.tu == TargetUsage.Target)
                    {
                        if (wt.tt == TargetType.Percentage)
                        {
                            lvi.SubItems.Add(wt.TargetValue.ToString() + "%");
                        }
                        else if (wt.tt == TargetType.Value)
                        {
                            lvi.SubItems.Add(wt.TargetValue.ToString());
                        }
                        else if (wt.tt == TargetType.AsNotWeighted)
                        {
                            lvi.SubItems.Add(AllTexts.INF_Weight_ShowUnweighted);
                        }
                        else
                        {
                            lvi.SubItems.Add("");
                        }
                    }
                    else if (wt.tu == TargetUsage.Fixed)
                    {
                        lvi.SubItems.Add(wt.FixedValue.ToString());
                    }
                    else
                    {
                        lvi.SubItems.Add("");
                    }

                    lvi.SubItems.Add(wt.wr.Text);

                    // Before `Add`, `Items.Count` equals the index the new item will have, so this
                    // matches the recorded selection by position.
                    if (liSelect != null && liSelect.Contains(listViewWeight.Items.Count))
                    {
                        lvi.Selected = true;
                    }

                    listViewWeight.Items.Add(lvi);
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            // Sits outside the try so that updating ends and the cursor and flag are restored even
            // after an exception has been reported.
            listViewWeight.EndUpdate();

            Cursor = csMain;

            showing = false;
        }

        /// <summary>
        /// Clears the settings panel, then fills the usage controls and, only when every selected
        /// row is a Target, the detail controls. The previous `showing` value is saved and restored
        /// rather than reset to false, so a call made while it is already set does not clear it.
        /// </summary>
        private void ShowTargetSettings()
        {
            bool blShowing = showing;
            showing = true;

            Cursor csMain = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                ClearTargetSettings();

                if (listViewWeight.SelectedIndices.Count > 0)
                {
                    if (UsageSettings() == true)
                    {
                        TargetSettings();
                    }
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            Cursor = csMain;

            showing = blShowing;
        }

        /// <summary>
        /// Disables and blanks every usage and detail control and hides the totals. This is the
        /// state left in place when nothing is selected or when the selected rows have mixed
        /// usages.
        /// </summary>
        private void ClearTargetSettings()
        {
            radioButtonIgnore.Enabled = false;
            radioButtonTarget.Enabled = false;
            radioButtonKeep.Enabled = false;
            radioButtonAllZero.Enabled = false;
            radioButtonFixed.Enabled = false;

            radioButtonIgnore.Checked = false;
            radioButtonTarget.Checked = false;
            radioButtonKeep.Checked = false;
            radioButtonAllZero.Checked = false;
            radioButtonFixed.Checked = false;

            textBoxFixed.Enabled = false;
            textBoxFixed.Text = "";

            radioButtonValue.Enabled = false;
            radioButtonPercent.Enabled = false;
            radioButtonUnweighted.Enabled = false;
            radioButtonValue.Checked = false;
            radioButtonPercent.Checked = false;
            radioButtonUnweighted.Checked = false;

            checkBoxBase.Enabled = false;
            checkBoxMaxEfficiency.Enabled = false;
            checkBoxBase.Checked = false;
            checkBoxMaxEfficiency.Checked = false;

            textBoxValue.Enabled = false;
            textBoxValue.Text = "";

            textBoxPercent.Enabled = false;
            textBoxPercent.Text = "";

            labelPriority.Enabled = false;
            textBoxPriority.Enabled = false;
            textBoxPriority.Text = "";

            labelTotalSelected.Visible = false;
            labelTotalValue.Visible = false;
            labelTotalPercentage.Visible = false;
        }

        /// <summary>
        /// Enables the usage buttons for the selection and checks one only when all selected rows
        /// share the same usage. It returns true only when that shared usage is Target, which is
        /// what lets the caller fill the detail controls.
        /// </summary>
        private bool UsageSettings()
        {
            bool blAllEntries = false;

            foreach (int intSelect in listViewWeight.SelectedIndices)
            {
                FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                // A single all-targets or quantity row among the selection disables keep, zero and
                // fixed for the whole selection.
                if (wt.tc == TargetCategory.AllTarget || wt.tc == TargetCategory.Quantity)
                {
                    blAllEntries = true;
                    break;
                }
            }

            radioButtonIgnore.Enabled = true;

            radioButtonKeep.Enabled = !blAllEntries;
            radioButtonAllZero.Enabled = !blAllEntries;
            radioButtonFixed.Enabled = !blAllEntries;

            radioButtonTarget.Enabled = true;

            bool blIgnore = false;
            bool blKeep = false;
            bool blZero = false;
            bool blFixed = false;
            bool blTarget = false;

            foreach (int intSelect in listViewWeight.SelectedIndices)
            {
                FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                if (wt.tu == TargetUsage.Ignore)
                {
                    blIgnore = true;
                }
                else if (wt.tu == TargetUsage.KeepExisting)
                {
                    blKeep = true;
                }
                else if (wt.tu == TargetUsage.AllZero)
                {
                    blZero = true;
                }
                else if (wt.tu == TargetUsage.Fixed)
                {
                    blFixed = true;
                }
                else if (wt.tu == TargetUsage.Target)
                {
                    blTarget = true;
                }
            }

            int intCount = 0;

            if (blIgnore == true)
            {
                intCount += 1;
            }

            if (blTarget == true)
            {
                intCount += 1;
            }

            if (blKeep == true)
            {
                intCount += 1;
            }

            if (blZero == true)
            {
                intCount += 1;
            }

            if (blFixed == true)
            {
                intCount += 1;
            }

            // A mix of usages, for example one Ignore row and one Target row, gives a count of 2
            // and leaves every usage button unchecked.
            if (intCount != 1)
            {
                return false;
            }

            radioButtonIgnore.Checked = blIgnore;
            radioButtonKeep.Checked = blKeep;
            radioButtonAllZero.Checked = blZero;
            radioButtonFixed.Checked = blFixed;

            // The fixed value shows when all selected rows agree, and the "varies" text otherwise.
            // Leading NaN values are skipped until the first number is found; after that any
            // difference, NaN included, counts as varying. Fixed values 1.5, 1.5 and 2 show
            // "varies". If no row has a number the box stays empty.
            if (blFixed == true)
            {
                textBoxFixed.Enabled = true;

                bool blFound = false;
                bool blStart = true;

                double dblVal = (double)0;

                foreach (int intSelect in listViewWeight.SelectedIndices)
                {
                    FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                    if (blFound == false)
                    {
                        if (!Double.IsNaN(wt.FixedValue))
                        {
                            dblVal = wt.FixedValue;
                            blFound = true;
                        }
                    }
                    else
                    {
                        if (wt.FixedValue != dblVal)
                        {
                            blStart = false;
                            break;
                        }
                    }
                }

                if ((blFound == true) && (blStart == true))
                {
                    textBoxFixed.Text = dblVal.ToString(
                        EntryConstants.StrDoubleFormat,
                        NumberFormatInfo.CurrentInfo);
                }
                else if (blFound == true)
                {
                    textBoxFixed.Text = AllTexts.INF_List_Varies;
                }
            }

            radioButtonTarget.Checked = blTarget;

            return blTarget;
        }

        /// <summary>
        /// Fills the detail controls for a selection in which every row is a Target. It shows the
        /// totals, enables controls by category, and checks a type and shows values only where all
        /// selected rows agree.
        /// </summary>
        private void TargetSettings()
        {
            double dblValue = (double)0;
            double dblPercentage = (double)0;

            // Value and percentage targets are totalled separately with NaN skipped. Rows of 100
            // and 250 as Value give a value total of 350, and a total is shown only when it is
            // above zero.
            foreach (int intSelect in listViewWeight.SelectedIndices)
            {
                FormWeighting.WeightTarget wt = wte.wtc[intSelect]; ;

                if (wt.tt == TargetType.Value)
                {
                    if (!Double.IsNaN(wt.TargetValue))
                    {
                        dblValue = dblValue + wt.TargetValue;
                    }
                }

                if (wt.tt == TargetType.Percentage)
                {
                    if (!Double.IsNaN(wt.TargetValue))
                    {
                        dblPercentage = dblPercentage + wt.TargetValue;
                    }
                }
            }

            if (listViewWeight.SelectedIndices.Count > 0)
            {
                labelTotalSelected.Text = listViewWeight.SelectedIndices.Count.ToString();

                labelTotalSelected.Visible = true;
            }

            if (dblValue > 0)
            {
                labelTotalValue.Text = dblValue.ToString();

                labelTotalValue.Visible = true;
            }

            if (dblPercentage > 0)
            {
                labelTotalPercentage.Text = dblPercentage.ToString() + "%";

                labelTotalPercentage.Visible = true;
            }

            bool blEnable = true;
            bool blBase = true;
            bool blMax = true;

            foreach (int intSelect in listViewWeight.SelectedIndices)
            {
                FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                // An all-targets or quantity row in the selection disables both the percentage
                // type and the maximum-efficiency box.
                if (wt.tc == TargetCategory.AllTarget || wt.tc == TargetCategory.Quantity)
                {
                    blEnable = false;
                    blBase = false;
                    break;
                }
            }

            radioButtonPercent.Enabled = blEnable;
            checkBoxMaxEfficiency.Enabled = blBase;
            radioButtonValue.Enabled = true;
            radioButtonUnweighted.Enabled = true;

            bool blValue = false;
            bool blPercent = false;
            bool blUnweighted = false;
            bool blAnyBase = false;
            bool blAnyMax = false;
            bool blOneMax = true;
            bool blPriority = false;
            bool blAnyPriority = false;
            bool blOnePriority = true;
            double dblPriority = 0;

            foreach (int intSelect in listViewWeight.SelectedIndices)
            {
                FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                if (wt.tt == TargetType.Value)
                {
                    blValue = true;
                }

                if (wt.tt == TargetType.Percentage)
                {
                    blPercent = true;
                }

                if (wt.tt == TargetType.AsNotWeighted)
                {
                    blUnweighted = true;
                }

                if (wt.HasBase == true)
                {
                    blAnyBase = true;
                }

                // The first row sets the reference `MaxEfficiency` in `blAnyMax`; any later row
                // that differs marks the box as mixed and leaves the loop.
                if (!blOneMax)
                {
                    if (wt.MaxEfficiency != blAnyMax)
                    {
                        blMax = false;
                        break;
                    }
                }
                else
                {
                    blAnyMax = wt.MaxEfficiency;
                    blOneMax = false;
                }

                // Rows with maximum efficiency set mark `blPriority`, which disables the priority
                // controls. The remaining rows are checked for one shared non-NaN priority in the
                // same way as the values.
                if (wt.MaxEfficiency == true)
                {
                    blPriority = true;
                }
                else
                {
                    if (blAnyPriority == true)
                    {
                        if (wt.Priority != dblPriority)
                        {
                            blOnePriority = false;
                            break;
                        }
                    }
                    else if (!Double.IsNaN(wt.Priority))
                    {
                        dblPriority = wt.Priority;
                        blAnyPriority = true;
                    }
                }
            }

            labelPriority.Enabled = (blPriority == false);
            textBoxPriority.Enabled = (blPriority == false);

            int intCount = 0;

            if (blValue == true)
            {
                intCount += 1;
            }

            if (blPercent == true)
            {
                intCount += 1;
            }

            if (blUnweighted == true)
            {
                intCount += 1;
            }

            // Unless every selected row has the same one of the three types, the type buttons and
            // value boxes stay cleared; the efficiency and priority controls are still filled
            // below.
            if (intCount != 1)
            {
                return;
            }

            radioButtonValue.Checked = blValue;
            radioButtonPercent.Checked = blPercent;
            radioButtonUnweighted.Checked = blUnweighted;

            // Value text follows the same agreement rule as the fixed value: it is shown when all
            // rows agree and replaced by the "varies" text otherwise.
            if (blValue == true)
            {
                textBoxValue.Enabled = true;

                bool blFound = false;
                bool blStart = true;

                double dblVal = (double)0;

                foreach (int intSelect in listViewWeight.SelectedIndices)
                {
                    FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                    if (blFound == false)
                    {
                        if (!Double.IsNaN(wt.TargetValue))
                        {
                            dblVal = wt.TargetValue;
                            blFound = true;
                        }
                    }
                    else
                    {
                        if (wt.TargetValue != dblVal)
                        {
                            blStart = false;
                            break;
                        }
                    }
                }

                if ((blFound == true) && (blStart == true))
                {
                    textBoxValue.Text = dblVal.ToString(
                        EntryConstants.StrDoubleFormat,
                        NumberFormatInfo.CurrentInfo);
                }
                else if (blFound == true)
                {
                    textBoxValue.Text = AllTexts.INF_List_Varies;
                }
            }

            if (blPercent == true)
            {
                textBoxPercent.Enabled = true;

                // The base check box is enabled only if at least one selected row has a base, and
                // agreement on `PercentageBase` is checked only among such rows.
                checkBoxBase.Enabled = blAnyBase;

                bool blFound = false;
                bool blStart = true;

                double dblVal = (double)0;
                bool blAnyFound = false;
                bool blAnyStart = false;
                bool blBaseStart = true;

                foreach (int intSelect in listViewWeight.SelectedIndices)
                {
                    FormWeighting.WeightTarget wt = wte.wtc[intSelect];

                    if (blFound == false)
                    {
                        if (!Double.IsNaN(wt.TargetValue))
                        {
                            dblVal = wt.TargetValue;
                            blFound = true;
                        }
                    }
                    else
                    {
                        if (wt.TargetValue != dblVal)
                        {
                            blStart = false;
                            break;
                        }
                    }

                    if (wt.HasBase == true)
                    {
                        if (blAnyFound == false)
                        {
                            blAnyStart = wt.PercentageBase;
                            blAnyFound = true;
                        }
                        else
                        {
                            if (wt.PercentageBase != blAnyStart)
                            {
                                blBaseStart = false;
                                break;
                            }
                        }
                    }
                }

                if ((blFound == true) && (blStart == true))
                {
                    textBoxPercent.Text = dblVal.ToString(
                        EntryConstants.StrDoubleFormat,
                        NumberFormatInfo.CurrentInfo);
                }
                else if (blFound == true)
                {
                    textBoxPercent.Text = AllTexts.INF_List_Varies;
                }

                // Rows that disagree on the base flag put the box in the indeterminate state,
                // which its setter ignores until the user picks a definite state.
                if ((blAnyFound == true) && (blBaseStart == true))
                {
                    checkBoxBase.Checked = blAnyStart;
                }
                else if (blFound == true)
                {
                    checkBoxBase.CheckState = CheckState.Indeterminate;
                }
            }

            // Disagreement on maximum efficiency likewise shows the indeterminate state.
            if (blMax == true)
            {
                checkBoxMaxEfficiency.Checked = blAnyMax;
            }
            else
            {
                checkBoxMaxEfficiency.CheckState = CheckState.Indeterminate;
            }

            if (blPriority == false)
            {
                if ((blAnyPriority == true) && (blOnePriority == true))
                {
                    textBoxPriority.Text = dblPriority.ToString(
                        EntryConstants.StrDoubleFormat,
                        NumberFormatInfo.CurrentInfo);
                }
                else if (blAnyPriority == true)
                {
                    textBoxPriority.Text = AllTexts.INF_List_Varies;
                }
            }
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Releases the designer's component container, if one was created, then the form's own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

    }
}
