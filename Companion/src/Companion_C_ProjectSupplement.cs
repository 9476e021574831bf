/*
 * Menu handlers on the main Companion form for exchanging project texts with spreadsheets,
 * producing reports and entry lists, and starting data input. Most handlers follow one pattern:
 * check the licence, the entries or the project name; ask for a file; switch to the wait cursor
 * while a helper does the work; restore the cursor; then show any messages the EntryLog collected
 * in a FormLog. Spreadsheet updates run in two phases. SpreadDataTools.ReadSpreadData first fills
 * a SpreadFileDetails, and its log must be accepted before the project is changed. The pdMain
 * object and its Pdp project are the shared state that nearly all handlers read or change. The
 * data input methods build an InputFileOptions and pass it to DataInputData, which opens a WPF
 * window owned by this form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Data;

using VeldaTro.Britenix;
using VeldaTro.Britenix.Portable;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System.Diagnostics;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion : System.Windows.Forms.Form
    {
        #region  Menu Code

        /// <summary>
        /// Applies the texts in a user-chosen spreadsheet to the project's responses through
        /// ProjectAllTexts.UpdateResponseTexts. Cancelling the file dialog or the log form returns
        /// before the project is touched.
        /// </summary>
        private void ProjectUpdateResponseTexts()
        {
            if (!LicensedNumber(3037)) // Update Response Texts
                return;

            openFileDialogResponseTexts.InitialDirectory = GetProjectDirectory();
            if (openFileDialogResponseTexts.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // The details object carries the file name into ReadSpreadData and brings back the
            // read DataSet (DsSpread) and its log (ElLogSpread).
            SpreadFileDetails sfd = new SpreadFileDetails(false);
            sfd.StrFullFileName = openFileDialogResponseTexts.FileName;

            bool Worked = false;
            // The previous cursor is kept so it can be put back. The catch below swallows any
            // exception, so the restore on the line after it runs on both paths.
            System.Windows.Forms.Cursor cr = Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // If this throws, Worked stays false, which forces the confirmation log form
                // below.
                Worked = SpreadDataTools.ReadSpreadData(pdMain.Pdp, sfd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.Cursor = cr;

            // A failed read, or a read that logged anything, stops for confirmation: the update
            // continues only if the user presses OK on the log form that asks QUE_Ask_Proceed. A
            // clean read goes straight on.
            if ((!Worked) || sfd.ElLogSpread.HasContents)
            {
                FormLog frmLog = new FormLog(this, sfd.ElLogSpread, AllTexts.QUE_Ask_Proceed);

                if (frmLog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
            }

            cr = Cursor;
            this.Cursor = Cursors.WaitCursor;
            // A new log for the update step, separate from the read log, headed with INF_Log_Load
            // and the file name.
            EntryLog el = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);
            try
            {
                ProjectAllTexts.UpdateResponseTexts(this, pdMain, el, sfd.DsSpread);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.Cursor = cr;

            // Update messages appear in a non-modal form owned by this one, so the main window
            // stays usable. With no messages, a completion box shows INF_Log_Nothing instead.
            if (el.HasContents)
            {
                FormLog frmLog = new FormLog(this, el, null);
                AddOwnedForm(frmLog);
                frmLog.Show();
            }
            else
            {
                MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// Gathers project texts into a DataSet through ProjectAllTexts.OutputAllTexts, passing All
        /// on unchanged, then asks where to save them. The inner try blocks cover the scan and the
        /// save; the outer one catches anything else, such as failures in the dialogs.
        /// </summary>
        private void ProjectOutputAllTexts(bool All)
        {
            if (HasNoEntries()) // Output All Texts, in Selected
                return;

            if (!LicensedNumber(3038)) // Output Selected Texts to File
                return;

            try
            {
                // ds starts null and is filled through ref. If it is still null afterwards,
                // because the helper produced nothing or threw, the save dialog is skipped and
                // only the log is shown.
                DataSet ds = null;

                EntryLog el = new EntryLog(AllTexts.INF_Log_Scan, pdMain.Pdp.FullPath);


                Cursor cr = Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    ProjectAllTexts.OutputAllTexts(this, pdMain.Pdp, el, ref ds, All);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                this.Cursor = cr;

                if (ds != null)
                {
                    saveFileDialogOutputTexts.InitialDirectory = GetProjectDirectory();

                    // For an unnamed project, the dialog keeps whatever file name it already had.
                    if (pdMain.Pdp.IsProjectNamed())
                        saveFileDialogOutputTexts.FileName = pdMain.Pdp.ProjectName + " " + AllTexts.CON_Text_File;

                    if (saveFileDialogOutputTexts.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        cr = Cursor;
                        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                        try
                        {
                            string filename = saveFileDialogOutputTexts.FileName;
                            // FilterIndex counts from 1. The first filter writes an Excel workbook
                            // and opens it; any other filter writes CSV.
                            if (saveFileDialogOutputTexts.FilterIndex == 1)
                            {
                                OpenXMLHandling.CreateExcelDocument(ds, filename);
                                OpenXMLHandling.ViewFileInExcel(psMain, filename);
                            }
                            else
                            {
                                // The CSV branch reuses the scan log as the spread log and writes
                                // the table at index WhichWorksheet of the generated DataSet, with
                                // save type CSV_SN_NV.
                                SpreadFileDetails sfd = new SpreadFileDetails(false);
                                sfd.StrFullFileName = filename;
                                sfd.ElLogSpread = el;
                                sfd.DsSpread = ds;
                                sfd.DtInUse = sfd.DsSpread.Tables[sfd.WhichWorksheet];
                                HandleSpread.SaveDataToCSV(sfd, CSVSaveType.CSV_SN_NV);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        this.Cursor = cr;
                    }
                }

                // The scan log is shown whether or not a file was saved, so its messages still
                // appear after a cancelled save.
                if (el.HasContents)
                {
                    FormLog frmLog = new FormLog(this, el, null);
                    AddOwnedForm(frmLog);
                    frmLog.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Same read, confirm, update flow as ProjectUpdateResponseTexts, but it needs entries,
        /// calls ProjectAllTexts.UpdateAllTexts, and has an outer try covering the dialogs.
        /// </summary>
        private void ProjectUpdateAllTexts()
        {
            if (HasNoEntries()) // Update Selected Texts from File
                return;

            if (!LicensedNumber(3039)) // Update Selected Texts from File
                return;

            try
            {
                openFileDialogAllTexts.InitialDirectory = GetProjectDirectory();
                if (openFileDialogAllTexts.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                SpreadFileDetails sfd = new SpreadFileDetails(false);
                sfd.StrFullFileName = openFileDialogAllTexts.FileName;

                bool Worked = false;
                System.Windows.Forms.Cursor cr = Cursor;
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                try
                {
                    Worked = SpreadDataTools.ReadSpreadData(pdMain.Pdp, sfd);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                this.Cursor = cr;

                // The same gate as the response-text update: a failed or logged read needs OK on
                // the log form before any change is made.
                if ((!Worked) || sfd.ElLogSpread.HasContents)
                {
                    FormLog frmLog = new FormLog(this, sfd.ElLogSpread, AllTexts.QUE_Ask_Proceed);

                    if (frmLog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                }

                // The update has its own log; the read log was only for the confirmation above.
                EntryLog el = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);
                cr = Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    ProjectAllTexts.UpdateAllTexts(this, pdMain, el, sfd.DsSpread);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                this.Cursor = cr;

                // With messages, a non-modal owned log form is shown; with none, a completion box
                // shows INF_Log_Nothing.
                if (el.HasContents)
                {
                    FormLog frmLog = new FormLog(this, el, null);
                    AddOwnedForm(frmLog);
                    frmLog.Show();
                }
                else
                {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Opens the questionnaire report window on the project. The licence is checked here before
        /// the entry and name checks, the reverse of the text handlers.
        /// </summary>
        private void ProjectQuestionnaire()
        {
            if (!LicensedNumber(3014)) // Report Questionnaire
                return;

            if (HasNoEntries() || HasNoName())
                return;

            // Called on pdMain before the report details take pdMain.Pdp, so the report works on
            // the project as it stands after this call.
            CompanionTools.RemoveEmptyArrays(pdMain);

            ReportDetails rpd = new ReportDetails()
            {
                ClassObjectToReport = pdMain.Pdp,
                ExtraTypes = General.GetExtraTypes(),
                rt = ReportType.Questionnaire
            };

            // The cursor is restored in finally, and only after the modal report window has
            // closed, because ShowDialog blocks until then.
            System.Windows.Forms.Cursor cr = Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                FormReportOut f = new FormReportOut(this, pdMain, rpd);
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.Cursor = cr;
            }
        }

        /// <summary>
        /// Writes one row per project entry, in project order, to an Excel workbook next to the
        /// project file and opens it. There is no save dialog.
        /// </summary>
        private void ProjectListEntries()
        {
            if (HasNoEntries() || HasNoName())
                return;

            try
            {
                DataSet ds = new DataSet("EntryList");
                DataTable dt = new DataTable("Entries");
                ds.Tables.Add(dt);

                // Rows are filled by column index 0 to 5, so these columns must stay in this
                // order.
                dt.Columns.Add(new DataColumn("Sequence", typeof(int)));
                dt.Columns.Add(new DataColumn("Type", typeof(string)));
                dt.Columns.Add(new DataColumn("Answer", typeof(string)));
                dt.Columns.Add(new DataColumn("Responses", typeof(int)));
                dt.Columns.Add(new DataColumn("Name", typeof(string)));
                dt.Columns.Add(new DataColumn("Text", typeof(string)));

                for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
                {
                    Entry en = pdMain.Pdp.Entries[i];

                    DataRow dr = dt.NewRow();

                    // Sequence counts from 1: the entry at index 0 gets 1, the one at index 4 gets
                    // 5.
                    dr[0] = i + 1;
                    dr[1] = en.ToStringType();
                    // Program and questionnaire entries leave Answer as DBNull. Responses is set
                    // only for entries whose responses come from a list.
                    if (en.EntryType != EntryTypes.Program
                        &&
                        en.EntryType != EntryTypes.Questionnaire)
                    {
                        dr[2] = EnumNames.FirstName(en.AnswerType);
                    }
                    if (en.HasResponseFromList)
                    {
                        dr[3] = en.NumberOfResponses();
                    }
                    dr[4] = en.Name;
                    dr[5] = en.Text;

                    dt.Rows.Add(dr);
                }

                // The workbook is written in the project folder; for a project at
                // C:\p\Survey.prj it is "C:\p\Survey EntryList.xlsx".
                string fileName = Path.Combine(Path.GetDirectoryName(pdMain.Pdp.FullPath),
                    Path.GetFileNameWithoutExtension(pdMain.Pdp.FullPath)
                    + " EntryList.xlsx");
                // Every column of the workbook gets a default width of 10.
                OpenXMLHandling.CreateExcelDocument(new DataTableOptions()
                { DefaultColumnWidth = 10 }, ds, fileName);
                OpenXMLHandling.ViewFileInExcel(psMain, fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return;
        }

        /// <summary>
        /// Writes a UTF-8 text description of each selected entry to a file the user names, then
        /// opens it. SetSelectedList(true) returning 0 means nothing is selected, and the method
        /// stops.
        /// </summary>
        private void ProjectViewSelected()
        {
            if (HasNoEntries() || HasNoName() || SetSelectedList(true) == 0)
                return;

            string pdn = Path.GetFileNameWithoutExtension(pdMain.Pdp.FullPath);
            saveFileDialogTXT.InitialDirectory = GetProjectDirectory();
            saveFileDialogTXT.FileName = pdn + " Views.txt";

            if (saveFileDialogTXT.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            string strFullFileName = saveFileDialogTXT.FileName;
            // The second argument false makes StreamWriter overwrite an existing file instead of
            // appending.
            TextWriter writer = new StreamWriter(strFullFileName, false, Encoding.UTF8);


            // The project title comes first; each entry is then preceded by a blank line.
            writer.WriteLine(pdMain.Pdp.ProjectTitle);

            foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
            {
                Entry en = eli.EntryGet;

                writer.WriteLine("");

                // show settings for each selected entry
                string settings = CompanionTools.EntrySettingsAsText(pdMain, en);

                // Types are tried in order: program, filter, question, variable. An entry of any
                // other type writes only its blank line.
                ProgramEntry pe = en as ProgramEntry;
                if (pe != null)
                {
                    writer.WriteLine(EnumNames.FirstName(en.EntryType) + " (" + EnumNames.FirstName(pe.ProgramEntryType) + ") " + pe.Name);
                }
                else
                {
                    FilterEntry fe = en as FilterEntry;
                    if (fe != null)
                    {
                        writer.WriteLine(en.NameAndText);
                        // Sort filters also show their filter type in brackets; other filters show
                        // only the entry type.
                        if (fe.FilterEntryType == FilterEntryTypes.Sort)
                            writer.WriteLine(EnumNames.FirstName(en.EntryType)
                                           + " (" + EnumNames.FirstName(fe.FilterEntryType) + ")");
                        else
                            writer.WriteLine(EnumNames.FirstName(en.EntryType));
   
                        if (!string.IsNullOrWhiteSpace(settings))
                        {
                            writer.WriteLine("{" + settings + "}");
                        }

                        // The nine-space indent puts definitions deeper than response lines, which
                        // start with a six-character number column.
                        writer.WriteLine("         " + AllTexts.INF_Show_Definition
                                       + fe.dtc.ToStringSpaced());
                        
                        continue;
                    }
                    else
                    {
                        QuestionEntry qe = en as QuestionEntry;
                        if (qe != null)
                        {
                            // for a question, show the parameters followed by the responses
                            writer.WriteLine(en.NameAndText);
                            writer.WriteLine(EnumNames.FirstName(qe.EntryType) + " (" + EnumNames.FirstName(qe.AnswerType) + ")");
                            if (!string.IsNullOrWhiteSpace(settings))
                            {
                                writer.WriteLine("{" + settings + "}");
                            }

                            if (qe.HasResponseFromList)
                            {
                                foreach (Response res in qe.ResponseList)
                                {
                                    QuestionResponse qr = res as QuestionResponse;
                                    if (qr != null)
                                    {
                                        string setIn = CompanionTools.ResponseInputSettingsAsText(qr, true);
                                        string setOut = CompanionTools.ResponseAnalysisSettingsAsText(qr, true);

                                        // setResponse starts with one space so the bracketed
                                        // settings are separated from the response text. When both
                                        // settings are blank, the line ends in a single space.
                                        string setResponse = " ";
                                        if (!string.IsNullOrWhiteSpace(setIn))
                                        {
                                            setResponse = setResponse + "{" + setIn + "} ";
                                        }
                                        if (!string.IsNullOrWhiteSpace(setOut))
                                        {
                                            setResponse = setResponse + "{" + setOut + "}";
                                        }

                                        // Responses with RejectSupplemental get no number. Their
                                        // six-space indent equals the five-wide number plus its
                                        // space, so their texts line up with the numbered ones.
                                        if (qr.RejectSupplemental)
                                        {
                                            writer.WriteLine("      " + res.Text + setResponse);
                                        }
                                        else
                                        {
                                            // {0,5} right-aligns the number in five characters: 12
                                            // becomes "   12", followed by a space and the text.
                                            string sn = string.Format("{0,5}", qr.ResponseNumber);
                                            writer.WriteLine(sn + " " + qr.Text + setResponse);
                                        }
                                    }
                                }
                            }
                            continue;
                        }
                        else
                        {
                            VariableEntry ve = en as VariableEntry;
                            if (ve != null)
                            {
                                // for a variable, first display it's type, and settings, then each response
                                writer.WriteLine(EnumNames.FirstName(ve.EntryType) + " (" + EnumNames.FirstName(ve.AnswerType) + ")");
                                if (!string.IsNullOrWhiteSpace(settings))
                                {
                                    writer.WriteLine("{" + settings + "}");
                                }
                                writer.WriteLine(en.NameAndText);

                                // For a list variable, each response line is followed by an
                                // indented definition line built from vr.dtc. Non-list variables
                                // print one definition from ve.dac, and only when the response is
                                // a value.
                                if (ve.HasResponseFromList)
                                {
                                    // each response may have settings
                                    foreach (Response res in ve.ResponseList)
                                    {
                                        VariableResponse vr = res as VariableResponse;
                                        if (vr == null)
                                            continue;

                                        string setOut = CompanionTools.ResponseAnalysisSettingsAsText(vr, true);

                                        string setResponse = " ";
                                        if (!string.IsNullOrWhiteSpace(setOut))
                                        {
                                            setResponse = setResponse + "{" + setOut + "}";
                                        }


                                        string sn = string.Format("{0,5}", vr.ResponseNumber);
                                        writer.WriteLine(sn + " " + vr.Text + setResponse);

                                        string strExclusiveMinimum = "";
                                        string strExclusiveMaximum = "";
                                        writer.WriteLine("         " + AllTexts.INF_Show_Definition
                                                       + strExclusiveMinimum + vr.dtc.ToStringSpaced()
                                                       + strExclusiveMaximum);
                                    }
                                    continue;
                                }
                                else
                                {
                                    if (ve.HasResponseAsValue)
                                    {
                                        writer.WriteLine("         " + AllTexts.INF_Show_Definition
                                                       + ve.dac.ToStringSpaced());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The writer is closed before the process starts, so the file is complete and unlocked
            // when the viewer opens it.
            writer.Close();

            // open the text file in the registered app
            System.Diagnostics.Process view = new System.Diagnostics.Process();
            // The path is wrapped in quotes so that a path containing spaces is taken as one file
            // name.
            view.StartInfo.FileName = "\"" + strFullFileName + "\"";
            view.Start();
        }

        /// <summary>
        /// Runs CheckEntryClass.PrepareClassicAll over the whole project and then calls
        /// EntryLocsGlobalChanged. It returns true on every path, including after an exception.
        /// </summary>
        private bool ProjectPrepareClassic()
        {
            try
            {
                EntryLog el = new EntryLog(AllTexts.INF_Log_Classic, pdMain.Pdp.FullPath);
                CheckEntryClass.PrepareClassicAll(el, pdMain.Pdp);
                pdMain.Pdp.EntryLocsGlobalChanged();

                if (el.HasContents)
                {
                    // When anything was logged, the entries in EntryListInfoFlagged become the
                    // selection, SelectedHasChanged(false) is called, and the log is shown
                    // non-modally.
                    pdMain.Pdp.EntryListInfoSelected = pdMain.Pdp.EntryListInfoFlagged;
                    SelectedHasChanged(false);

                    FormLog frmLog = new FormLog(this, el, null);
                    AddOwnedForm(frmLog);
                    frmLog.Show();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // This sits outside the try, so the project is marked as changed even when the
            // preparation threw.
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
            return true;
        }

        #endregion


        #region  Data Menu Code, Input

        /// <summary>
        /// Data entry on the project: with the options of the input file it was read from, else
        /// in test mode, where nothing is written.
        /// </summary>
        private void TestDataInputFromMain(bool SelectedOnly)
        {
            // pdMain.Pdp.ifo is only read here. When it is null, a local paper-type options object
            // in test mode is used, and the project's options stay null.
            InputFileOptions ifo = pdMain.Pdp.ifo;
            if (ifo == null)
            {
                ifo = new InputFileOptions(DataInputType.Paper) { IsTestMode = true };
            }
            DataInputData(ifo, SelectedOnly, DataInputMode.Input);
        }

        /// <summary>
        /// Goes through the records of the project's data file to change them.
        /// </summary>
        private void InputUpdateData()
        {
            // Update mode: a null ifo is replaced by paper options without test mode, unlike
            // TestDataInputFromMain. DataInputData then requires the data file to exist.
            DataInputData(pdMain.Pdp.ifo ?? new InputFileOptions(DataInputType.Paper), false, DataInputMode.Update);
        }

        /// <summary>
        /// Opens the data entry window on the project's entries (only the selected ones when
        /// asked); its data file is the options' one, else the project's name with .csv, in the
        /// project's folder.
        /// </summary>
        private void DataInputData(InputFileOptions ifo, bool SelectedOnly, DataInputMode dim)
        {
            // With SelectedOnly set and nothing selected, the method returns without opening the
            // window.
            if (HasNoEntries())
                return;
            if (SelectedOnly && SetSelectedList(true) == 0)
                return;
            try
            {
                // Path.Combine returns StrDataFileName unchanged when it is a rooted path;
                // otherwise the name is placed in the project folder. A blank name for project
                // Survey gives Survey.csv there.
                string strDataFile = Path.Combine(GetProjectDirectory(),
                    string.IsNullOrWhiteSpace(ifo.StrDataFileName) ? pdMain.Pdp.ProjectName + ".csv" : ifo.StrDataFileName);
                // Only update mode needs an existing data file; input mode can start without one.
                if (dim == DataInputMode.Update && !File.Exists(strDataFile))
                {
                    MessageBox.Show(AllTexts.ERR_File_NotFound + " " + strDataFile, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The second argument is true only in update mode, and SelectedOnly is passed on
                // to the window.
                InputWindowOptions iwo = new InputWindowOptions(ifo, dim == DataInputMode.Update) { SelectedOnly = SelectedOnly, UsingDataInput = true };
                WpfDataInput wdi = new WpfDataInput(psMain, pdMain.Pdp, iwo, dim, strDataFile);
                // The helper makes this WinForms form the owner of the WPF window, so the dialog
                // is tied to the main form while it is open.
                System.Windows.Interop.WindowInteropHelper wdiHelper = new System.Windows.Interop.WindowInteropHelper(wdi);
                wdiHelper.Owner = Handle;
                wdi.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the input file (.qpsmrinp) of the saved project, with its input options, for
        /// Input use.
        /// </summary>
        private void InputFileCreate()
        {
            // The project must have entries, be saved and pass NotFitForData before an input file
            // is written.
            if (HasNoEntries() || NeedsSaving() || NotFitForData())
                return;

            saveFileDialogInput.InitialDirectory = GetProjectDirectory();
            saveFileDialogInput.FileName = pdMain.Pdp.ProjectName;
            if (saveFileDialogInput.ShowDialog() != DialogResult.OK)
                return;

            string sFileName = saveFileDialogInput.FileName;
            Cursor cOld = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // A clone is used so that the file name, title and serial ranges set below go only
                // into the written file, not into the project's stored options.
                InputFileOptions ifo = pdMain.Pdp.ifo != null ? pdMain.Pdp.ifo.Clone() : new InputFileOptions(DataInputType.Paper);
                ifo.StrInputFileName = Path.GetFileName(sFileName);
                ifo.strTitle = pdMain.Pdp.ProjectTitle;
                // A SerialHigh of 0 counts as unset, and all four range values are then taken from
                // InputTools.GetSerialRanges.
                if (ifo.SerialHigh == 0)
                {
                    InputTools.GetSerialRanges(pdMain.Pdp, out long low, out long high, out long lowExtra, out long highExtra);
                    ifo.SerialLow = low;
                    ifo.SerialHigh = high;
                    ifo.SerialLowExtra = lowExtra;
                    ifo.SerialHighExtra = highExtra;
                }
                InputPackage.WriteQPSMRinp(sFileName, pdMain.Pdp, ifo);
                // The new file joins the recent list before the user is asked whether to open it.
                RecentList.AddToRecentList(psMain, sFileName);
                // The cursor is restored on both the success and the failure path before any
                // message box appears.
                this.Cursor = cOld;
            }
            catch (Exception ex)
            {
                this.Cursor = cOld;
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // now use it?
            if (MessageBox.Show(sFileName + AllTexts.QUE_File_UseNow, AllTexts.INF_Banner_Question,
                  MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                OpenAnotherProject(sFileName);
            }
        }

        private void InputFileExtract()
        {
        }

        /// <summary>
        /// Fetches the input files from the project's download site into the project's folder;
        /// with NewFilesOnly, those already there are left out.
        /// </summary>
        private void InputDownloadFiles(bool NewFilesOnly)
        {
            // Downloading needs UsesDownload set and a non-blank URL; otherwise a stop message is
            // shown.
            if (!pdMain.Pdp.UsesDownload || string.IsNullOrWhiteSpace(pdMain.Pdp.StrDownloadURL))
            {
                MessageBox.Show(AllTexts.ERR_Global_DownloadFTP, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            Cursor cOld = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The stored URL and user go through Scramble.UnscrambleText and the password
                // through Scramble.UnscrambleTwo before being passed to the download, along with
                // the project folder as the target.
                System.Collections.Generic.List<string> listFetched = InputDownload.DownloadFiles(Scramble.UnscrambleText(pdMain.Pdp.StrDownloadURL),
                    Scramble.UnscrambleText(pdMain.Pdp.StrDownloadUser), Scramble.UnscrambleTwo(pdMain.Pdp.StrDownloadPassword), GetProjectDirectory(), NewFilesOnly);
                this.Cursor = cOld;
                // The fetched file names are listed one per line; an empty list shows
                // INF_Log_Nothing instead.
                MessageBox.Show(listFetched.Count > 0 ? string.Join(Environment.NewLine, listFetched) : AllTexts.INF_Log_Nothing,
                    AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                this.Cursor = cOld;
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the combine window as an owned modal dialog, after the licence check and the
        /// saved, fit-for-data checks.
        /// </summary>
        private void InputFileCombine()
        {
            if (!LicensedNumber(3058)) // Input File Combine
                return;

            if (HasNoEntries() || NeedsSaving() || NotFitForData())
                return;

            try
            {
                FormInputCombine f = new FormInputCombine(this, pdMain);
                AddOwnedForm(f);
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// After the same checks as InputFileCreate, hands the conversion to
        /// DataRefresh.RefreshOpen with this form and pdMain.
        /// </summary>
        private void InputFileConvert()
        {
            if (HasNoEntries() || NeedsSaving() || NotFitForData())
                return;

            try
            {
                DataRefresh DR = new DataRefresh();
                DR.RefreshOpen(this, pdMain, true, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// For each selected question with a Character answer, looks up an entry named "V" plus the
        /// question's name, so question Q5 looks for VQ5. It then opens the data file for direct
        /// editing.
        /// </summary>
        private void DataTextToVariables()
        {
            if (HasNoEntries() || NotFitForData() || SetSelectedList(true) == 0)
                return;

            try
            {
                int Vs = 0;
                string listA = "";
                string listB = "";
                foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
                {
                    QuestionEntry qe = eli.EntryGet as QuestionEntry;
                    if (qe != null)
                    {
                        if (qe.AnswerType == AnswerType.Character)
                        {
                            // Vs counts every selected character question, even one with no V
                            // entry. Such questions add to neither list, so they alone do not
                            // block the edit.
                            Vs++;
                            string Vname = "V" + qe.Name;
                            Entry se = pdMain.Pdp.FindEntry(Vname);
                            // A V entry that is a list variable goes into listA. One that exists
                            // but is not a list variable, or is not a variable at all, goes into
                            // listB.
                            if (se != null)
                            {
                                VariableEntry ve = se as VariableEntry;
                                if (ve != null)
                                {
                                    if (ve.HasResponseFromList)
                                    {
                                        listA = listA + Vname + " ";
                                    }
                                    else
                                    {
                                        listB = listB + Vname + " ";
                                    }
                                }
                                else
                                {
                                    listB = listB + Vname + " ";
                                }
                            }
                        }
                    }
                }

                if (Vs == 0)
                {
                    MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // Each name is added with a trailing space, so a length above 1 simply means the
                // list is not empty. Any entry in listB stops the edit with ERR_Entry_Type.
                if (listB.Length > 1)
                {
                    MessageBox.Show(listB + Environment.NewLine
                                  + AllTexts.ERR_Entry_Type, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // Existing list variables need a Yes answer to QUE_Variables_AddTo before the data
                // file is opened.
                if (listA.Length > 1)
                {
                    if (MessageBox.Show(listA + Environment.NewLine
                                      + AllTexts.QUE_Variables_AddTo, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        != System.Windows.Forms.DialogResult.Yes)
                    {
                        return;
                    }
                }

                // The data file is opened with ReadThenWriteDataDirectEdit.
                OpenDataFileGeneral(WhyOpeningDataFile.ReadThenWriteDataDirectEdit);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion
    }
}
