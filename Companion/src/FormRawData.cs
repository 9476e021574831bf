using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Window showing a raw data file one line a record, with find and replace inside a column range
    /// (through FormToolFindRaw) and saving back to the file.
    /// </summary>
    public class FormRawData : Form
    {
        private readonly Companion mainClass;
        private readonly ProjectDistinct pdMain;
        private readonly string strFileName;
        private string[] lines = new string[0];
        private bool hasChanged;
        private bool csi;       // the lines shown are CSI records in CBA form, saved as CSI
        private RawDataTypes coded;     // CBA or CBE when the lines shown are records in that coded form
        private TextBox textBoxRaw;
        private MenuStrip menuStripRaw;
        private ToolStripMenuItem fileToolStripMenuItem, fileSaveToolStripMenuItem, fileExitToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem, editFindToolStripMenuItem, editReplaceToolStripMenuItem;
        private ToolStripMenuItem rawToolStripMenuItem, rawTypeToolStripMenuItem, rawTidyToolStripMenuItem, rawHolecountToolStripMenuItem;
        private BackgroundWorker backgroundWorkerRaw;

        /// <summary>
        /// True when the lines shown are records collated from several cards; these are not replaced.
        /// </summary>
        public bool collated;

        /// <summary>
        /// Shows the raw data file strFileNameIn, or the project's data file when it is null.
        /// </summary>
        public FormRawData(Companion mainClassIn, ProjectDistinct pdMainIn, string strFileNameIn)
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            strFileName = strFileNameIn ?? pdMain.Pdp.DataFullPath;
            coded = RawDataConvert.RawDataTypeFromExtension(Path.GetExtension(strFileName));
            InitializeComponent();
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            textBoxRaw.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            Text += " " + strFileName;
            backgroundWorkerRaw.DoWork += (s, e) => e.Result = coded == RawDataTypes.CSI ? new string[0] : File.ReadAllLines(strFileName);
            backgroundWorkerRaw.RunWorkerCompleted += BackgroundWorkerRaw_RunWorkerCompleted;
            Load += (s, e) => backgroundWorkerRaw.RunWorkerAsync();
            Closing += FormRawData_Closing;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormRawData));
            textBoxRaw = new TextBox { Name = "textBoxRaw", Multiline = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, HideSelection = false };
            fileSaveToolStripMenuItem = new ToolStripMenuItem(null, null, (s, e) => RawSave()) { Name = "fileSaveToolStripMenuItem" };
            fileExitToolStripMenuItem = new ToolStripMenuItem(null, null, (s, e) => Close()) { Name = "fileExitToolStripMenuItem" };
            editFindToolStripMenuItem = new ToolStripMenuItem(null, null, (s, e) => ShowFind(false)) { Name = "editFindToolStripMenuItem" };
            editReplaceToolStripMenuItem = new ToolStripMenuItem(null, null, (s, e) => ShowFind(true)) { Name = "editReplaceToolStripMenuItem" };
            fileToolStripMenuItem = new ToolStripMenuItem(null, null, fileSaveToolStripMenuItem, fileExitToolStripMenuItem) { Name = "fileToolStripMenuItem" };
            editToolStripMenuItem = new ToolStripMenuItem(null, null, editFindToolStripMenuItem, editReplaceToolStripMenuItem) { Name = "editToolStripMenuItem" };
            rawTypeToolStripMenuItem = new ToolStripMenuItem(null, null, (s, e) => ShowRawDialog(false)) { Name = "rawTypeToolStripMenuItem" };
            rawTidyToolStripMenuItem = new ToolStripMenuItem(null, null, (s, e) => ShowRawDialog(true)) { Name = "rawTidyToolStripMenuItem" };
            rawHolecountToolStripMenuItem = new ToolStripMenuItem(null, null, (s, e) => ShowHolecount()) { Name = "rawHolecountToolStripMenuItem" };
            rawToolStripMenuItem = new ToolStripMenuItem(null, null, rawTypeToolStripMenuItem, rawTidyToolStripMenuItem, rawHolecountToolStripMenuItem) { Name = "rawToolStripMenuItem" };
            menuStripRaw = new MenuStrip { Name = "menuStripRaw" };
            menuStripRaw.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, editToolStripMenuItem, rawToolStripMenuItem });
            backgroundWorkerRaw = new BackgroundWorker();
            foreach (ToolStripMenuItem tsmi in new[] { fileToolStripMenuItem, fileSaveToolStripMenuItem, fileExitToolStripMenuItem, editToolStripMenuItem, editFindToolStripMenuItem, editReplaceToolStripMenuItem,
                rawToolStripMenuItem, rawTypeToolStripMenuItem, rawTidyToolStripMenuItem, rawHolecountToolStripMenuItem })
                resources.ApplyResources(tsmi, tsmi.Name);
            Controls.Add(textBoxRaw);
            Controls.Add(menuStripRaw);
            MainMenuStrip = menuStripRaw;
            resources.ApplyResources(this, "$this");
        }

        private void BackgroundWorkerRaw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null) { MessageBox.Show(e.Error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); Close(); return; }
            lines = (string[])e.Result;
            textBoxRaw.Lines = lines;
            // A CSI file is binary: it is shown as Raw › Type shows it once read, its records in CBA form.
            if (coded == RawDataTypes.CSI) { ShowRawDialog(false, false); }
            textBoxRaw.TextChanged += (s, ea) => hasChanged = true;
        }

        private void FormRawData_Closing(object sender, CancelEventArgs e)
        {
            if (backgroundWorkerRaw.IsBusy) { e.Cancel = true; return; }
            if (hasChanged && MessageBox.Show(AllTexts.QUE_File_NotSaved, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes) { e.Cancel = true; }
        }

        private void ShowFind(bool replace)
        {
            FormToolFindRaw formFind = new FormToolFindRaw(mainClass, this, replace);
            AddOwnedForm(formFind);
            formFind.Show();
        }

        /// <summary>
        /// Opens the raw type (or, with tidy, the raw tidy) dialog on the raw details of the file
        /// shown, scanned and collated as the data read does it; on OK the file is read again with
        /// the type settings chosen (or its records tidied as chosen) and the records then held are
        /// shown as the file holds them (a CBA or CBE record in its coded form, a CSI record in CBA
        /// form), to be saved with File › Save. The file is closed again after. With ask false no
        /// dialog is shown and the records scanned are shown (a CSI file opened).
        /// </summary>
        private void ShowRawDialog(bool tidy, bool ask = true)
        {
            if (IsRawBusy()) { return; }
            try
            {
                using (RawDataDetails rdd = new RawDataDetails(pdMain.Pdp))
                {
                    RawFileDetails rfd = new RawFileDetails(strFileName);
                    if (!RawDataTools.OpenRawData(pdMain, rfd, false)) { return; }
                    rdd.DataLogCurrent = new DataLog(AllTexts.INF_Log_Scan, strFileName, 10000L);
                    if (!rdd.RawDataOpenReadPrepare(true, rfd, true, true, null)) { return; }
                    rdd.RawDataBackground();
                    if (ask)
                    using (Form f = tidy ? (Form)new FormRawTidy(mainClass, pdMain, rdd) : new FormRawType(mainClass, pdMain, rdd))
                    {
                        if (f.ShowDialog(this) != DialogResult.OK) { return; }
                        if (!(tidy ? RawTidy((FormRawTidy)f, rdd) : RawType((FormRawType)f, rdd))) { return; }
                    }
                    List<string> records = new List<string>();
                    foreach (RawSerialDetail rsd in rdd.RawSerialDetailCollection)
                        foreach (RawLinePosition rlp in rsd.RawLinePositionCollection)
                            if (rdd.RawDataGetLine(DataNeeded.Both, rlp, out string record, out Int16[] binary))
                                records.Add(rdd.RawDataType == RawDataTypes.CBA || rdd.RawDataType == RawDataTypes.CSI ? System.Text.Encoding.ASCII.GetString(RawDataConvert.BinarytoCBA(binary))
                                    : rdd.RawDataType == RawDataTypes.CBE ? System.Text.Encoding.ASCII.GetString(RawDataConvert.BinarytoCBE(binary)) : record);
                    csi = rdd.RawDataType == RawDataTypes.CSI;
                    coded = csi ? RawDataTypes.CBA : rdd.RawDataType;
                    collated = true;
                    textBoxRaw.Lines = records.ToArray();
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Reads the file again with the type settings chosen in formType.
        /// </summary>
        private static bool RawType(FormRawType formType, RawDataDetails rdd)
        {
            if (!rdd.RawDataTreatmentPrepare(true, null, formType.rawDataTypeChosen, int.Parse(formType.textBoxRawLength.Text), int.Parse(formType.textBoxRawPad.Text),
                formType.checkBoxRawBlank.Checked, formType.checkBoxRawFixed.Checked, formType.checkBoxRawCombine.Checked, formType.checkBoxRawSplit.Checked,
                int.Parse(formType.textBoxRawNewLength.Text))) { return false; }
            rdd.RawDataBackground();
            return true;
        }

        /// <summary>
        /// Tidies the collated records as chosen in formTidy, group by group, then checks them again;
        /// false when a number is faulty or the user does not accept the renumbering log's faults.
        /// </summary>
        private bool RawTidy(FormRawTidy formTidy, RawDataDetails rdd)
        {
            ProjectSettings ps = mainClass.psMain;
            long faultyStart = 0, duplicateStart = 0, newStart = 0, newAdd = 0;
            int column1 = 0, width1 = 0, column2 = 0, width2 = 0;
            if (formTidy.radioButtonFaultyAllocate.Checked && !CompanionTools.ValueFromTextBox(ps, formTidy.textBoxFaultyStart, false, out faultyStart, true)) { return false; }
            if (formTidy.radioButtonDuplicateAllocate.Checked && !CompanionTools.ValueFromTextBox(ps, formTidy.textBoxDuplicateStart, false, out duplicateStart, true)) { return false; }
            if (formTidy.radioButtonNewAllocate.Checked && !CompanionTools.ValueFromTextBox(ps, formTidy.textBoxNewStart, false, out newStart, true)) { return false; }
            if (formTidy.radioButtonNewAdd.Checked && !CompanionTools.ValueFromTextBox(ps, formTidy.textBoxNewAdd, false, out newAdd, true)) { return false; }
            if (formTidy.radioButtonNewCombine.Checked && !(CompanionTools.ValueFromTextBox(ps, formTidy.textBoxNewColumn1, false, out column1, true) &&
                CompanionTools.ValueFromTextBox(ps, formTidy.textBoxNewWidth1, false, out width1, true) && CompanionTools.ValueFromTextBox(ps, formTidy.textBoxNewColumn2, true, out column2, true) &&
                CompanionTools.ValueFromTextBox(ps, formTidy.textBoxNewWidth2, true, out width2, true))) { return false; }

            if (formTidy.radioButtonFaultyDiscard.Checked) { rdd.RawTidyDiscardFaulty(); }
            else if (formTidy.radioButtonFaultyAllocate.Checked) { rdd.RawTidyAllocateFaulty(faultyStart); }
            if (formTidy.radioButtonMissingDiscard.Checked) { rdd.RawTidyDiscardMissing(); }
            else if (formTidy.radioButtonMissingAdd.Checked) { rdd.RawTidyAddMissing(); }
            if (formTidy.radioButtonDuplicateDiscard.Checked) { rdd.RawTidyDiscardDuplicates(); }
            else if (formTidy.radioButtonDuplicateAllocate.Checked) { rdd.RawTidyAllocateDuplicates(duplicateStart); }
            EntryLog elLog = new EntryLog(AllTexts.INF_Log_Update, strFileName);
            if (formTidy.radioButtonNewAllocate.Checked) { rdd.RawTidyAllocateNew(newStart, elLog); }
            else if (formTidy.radioButtonNewAdd.Checked) { rdd.RawTidyAddNew(newAdd, elLog); }
            else if (formTidy.radioButtonNewCombine.Checked) { rdd.RawTidyCombineNew(column1, width1, column2, width2, elLog); }
            rdd.RawCollateCheck(false, rdd.DataLogCurrent);
            return !elLog.HasWarningsOrErrors || new FormLog(mainClass, elLog, AllTexts.QUE_Ask_Proceed).ShowDialog(this) == DialogResult.OK;
        }

        /// <summary>
        /// Shows how often each code appears in each column of the lines shown, the punches of each
        /// column when they are coded records (CBA, CBE).
        /// </summary>
        private void ShowHolecount()
        {
            if (IsRawBusy()) { return; }
            bool binary = coded == RawDataTypes.CBA || coded == RawDataTypes.CBE;
            FormRawHolecount f = new FormRawHolecount(mainClass, binary ? RawHoleCount.CountColumns(textBoxRaw.Lines.Select(l => coded == RawDataTypes.CBA ?
                RawDataConvert.CBAtoBinary(System.Text.Encoding.ASCII.GetBytes(l)) : RawDataConvert.CBEtoBinary(System.Text.Encoding.ASCII.GetBytes(l)))) : RawHoleCount.CountColumns(textBoxRaw.Lines), binary, strFileName);
            AddOwnedForm(f);
            f.Show();
        }

        private void RawSave()
        {
            if (IsRawBusy()) { return; }
            try
            {
                if (csi)
                    File.WriteAllBytes(strFileName, textBoxRaw.Lines.SelectMany(l => RawDataConvert.BinarytoCSI(RawDataConvert.CBAtoBinary(System.Text.Encoding.ASCII.GetBytes(l)))).ToArray());
                else
                    File.WriteAllLines(strFileName, textBoxRaw.Lines);
                hasChanged = false;
                MessageBox.Show(AllTexts.INF_File_Saved, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// True, after telling the user, while the file is still being read.
        /// </summary>
        public bool IsRawBusy()
        {
            if (!backgroundWorkerRaw.IsBusy) { return false; }
            MessageBox.Show(AllTexts.ERR_Busy_Background, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        /// <summary>
        /// Finds the next whatText lying wholly within columns colFrom to colTo (0-based) from the
        /// position in frs (after it once something was found), selects it when showFound, and counts it.
        /// </summary>
        public bool EditFindNext(int colFrom, int colTo, string whatText, FindRawSelected frs, bool showFound)
        {
            if (!FindNext(textBoxRaw.Lines, colFrom, colTo, whatText, frs)) { return false; }
            if (showFound)
            {
                textBoxRaw.Select(textBoxRaw.GetFirstCharIndexFromLine(frs.lineSelected) + frs.colSelected, whatText.Length);
                textBoxRaw.ScrollToCaret();
            }
            return true;
        }

        private static bool FindNext(string[] shown, int colFrom, int colTo, string whatText, FindRawSelected frs)
        {
            int after = frs.howManyFound > 0 ? 1 : 0;
            for (int line = Math.Max(frs.lineSelected, 0); line < shown.Length && whatText.Length > 0; line++)
            {
                int start = line == frs.lineSelected ? Math.Max(frs.colSelected + after, colFrom) : colFrom;
                int col = start < shown[line].Length ? shown[line].IndexOf(whatText, start, StringComparison.Ordinal) : -1;
                if (col < 0 || col + whatText.Length - 1 > colTo) { continue; }
                frs.lineSelected = line;
                frs.colSelected = col;
                frs.howManyFound++;
                return true;
            }
            return false;
        }

        private static bool ReplaceFound(string[] shown, string whatText, string withText, FindRawSelected frs)
        {
            if (frs.howManyFound == 0 || frs.lineSelected >= shown.Length ||
                string.CompareOrdinal(shown[frs.lineSelected], frs.colSelected, whatText, 0, whatText.Length) != 0) { return false; }
            shown[frs.lineSelected] = shown[frs.lineSelected].Remove(frs.colSelected, whatText.Length).Insert(frs.colSelected, withText);
            frs.howManyReplaced++;
            // The search goes on after the text put in.
            frs.colSelected += withText.Length - 1;
            return true;
        }

        /// <summary>
        /// Replaces the text found last (at the position in frs) with withText, then finds the next.
        /// </summary>
        public void EditReplace(int colFrom, int colTo, string whatText, string withText, FindRawSelected frs)
        {
            string[] shown = textBoxRaw.Lines;
            if (ReplaceFound(shown, whatText, withText, frs)) { textBoxRaw.Lines = shown; }
            EditFindNext(colFrom, colTo, whatText, frs, true);
        }

        /// <summary>
        /// Replaces every whatText lying within columns colFrom to colTo of every line.
        /// </summary>
        public void EditReplaceAll(int colFrom, int colTo, string whatText, string withText, FindRawSelected frs)
        {
            string[] shown = textBoxRaw.Lines;
            frs.lineSelected = frs.colSelected = frs.howManyFound = 0;
            while (FindNext(shown, colFrom, colTo, whatText, frs)) { ReplaceFound(shown, whatText, withText, frs); }
            textBoxRaw.Lines = shown;
        }
    }
}
