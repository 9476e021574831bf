/*
 * Runs the form's export commands and a group of project tools: Quantum run files, SPSS syntax,
 * Triple-S XML, split single-coded projects, response-text spreadsheets, definition checks, and
 * launching the desktop program. ExportProject either exports straight against a data file the
 * user picks, or calls OpenDataFileGeneral with the chosen WhyOpeningDataFile value.
 * ExportWithDataContinue reshapes the project against the loaded record block in dfdGeneral and
 * saves a new definition file with its data beside it. Both paths end in ExportWithDataFinal,
 * which writes the syntax file. Problems are gathered in EntryLog or DataLog objects and shown in
 * a modeless log form only when the log has contents.
 */
using System;
using System.Data;
using System.IO;
using VeldaTro.Britenix.Library;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion : Form
    {
        #region Export stuff

        /// <summary>
        /// Each early exit after the license check calls EntryList, so the entry list on screen
        /// shows any change the prepare or check steps made, even when the export stops there.
        /// </summary>
        private void ExportQuantum()
        {
            // The license check comes first, so an unlicensed user never reaches the prepare or
            // check steps.
            if (!LicensedNumber(3046))
                return;

            // PrepareForSave is given false here; if it or CheckClassic fails, the export stops
            // before any file dialog opens.
            if (!PrepareForSave(false))
            {
                EntryList();
                return;
            }

            if (!CheckClassic())
            {
                EntryList();
                return;
            }

            EntryList();        // changes may have occurred in the prepare or check processes

            // The default name keeps the project name and swaps its extension, so a project named
            // Survey.qdf suggests Survey.run in the project's own folder.
            saveFileDialogRUN.InitialDirectory = GetProjectDirectory();
            saveFileDialogRUN.FileName = Path.ChangeExtension(pdMain.Pdp.ProjectName, ".run");
            if (saveFileDialogRUN.ShowDialog() != DialogResult.OK)
                return;

            String strRun = saveFileDialogRUN.FileName;
            // A save failure is caught and added to this log, so it reaches the user as a log
            // entry rather than an unhandled exception.
            EntryLog elSave = new EntryLog(AllTexts.INF_Log_Save, strRun);
            try
            {
                // The success box follows the save call directly, so it appears only when
                // SaveToQuantumFile returns without throwing; any entries it logged still show
                // afterwards in the log form.
                HandleExports.SaveToQuantumFile(elSave, strRun, pdMain.Pdp);
                MessageBox.Show(AllTexts.INF_File_Saved + strRun, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                elSave.AddFault(strRun, AllTexts.ERR_Save_Fail, ex);
            }

            // A save with nothing logged ends quietly after the success message.
            if (!elSave.HasContents)
                return;

            FormLog flView = new FormLog(this, elSave);
            AddOwnedForm(flView);
            flView.Show();
        }

        /// <summary>
        /// Wodf picks the export kind (SPSS single, trio or multi, Triple-S, and so on), and
        /// AndData forces the route through OpenDataFileGeneral. When AndData is false, the
        /// project's own data file is used directly if its format allows it.
        /// </summary>
        private void ExportProject(WhyOpeningDataFile Wodf, Boolean AndData)
        {
            if (!LicensedNumber(3048))
                return;

            // Stops when there are no entries, when unsaved changes exist, or when the project is
            // unfit for data; those helpers handle any message to the user.
            if (HasNoEntries() || NeedsSaving() || NotFitForData())
                return;

            // SINGLE and MULTI are checked as TRIO here, and Triple-S as SXSS. Any other reason,
            // such as a split export, leaves NO_CHANGE for the suitability check.
            ExportToType ett = ExportToType.NO_CHANGE;
            if (Wodf == WhyOpeningDataFile.DATA_EXPORTTRIO ||
                Wodf == WhyOpeningDataFile.DATA_EXPORTSINGLE ||
                Wodf == WhyOpeningDataFile.DATA_EXPORTMULTI)
                ett = ExportToType.TRIO;

            if (Wodf == WhyOpeningDataFile.DATA_EXPORT3SIG)
                ett = ExportToType.SXSS;

            // bNotSpread records that the direct path cannot be used. It is set by card data, else
            // by binary data, else by a failed suitability check, so at most one of these reasons
            // is reported.
            Boolean bNotSpread = false;

            if (!AndData)
            {
                if (pdMain.Pdp.CardDataFormat)
                {
                    MessageBox.Show(AllTexts.ERR_Global_Cards, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    bNotSpread = true;
                }
                // The binary message is shown only when the card test did not already fire, so the
                // user sees one error rather than two.
                if (!bNotSpread && pdMain.Pdp.BinaryDataFormat)
                {
                    MessageBox.Show(AllTexts.ERR_Global_Binary, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    bNotSpread = true;
                }
                // The suitability check runs only when the format is neither card nor binary. A
                // failure shows its own log window before the question below.
                if (!bNotSpread)
                {
                    EntryLog elCheck = new EntryLog(AllTexts.INF_Log_Save, pdMain.Pdp.ProjectName);
                    if (!HandleExports.SuitableForExport(elCheck, pdMain.Pdp, ett))
                    {
                        FormLog flView = new FormLog(this, elCheck);
                        AddOwnedForm(flView);
                        flView.Show();
                        bNotSpread = true;
                    }
                }
                // Default button is No. Declining abandons the export; answering Yes goes on to
                // the data-file route.
                if (bNotSpread)
                {
                    if (MessageBox.Show(AllTexts.QUE_Export_NewData, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                        return;
                }
            }

            // Reached either by explicit request or after the user accepted a new data file; the
            // rest of this method handles only the direct path.
            if (bNotSpread || AndData)
            {
                OpenDataFileGeneral(Wodf);
                return;
            }

            // An empty or whitespace name from GetDataFileName ends the export with no message.
            String strData = GetDataFileName();
            if (String.IsNullOrWhiteSpace(strData))
                return;

            Boolean bSpread = true;
            // xlsx data is never accepted in this direct path. CSV is rejected when any question
            // has an OTHER answer type, or a Multi question or stored Multi variable (one CSV cell
            // holds all its codes, where the syntax declares a column for each).
            if (Path.GetExtension(strData).ToLower() == ".xlsx")
            {
                bSpread = false;
            }
            else if (Path.GetExtension(strData).ToLower() == ".csv" && Wodf == WhyOpeningDataFile.DATA_EXPORT3SIG)
                bSpread = false;    // the Triple-S 1.2 schema gives fixed columns, which CSV data has not
            else if (Path.GetExtension(strData).ToLower() == ".csv")
            {
                foreach (Entry ct in pdMain.Pdp.Entries)
                {
                    QuestionEntry qt = ct as QuestionEntry;
                    // Any QuestionEntry with an OTHER answer type, or any entry of Multi type
                    // whose answer is held in the data, is enough to refuse CSV; the loop stops at
                    // the first match.
                    if ((qt != null && qt.AnswerType == AnswerType.OTHER) || (ct.AnswerType == AnswerType.Multi && ct.HasAnswerInData))
                    {
                        bSpread = false;
                        break;
                    }
                }
            }
            if (!bSpread)
            {
                MessageBox.Show(AllTexts.ERR_Export_DataFormat + Environment.NewLine + Path.GetFileName(strData), AllTexts.INF_Banner_Selection, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            // Both syntax dialogs share the project folder as their start point, and each default
            // name takes the project name with the new extension.
            saveFileDialogSPS.InitialDirectory = GetProjectDirectory();

            // Only SINGLE and 3SIG open a dialog here; a cancelled dialog writes nothing and no
            // message is shown.
            if (Wodf == WhyOpeningDataFile.DATA_EXPORTSINGLE)
            {
                saveFileDialogSPS.FileName = Path.ChangeExtension(pdMain.Pdp.ProjectName, ".sps");
                if (saveFileDialogSPS.ShowDialog() == DialogResult.OK)
                {
                    String strSyntax = saveFileDialogSPS.FileName;
                    ExportWithDataFinal(pdMain.Pdp, Wodf, strSyntax, strData);
                }
            }

            if (Wodf == WhyOpeningDataFile.DATA_EXPORT3SIG)
            {
                saveFileDialogXML.FileName = Path.ChangeExtension(pdMain.Pdp.ProjectName, ".xml");
                if (saveFileDialogXML.ShowDialog() == DialogResult.OK)
                {
                    String strSyntax = saveFileDialogXML.FileName;
                    ExportWithDataFinal(pdMain.Pdp, Wodf, strSyntax, strData);
                }
            }

            // This is reached only after the direct path has run its dialogs; the earlier returns
            // leave wodfInProgress as it was.
            wodfInProgress = WhyOpeningDataFile.BLANK;
        }

        /// <summary>
        /// Continues an export once a data file has been read into dfdGeneral.drb. It asks for a
        /// new definition file name, derives the data file name from it, reshapes the project,
        /// saves both, then writes syntax where the export kind needs it.
        /// </summary>
        private void ExportWithDataContinue(WhyOpeningDataFile Wodf)
        {
            // Clearing the pending reason at the start means a cancel or failure below does not
            // leave an export waiting.
            wodfInProgress = WhyOpeningDataFile.BLANK;

            // drbUse starts as the loaded record block and may be replaced by the multi-split copy
            // further down.
            DataRecordBlock drbUse = dfdGeneral.drb;
            // bSpread marks the SPSS kinds, whose data goes out as CSV and whose multis are split
            // into single columns.
            Boolean bSpread = (Wodf == WhyOpeningDataFile.DATA_EXPORTTRIO || Wodf == WhyOpeningDataFile.DATA_EXPORTSINGLE ||
                               Wodf == WhyOpeningDataFile.DATA_EXPORTMULTI);
            String strQDF, strData;

            try
            {
                SaveFileDialog sfdLoad = new SaveFileDialog
                {
                    Title = AllTexts.INF_Save_ExportedQDF,
                    Filter = "Questionnaire definition file|*.qdf",
                    RestoreDirectory = true,
                    InitialDirectory = GetProjectDirectory(),
                    DefaultExt = "qdf",
                    FilterIndex = 1,
                    FileName = Path.GetFileNameWithoutExtension(pdMain.Pdp.FullPath) + " Exported.qdf"
                };
                // For a split export the suggested name ends in Singles instead of Exported, for
                // example Survey.qdf gives Survey Singles.qdf.
                if (Wodf == WhyOpeningDataFile.DATA_EXPORTSPLIT)
                    sfdLoad.FileName = Path.GetFileNameWithoutExtension(pdMain.Pdp.FullPath) + " Singles.qdf";

                if (sfdLoad.ShowDialog() != DialogResult.OK)
                    return;

                strQDF = sfdLoad.FileName;
                // The data file takes the chosen definition name with a new extension: Survey
                // Exported.qdf gives Survey Exported.csv for SPSS kinds and split, or Survey
                // Exported.uni for the rest.
                if (bSpread || Wodf == WhyOpeningDataFile.DATA_EXPORTSPLIT)
                    strData = Path.ChangeExtension(strQDF, ".csv");
                else
                    strData = Path.ChangeExtension(strQDF, ".uni");

                // The save dialog prompts about the definition file by default; this prompt covers
                // the derived data file, with No as the default button.
                if (File.Exists(strData) && MessageBox.Show(Path.GetFileName(strData) + " " + AllTexts.QUE_Data_Overwrite, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Cursor store = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // The mapping here is TRIO for every SPSS kind, SXSS for Triple-S and SPLIT for a
                // split; any other reason stays NO_CHANGE.
                ExportToType ett = ExportToType.NO_CHANGE;
                if (bSpread)
                    ett = ExportToType.TRIO;
                else
                {
                    if (Wodf == WhyOpeningDataFile.DATA_EXPORT3SIG)
                        ett = ExportToType.SXSS;
                    else if (Wodf == WhyOpeningDataFile.DATA_EXPORTSPLIT)
                        ett = ExportToType.SPLIT;
                }

                // Counts are applied to the record block before reshaping when the project asks to
                // drop empty items or when the export is MULTI.
                if (pdMain.Pdp.NoExportEmpty || Wodf == WhyOpeningDataFile.DATA_EXPORTMULTI)
                    drbUse.CountDataResponses(DataCountType.APPLY);
                EntryLog elSave = new EntryLog(AllTexts.INF_Log_Save, strQDF);
                // ReformProject builds a separate project for the export; pdMain.Pdp is passed in
                // as the source and the later steps work on pdpUse.
                ProjectDetailsPortable pdpUse = HandleExports.ReformProject(elSave, strQDF, pdMain.Pdp, drbUse.UsingVerbatimFile, ett);
                // SINGLE is handed to ReformProjectMultis as TRIO. Its outputs replace both the
                // project and the record block, so the CSV and syntax below describe the split
                // form.
                if (Wodf == WhyOpeningDataFile.DATA_EXPORTSPLIT || bSpread)
                {
                    ProjectDetailsPortable pdpMulti = null;
                    DataRecordBlock drbMulti = null;
                    // Save SPSS with data splits each multi into singles, as SPSS singles does.
                    HandleExports.ReformProjectMultis(elSave, strQDF, pdpUse, Wodf == WhyOpeningDataFile.DATA_EXPORTSINGLE ?
                        WhyOpeningDataFile.DATA_EXPORTTRIO : Wodf, drbUse, ref pdpMulti, ref drbMulti);
                    pdpUse = pdpMulti;
                    drbUse = drbMulti;
                }
                if (elSave.HasContents)
                {
                    FormLog flView = new FormLog(this, elSave);
                    AddOwnedForm(flView);
                    flView.Show();
                }
                // A null project after reshaping means the export cannot go on; any reasons were
                // shown in the log window just above.
                if (pdpUse == null)
                {
                    Cursor = store;
                    return;
                }

                // set up data file locations to save
                elSave = new EntryLog(AllTexts.INF_Log_Save, strQDF);
                // Maximum sizes are set from the current record block before locations are
                // rebuilt, so the new locations fit the data that will be written.
                HandleExports.SetDataMaxSizes(elSave, pdpUse, drbUse.ColumnsInData, drbUse);
                // Freeing every location, allocating again from 0, then switching to SET_LOCATIONS
                // gives the exported project a fresh layout that later saves keep fixed.
                pdpUse.DataLocationTreatment = DataLocationTreatments.FREE_ALL_LOCATIONS;
                pdpUse.DataLocationsAllocate(0);
                pdpUse.DataLocationTreatment = DataLocationTreatments.SET_LOCATIONS;
                // This points the saved definition file at the data file written next to it, with
                // the same base name.
                // The project is moved to that file first, so the data is named relative to its folder.
                GeneralProject.SetProjectFullPath(pdpUse, strQDF);
                // The data path is set only after the project path has moved to the new definition
                // file.
                pdpUse.DataFullPath = strData;

                // A failed save stops the export before any data file is written, so no data is
                // left without its definition.
                Boolean bSaved = SaveAnotherQDF(strQDF, pdpUse, 0, elSave);
                if (elSave.HasContents)
                {
                    FormLog flView = new FormLog(this, elSave);
                    AddOwnedForm(flView);
                    flView.Show();
                }
                if (!bSaved)
                {
                    Cursor = store;
                    return;
                }

                // SPSS kinds write the CSV from the reshaped record block, then put the syntax
                // file beside the definition file with .sps.
                if (bSpread)
                {
                    HandleCSV.DataSaveToCSV(this, pdMain, drbUse, true, strData);

                    String strSyntax = Path.ChangeExtension(strQDF, ".sps");
                    ExportWithDataFinal(pdpUse, Wodf, strSyntax, strData);
                    return;
                }

                // A split export needs no syntax file. The new definition file is opened in place
                // of the current one once its CSV is written.
                if (Wodf == WhyOpeningDataFile.DATA_EXPORTSPLIT)
                {
                    HandleCSV.DataSaveToCSV(this, pdMain, drbUse, true, strData);

                    OpenAnotherProject(strQDF);
                    Cursor = store;
                    return;
                }

                // save data to unicode text file to be re-read
                DataLog dlSave = new DataLog(AllTexts.INF_Log_Save, strData, 10000L);
                // The raw writer is built from the reshaped project, so the .uni file follows the
                // locations allocated above.
                RawDataDetails rddLoad = new RawDataDetails(pdpUse);
                RawDataTypes rdtUse = new RawDataTypes();
                // The history line, the data output and Dispose all run only when the file opens;
                // open errors go into dlSave and appear in the data log window.
                if (rddLoad.RawDataOpenWrite(strData, dlSave, out rdtUse))
                {
                    HistoryFileLine hflLine = new HistoryFileLine(strData, AllTexts.CON_Data_Save);       // write action to history file
                    hflLine.HistoryFileAdd();

                    // All records are written, not only a selection.
                    OutputRaw.OutputRawData(drbUse.DataTable, drbUse.ColumnsInData, DataSelected.DATA_ALL, rddLoad, dlSave);
                    rddLoad.Dispose();
                }
                if (dlSave.HasContents)
                {
                    FormDataLog flView = new FormDataLog(this, dlSave);
                    AddOwnedForm(flView);
                    flView.Show();
                }

                if (Wodf == WhyOpeningDataFile.DATA_EXPORTSPLIT)
                {
                    OpenAnotherProject(strQDF);
                    Cursor = store;
                    return;
                }

                String strSyntax1 = null;
                // Triple-S gets an .xml syntax name beside the definition file; the SPSS kinds
                // would get .sps.
                if (Wodf == WhyOpeningDataFile.DATA_EXPORT3SIG)
                    strSyntax1 = Path.ChangeExtension(strQDF, ".xml");
                else if (Wodf == WhyOpeningDataFile.DATA_EXPORTSINGLE || Wodf == WhyOpeningDataFile.DATA_EXPORTTRIO ||
                         Wodf == WhyOpeningDataFile.DATA_EXPORTMULTI)
                    strSyntax1 = Path.ChangeExtension(strQDF, ".sps");

                ExportWithDataFinal(pdpUse, Wodf, strSyntax1, strData);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = store;
            }
        }

        /// <summary>
        /// Writes the syntax file that describes StrData. SPSS kinds go through HandleExports and
        /// Triple-S through TripleSDo, and the user is told where both the syntax and its data file
        /// are.
        /// </summary>
        private void ExportWithDataFinal(ProjectDetailsPortable PdpUse, WhyOpeningDataFile Wodf, String StrSyntax, String StrData)
        {
            EntryLog elSave = new EntryLog(AllTexts.INF_Log_Save, StrSyntax);
            try
            {
                System.Text.Encoding ecData;
                Boolean bEcDataBom;
                // The data file's encoding and byte-order mark are read here so the SPSS syntax
                // can declare how to read that file.
                GetFileEncoding(StrData, out ecData, out bEcDataBom);

                if (Wodf == WhyOpeningDataFile.DATA_EXPORTSINGLE || Wodf == WhyOpeningDataFile.DATA_EXPORTTRIO ||
                    Wodf == WhyOpeningDataFile.DATA_EXPORTMULTI)            // save SPSS syntax
                    HandleExports.SaveToSPSSFile(elSave, StrSyntax, StrData, PdpUse, Wodf, ecData, bEcDataBom);
                if (Wodf == WhyOpeningDataFile.DATA_EXPORT3SIG)
                    TripleSDo.SaveToTripleS12File(elSave, StrSyntax, PdpUse, StrData);

                // Both messages follow the writer calls, so they appear only when no exception was
                // thrown.
                MessageBox.Show(AllTexts.INF_File_Saved + StrSyntax, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                MessageBox.Show(AllTexts.INF_File_DataReferred + StrData, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                elSave.AddFault(StrSyntax, AllTexts.ERR_Save_Fail, ex);
            }
            // Write errors caught above, and any warnings the writers logged, are shown together
            // in one log window.
            if (elSave.HasContents)
            {
                FormLog flView = new FormLog(this, elSave);
                AddOwnedForm(flView);
                flView.Show();
            }
        }
        #endregion

        /// <summary>
        /// run the desktop program if there is one installed
        /// </summary>
        private void FileClassic()
        {
            // A project with no path may still open the desktop program; only a path whose
            // extension is not .qdf (compared without case) is refused.
            if (!String.IsNullOrEmpty(pdMain.Pdp.FullPath) && String.Compare(Path.GetExtension(pdMain.Pdp.FullPath), ".qdf", true) != 0)
            {
                MessageBox.Show(AllTexts.ERR_File_NotQDF, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                // The saved setting wins; the folder search runs only when it is blank. If both
                // fail, the options dialog asks for the path, and a still-blank setting ends the
                // command.
                String strProgram = psMain.ProgramClassic;
                if (String.IsNullOrWhiteSpace(strProgram))
                    strProgram = FindLatestClassicProgram();
                if (String.IsNullOrWhiteSpace(strProgram))
                {
                    MessageBox.Show(AllTexts.ERR_File_Classic, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ToolsOptions(true);             // ask for the destop program path
                    if (String.IsNullOrWhiteSpace(psMain.ProgramClassic))
                        return;
                    strProgram = psMain.ProgramClassic;
                }

                // The data list is emptied before the save questions and the launch.
                DataEmptyList();

//  if a project is open
                if (pdMain != null)
                {
//  ask if we want to save changes
                    if (String.Compare(Path.GetExtension(pdMain.Pdp.DataFullPath), ".qpsmrda", true) == 0)
                    {
                        // A data path with the .qpsmrda extension is cleared, and the project is
                        // marked changed so the save question below is always asked.
                        MessageBox.Show(AllTexts.WAR_Classic_qpsmrda, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        pdMain.Pdp.DataFullPath = null;
                        pdMain.Pdp.HasChanged = true;
                    }

                    // Cancel stops the launch. Yes stops it too if the save fails, and No launches
                    // without saving. When the project is unchanged but its data path moved since
                    // opening, a separate Yes/No offers a save.
                    if (pdMain.Pdp.HasChanged)
                    {
                        DialogResult dlgres = MessageBox.Show(AllTexts.QUE_Closing_Changed, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (dlgres == DialogResult.Cancel)
                            return;
                        if (dlgres == DialogResult.Yes && !ProjectFileSave(true))
                            return;
                    }
                    else if (!String.IsNullOrEmpty(pdMain.Pdp.DataFullPath) && pdMain.Pdp.DataFullPath != pdMain.Pdp.DataFullPathAtStart)
                    {
                        if (MessageBox.Show(AllTexts.QUE_Closing_DataChanged, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            if (!ProjectFileSave(true))
                                return;
                    }
                }

                System.Diagnostics.Process prdRun = new System.Diagnostics.Process();
                prdRun.StartInfo.FileName = strProgram;
                // The project path is quoted so a path with spaces reaches the program as one
                // argument; with no path the program starts with no argument.
                if (pdMain != null && !String.IsNullOrEmpty(pdMain.Pdp.FullPath))
                    prdRun.StartInfo.Arguments = "\"" + pdMain.Pdp.FullPath + "\"";
                prdRun.Start();
                Close();                    // only close if we found a program and there was no error
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// locate the latest version of the Insights program (or CATI)
        /// </summary>
        private String FindLatestClassicProgram()
        {
            // Returns null when no matching folder is found or when any step throws, as the catch
            // below swallows every exception.
            String strClassicProgram = null;
            try
            {
                // check directory structure for version numbers
                String strFullDir = null;
                Boolean is64_In64bit = false;
                for (Int32 iDir = 0; iDir < 2; iDir++)      // check both 32-bit and Wow64 location directories
                {
                    // The first pass reads the 64-bit Program Files folder and the second the x86
                    // one. A match on the first pass ends the loop, so the x86 folder is searched
                    // only when nothing matched there.
                    String strProgFolder = "";          // directory with no term at end
                    if (iDir == 0)
                        strProgFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    else if (iDir == 1)
                        strProgFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

                    String strFolderAuthor = Path.Combine(strProgFolder, AllTexts.CON_Author_Name);
                    if (!Directory.Exists(strFolderAuthor))
                        continue;

                    // The running best year, month and trailing letter are reset for each base
                    // folder; -1 and a space lose to any parsed value.
                    Int32 iYearMax = -1, iMonthMax = -1;
                    Char chAlphaMax = ' ';
                    String[] astrListDirs = Directory.GetDirectories(strFolderAuthor);
                    foreach (String strFullDir1 in astrListDirs)
                    {
                        // The match is case-sensitive and looks at the full path, not only the
                        // folder's own name.
                        if (!strFullDir1.Contains("CATI") && !strFullDir1.Contains("Insight"))     // filter non CATI/non Insight programs
                            continue;

                        // Version parts come from around the last dot: the four characters before
                        // it are the year, the characters after it up to the last one are the
                        // month, and the last character is a letter. For a folder ending 2019.3a
                        // this gives year 2019, month 3 and letter a.
                        Int32 iDotPos = strFullDir1.LastIndexOf('.');
                        Int32 iYear;
                        Int32 iMonth;
                        // Folders without a dot, or whose parts do not parse as numbers, are
                        // skipped.
                        if (iDotPos >= 0 && Int32.TryParse(strFullDir1.Substring(iDotPos - 4, 4), out iYear) &&
                                            Int32.TryParse(strFullDir1.Substring(iDotPos + 1, strFullDir1.Length - iDotPos - 2), out iMonth))
                        {
                            Char chAlpha = strFullDir1[strFullDir1.Length - 1];
                            // An exact tie on year, month and letter means two matching folders
                            // hold the same version; the one containing CATI is then preferred,
                            // whatever the order of listing.
                            if (iYear == iYearMax && iMonth == iMonthMax && chAlpha == chAlphaMax)       // two are the same, assume got both CATI and Insight
                            {
                                if (strFullDir1.Contains("CATI"))
                                    strFullDir = strFullDir1;
                            }
                            else if (iYear > iYearMax)
                            {
                                iYearMax = iYear;
                                iMonthMax = iMonth;
                                chAlphaMax = chAlpha;
                                strFullDir = strFullDir1;
                            }
                            else if (iYear == iYearMax && iMonth > iMonthMax)
                            {
                                iMonthMax = iMonth;
                                chAlphaMax = chAlpha;
                                strFullDir = strFullDir1;
                            }
                            else if (iYear == iYearMax && iMonth == iMonthMax && chAlpha > chAlphaMax)
                            {
                                chAlphaMax = chAlpha;
                                strFullDir = strFullDir1;
                            }
                        }
                    }

                    // is64_In64bit records that the choice came from the first pass, which decides
                    // between the 64 and 32 named executables below.
                    if (iDir == 0 && !String.IsNullOrWhiteSpace(strFullDir))
                    {
                        is64_In64bit = true;
                        break;      // break our if found full 64-bit directory name - so prefer that
                    }
                }
                // No matching folder in either location gives null, and FileClassic then asks the
                // user for the path.
                if (String.IsNullOrWhiteSpace(strFullDir))      // can't find any such directories
                    return null;

                // locate the program
                if (strFullDir.Contains("CATI"))
                {
                    // The program file name is built from the folder; whether that file exists is
                    // not checked here.
                    if (is64_In64bit)
                        strClassicProgram = Path.Combine(strFullDir, "qpscati64.exe");
                    else
                        strClassicProgram = Path.Combine(strFullDir, "qpscati.exe");
                }
                else if (strFullDir.Contains("Insight"))
                {
                    if (is64_In64bit)
                        strClassicProgram = Path.Combine(strFullDir, "Insight64.exe");
                    else
                        strClassicProgram = Path.Combine(strFullDir, "Insight.exe");
                }
            }
            catch
            {
                return null;
            }
            return strClassicProgram;
        }

        /// <summary>
        /// go through all valid entries and rebuild (or build) the definitions
        /// </summary>
        private void RebuildDefinitions(ProjectDetailsPortable PdpUse, String strFullName)
        {
            // Every entry is put in the dictionary before the check, so derived entries that have
            // no response are also rebuilt.
            PdpUse.Entries.AddAllToDict();        // make sure all of these are in the dictionary - including derived ones with no response

//  check and build definitions
            EntryLog elCheck = new EntryLog(AllTexts.INF_Log_Load, strFullName);
            try
            {
                // A thrown check is logged as a fault against the file name, so the user gets one
                // log window either way.
                CheckDefinitionsClass.CheckBuildDefsAll(elCheck, PdpUse);
            }
            catch (Exception ex)
            {
                elCheck.AddFault(strFullName, AllTexts.ERR_Check_Fail, ex);
            }
            if (elCheck.HasContents)
            {
                FormLog flView = new FormLog(this, elCheck);
                AddOwnedForm(flView);
                flView.Show();
            }
        }

        /// <summary>
        /// display the global project type and description as defined in pdMain.Pdp
        /// </summary>
        private void ProjectGlobal(Boolean ShowTexts)
        {
            try
            {
                FormProjectGlobal frmGlob = new FormProjectGlobal(this, pdMain, ShowTexts);
                // The status bar and entry list are refreshed only when the dialog closes with OK;
                // a cancel leaves the view as it was.
                if (frmGlob.ShowDialog() == DialogResult.OK)
                {
                    GlobalToStatus();
                    EntryList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// do some checks to the questionnaire, isolating "DataList"
        /// </summary>
        internal void ProjectScan()
        {
            Cursor store = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                EntryLog eLog = new EntryLog(AllTexts.INF_Log_Scan, pdMain.Pdp.FullPath);
                // The entry list is refreshed after the scan whether or not problems were found,
                // since the scan can change entries.
                CheckEntryClass.CheckBuildAll(false, eLog, pdMain.Pdp);
                EntryList();
                // A log with contents opens the log window; an empty one gives a message saying
                // nothing was found.
                if (eLog.HasContents)
                {
                    FormLog flView = new FormLog(this, eLog);
                    AddOwnedForm(flView);
                    flView.Show();
                }
                else
                {
                    MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor = store;
            }
        }

        /// <summary>
        /// display the data locations of the project
        /// </summary>
        private void ProjectDataLocations()
        {
            // A null or empty location list is reported as an error, and the locations window is
            // not opened.
            if (pdMain.Pdp.DataLocs == null || pdMain.Pdp.DataLocs.Count <= 0)
            {
                MessageBox.Show(AllTexts.ERR_View_Empty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Cursor store = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // The locations window is modeless, so the cursor is put back as soon as it is
                // shown.
                FormDataLocations flView = new FormDataLocations(this, pdMain);
                AddOwnedForm(flView);
                flView.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = store;
            }
        }

        /// <summary>
        /// make a spread-sheet or CSV-format file of response texts
        /// </summary>
        private void ProjectOutputResponseTexts()
        {
            // The entry check runs before the license check, so an empty project returns without
            // touching the license.
            if (HasNoEntries())
                return;

            if (!LicensedNumber(3038))
                return;

            try
            {
                // dsDataSet stays null if OutputAllResponseTexts throws, and the save dialog is
                // then skipped.
                DataSet dsDataSet = null;
                EntryLog elOuput = new EntryLog(AllTexts.INF_Log_Scan, pdMain.Pdp.FullPath);

                Cursor store = Cursor;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The data set is filled through ref; a failure is shown at once and the
                    // cursor is still restored on the next line.
                    ProjectAllTexts.OutputAllResponseTexts(pdMain.Pdp, ref dsDataSet);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Cursor = store;

                if (dsDataSet != null)
                {
                    saveFileDialogOutputTexts.InitialDirectory = GetProjectDirectory();
                    // A default file name is offered only for a named project, as the project name
                    // plus the text-file suffix.
                    if (pdMain.Pdp.IsProjectNamed())
                        saveFileDialogOutputTexts.FileName = pdMain.Pdp.ProjectName + " " + AllTexts.CON_Text_File;
                    if (saveFileDialogOutputTexts.ShowDialog() == DialogResult.OK)
                    {
                        store = Cursor;
                        Cursor = Cursors.WaitCursor;
                        try
                        {
                            String strFullName = saveFileDialogOutputTexts.FileName;
                            // FilterIndex counts from 1, so the first filter writes an Excel
                            // workbook and opens it; any other filter writes CSV.
                            if (saveFileDialogOutputTexts.FilterIndex == 1)
                            {
                                OpenXMLHandling.CreateExcelDocument(dsDataSet, strFullName);
                                OpenXMLHandling.ViewFileInExcel(psMain, strFullName);
                            }
                            else
                            {
                                SpreadFileDetails sfdFile = new SpreadFileDetails(false)
                                {
                                    StrFullFileName = strFullName,
                                    ElLogSpread = elOuput,
                                    DsSpread = dsDataSet
                                };
                                // The CSV writer takes the table chosen by WhichWorksheet from the
                                // data set.
                                sfdFile.DtInUse = sfdFile.DsSpread.Tables[sfdFile.WhichWorksheet];
                                HandleSpread.SaveDataToCSV(sfdFile, CSVSaveType.RESPSONSE);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        Cursor = store;
                    }
                }
                // Only the CSV path is given this log, so a log window appears only when that
                // writer recorded something.
                if (elOuput.HasContents)
                {
                    FormLog flLog = new FormLog(this, elOuput);
                    AddOwnedForm(flLog);
                    flLog.Show();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
    }
}
