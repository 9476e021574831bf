/*
 * Loads, checks, locks and saves a tables file held in a TablesDetailsClassic, and reports
 * problems through message boxes and a WpfLog dialog. LoadQTF opens the file for shared reading,
 * records its last write time, parses it and closes it again. On the first edit,
 * TablesHaveBeenChanged or TableHasBeenChanged calls LockTheQTF, which compares the file's current
 * write time with the recorded one and, if the file is unchanged, reopens it read-write to hold it
 * while editing. If the lock fails, UnableToLockTheQTF offers a reload. SaveQTF rewrites the file
 * and refreshes the recorded time, and CheckDataFilesBeforeRun validates the data file list before
 * a run.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    public class TablesFile
    {
        /// <summary>
        /// Returns false only when the file cannot be opened, or when the parser fails and sets
        /// DoNotOpen. Other parse failures and exceptions are logged and still return true with the
        /// tables marked Loaded. checkOnly only changes the heading of the log.
        /// </summary>
        static public bool LoadQTF(object Owner, ProjectDetailsPortable Pdp, ProjectSettings psMain, string strFileName, bool checkOnly, TablesDetailsClassic tdc)
        {
            tdc.StrFullPath = strFileName;

            // The UtcNow value is only a placeholder, because any failure in the try below returns
            // before dtLast is used.
            DateTime dtLast = DateTime.UtcNow;
            FileStream fileStreamQTF = null;
            try
            {
                // open file for reading, allow others to read too
                dtLast = File.GetLastWriteTimeUtc(strFileName);
                // FileShare.Read lets other programs read the file but not write it while it is
                // parsed.
                fileStreamQTF = new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception ex)
            {
                MessageBox.Show(strFileName + " " + AllTexts.ERR_File_PreOpen, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return (false);
            }
            tdc.DtLastChangedQTF = dtLast; // NB don't do this until first file check is made, so there is status report pair of editor window and library
            tdc.FileStreamQTF = fileStreamQTF;

            EntryLog ela = null;
            if (checkOnly)
            {
                ela = new EntryLog(AllTexts.INF_Log_LoadSaved, strFileName);
            }
            else
            {
                ela = new EntryLog(AllTexts.INF_Log_Load, strFileName);
            }
            try
            {
                try
                {
                    // This StreamReader constructor still detects a byte order mark, so files
                    // written by SaveQTF with a UTF-8 BOM are read as UTF-8 whatever
                    // Encoding.Default is.
                    StreamReader sr = new StreamReader(fileStreamQTF, Encoding.Default);
                    if (QTFParsingClass.LoadFromTablesFile(Pdp, ela, sr, tdc) == false)
                    {
                        // A parse failure without DoNotOpen falls through, so partly loaded tables
                        // are kept and marked Loaded.
                        if (tdc.DoNotOpen)
                        {
                            CloseTheQTF(tdc);
                            return (false);
                        }
                    }
                    tdc.Ftiut = FileTypeInUseTables.Loaded;
                }
                catch (Exception ex)
                {
                    ela.AddFault(strFileName, AllTexts.ERR_Scan_Fail, ex);
                }
                // The stream is closed after parsing whether or not it threw, so the file is not
                // held during editing until LockTheQTF reopens it.
                CloseTheQTF(tdc);

                if (ela.HasContents)
                {
                    WpfLog wl = new WpfLog(Pdp, psMain, ela, null);
                    // If Owner is not a Window, the log dialog opens without an owner.
                    Window windowOwner = Owner as Window;
                    if (windowOwner != null)
                    {
                        wl.Owner = windowOwner;
                    }
                    wl.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return (true);
        }

        /// <summary>
        /// Returns true when the checks log nothing. When the log has entries: with checkOnly, the
        /// log is shown and false is returned; otherwise the log is shown with a question, and true
        /// is returned only if the user accepts. An exception outside the inner check also returns
        /// false.
        /// </summary>
        static public bool CheckClassicTables(object Owner, ProjectDetailsPortable Pdp, ProjectSettings ps, bool checkOnly, TablesDetailsClassic tdc)
        {
            try
            {
                string strName = tdc.StrFullPath;
                EntryLog ela = new EntryLog(AllTexts.INF_Log_Scan, strName);
                try
                {
                    CheckTablesClass.CheckBuildTablesAll(ela, Pdp, tdc);
                }
                catch (Exception ex)
                {
                    ela.AddFault(strName, AllTexts.ERR_Check_Fail, ex);
                }

                if (ela.HasContents)
                {
                    if (checkOnly)
                    {
                        WpfLog wl = new WpfLog(Pdp, ps, ela, null);
                        Window windowOwner = Owner as Window;
                        if (windowOwner != null)
                        {
                            wl.Owner = windowOwner;
                        }
                        else
                        {
                            // With no owner window, Topmost keeps the dialog from opening behind
                            // other windows.
                            wl.Topmost = true;
                        }
                        wl.ShowDialog();
                        return (false);
                    }

                    //Checks table: shall we abort (default) or do we save the differences and build\ check only table\ check all and then run?
                    WpfLog wl2 = new WpfLog(Pdp, ps, ela, AllTexts.QUE_Save_Go);
                    Window windowOwner2 = Owner as Window;
                    if (windowOwner2 != null)
                    {
                        wl2.Owner = windowOwner2;
                    }
                    else
                    {
                        wl2.Topmost = true;
                    }
                    wl2.ShowDialog();
                    // DialogResult is nullable, so closing the dialog without accepting gives
                    // false or null, and both return false.
                    if (wl2.DialogResult == true)
                    {
                        return (true);
                    }
                    else
                    {
                        return (false);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// An exception from the data file check is shown and then ignored, so this returns true;
        /// only an explicit false from the check stops the run.
        /// </summary>
        static public bool CheckGlobalBeforeRun(ProjectDetailsPortable Pdp, TablesDetailsClassicGlobal tdcg)
        {
            try
            {
                bool bOk = CheckDataFilesBeforeRun(Pdp, tdcg);
                if (bOk == false)
                {
                    return (false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return (true);
        }

        /// <summary>
        /// Validates every name in StrRelativeDataNames. A type error stops at the first bad name.
        /// Missing files are all reported before returning false. As a side effect, IsDataAsCSV
        /// records whether the data is CSV.
        /// </summary>
        static public bool CheckDataFilesBeforeRun(ProjectDetailsPortable Pdp, TablesDetailsClassicGlobal tdcg)
        {
            // Resetting first means every early return leaves IsDataAsCSV false.
            tdcg.IsDataAsCSV = false;
            bool dataIsText = false;
            bool dataIsCsv = false;
            // An empty list is an error, not a pass.
            if (tdcg.StrRelativeDataNames.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Data_NoFiles, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return (false);
            }
            bool dataFilesMissing = false;
            foreach (string strData in tdcg.StrRelativeDataNames)
            {
                string s = strData;
                if (s.EndsWith(AllTexts.CON_Data_FixedLen))
                {
                    // The fixed-length suffix is removed, and the shortened name is what both type
                    // detection and the existence check below use.
                    s = s.Substring(0, s.Length - AllTexts.CON_Data_FixedLen.Length);
                }
                DataReadFileSubType subType;
                DataFileType dtx = DataGeneral.GetFileTypeFromName(s, out subType);
                // Reflect projects accept only RFStat files, so dataIsCsv stays false and
                // IsDataAsCSV ends false for them.
                if (Pdp.ProjectIsReflect)
                {
                    if (dtx != DataFileType.RFStat)
                    {
                        MessageBox.Show(AllTexts.ERR_Data_NotRecognised + Environment.NewLine + s, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        return (false);
                    }
                }
                else
                {
                    if (dtx == DataFileType.Dupli)
                    {
                        // Duplicate-type files must match the project format: one of the three
                        // binary subtypes when BinaryDataFormat is set, otherwise one of the two
                        // fixed-character subtypes.
                        if (Pdp.BinaryDataFormat)
                        {
                            if (subType != DataReadFileSubType.BDPcs && subType != DataReadFileSubType.BDTpc
                                && subType != DataReadFileSubType.BatPc)
                            {
                                MessageBox.Show(AllTexts.ERR_Data_NotBinary + Environment.NewLine + s, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                                return (false);
                            }
                        }
                        else
                        {
                            if (subType != DataReadFileSubType.fxdchar && subType != DataReadFileSubType.fxdcharWithEnds)
                            {
                                MessageBox.Show(AllTexts.ERR_Data_NotCharacter + Environment.NewLine + s, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                                return (false);
                            }
                        }
                        dataIsText = true;
                    }
                    else if (dtx == DataFileType.CSV)
                    {
                        dataIsCsv = true;
                    }
                    else
                    {
                        MessageBox.Show(AllTexts.ERR_Data_NotRecognised + Environment.NewLine + s, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        return (false);
                    }
                    // The flags build up across iterations. For example, if the first file is
                    // Dupli and the second is CSV, both are true on the second pass, and the error
                    // names the second file.
                    if (dataIsText && dataIsCsv)
                    {
                        MessageBox.Show(AllTexts.ERR_Data_Mixed + Environment.NewLine + s, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        return (false);
                    }
                }
                string strPath = GeneralProject.SetRelativeToProject(Pdp, s);
                // A missing file does not return at once, so the user sees every missing path in
                // turn.
                if (File.Exists(strPath) == false)
                {
                    MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + strPath, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    dataFilesMissing = true;
                }
            }
            tdcg.IsDataAsCSV = dataIsCsv;
            if (dataFilesMissing)
            {
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Locking is attempted only once per session. The guard skips it for clipboard tables, for
        /// tables already locked or already failed, and for tables with no path. Returns false only
        /// when a reload was requested, so the caller should drop the change. Otherwise the change
        /// event is posted, even if locking failed and the user declined the reload.
        /// </summary>
        public static bool TablesHaveBeenChanged(TablesDetailsClassic tdc, Window windowOwner)
        {
            if (tdc.IsClipboard == false && tdc.HasBeenLocked == false && tdc.HasFailedToLock == false
                && tdc.StrFullPath != null)
            {
                bool ReloadRequested;
                LockTheQTF(tdc, windowOwner, out ReloadRequested);
                if (ReloadRequested)
                {
                    return (false);
                }
                // LockTheQTF can leave the file unlocked without asking for a reload: when the
                // file was modified and there is no owner window, or when the reopen threw. In
                // those cases the user is asked here.
                if (tdc.HasBeenLocked == false)
                {
                    UnableToLockTheQTF(tdc, out ReloadRequested);
                    if (ReloadRequested)
                    {
                        return (false);
                    }
                }
            }
            tdc.TablesChangedPostEvent(true, windowOwner);
            return (true);
        }

        /// <summary>
        /// Follows the same lock sequence as TablesHaveBeenChanged, but posts a change event for
        /// the single table passed in and returns nothing.
        /// </summary>
        public static void TableHasBeenChanged(TablesDetailsClassic tdc, Window windowOwner, TableClassic tcChanged)
        {
            if (tdc.IsClipboard == false && tdc.HasBeenLocked == false && tdc.HasFailedToLock == false
                && tdc.StrFullPath != null)
            {
                bool ReloadRequested;
                LockTheQTF(tdc, windowOwner, out ReloadRequested);
                if (ReloadRequested)
                {
                    return;
                }
                if (tdc.HasBeenLocked == false)
                {
                    UnableToLockTheQTF(tdc, out ReloadRequested);
                    if (ReloadRequested)
                    {
                        return;
                    }
                }
            }
            tdc.TableChangedPostEvent(windowOwner, tcChanged);
        }

        /// <summary>
        /// When the file's write time is newer than the recorded one, this marks the lock as failed
        /// and reports it. It asks for a reload only when there is an owner window. Otherwise it
        /// reopens the file read-write with FileShare.Read, so other programs can read it but not
        /// write it until CloseTheQTF. If the reopen throws, the flags are left unchanged.
        /// </summary>
        static public void LockTheQTF(TablesDetailsClassic tdc, Window windowOwner, out bool ReloadRequested)
        {
            //There are two main cases: 1, we opened the QTF to allow quick checking of run; 2, we have opened because we are lookng for changes
            //Care is needed just before asking for approval to change the table, that the file has not changed since we opened it, and become locked

            ReloadRequested = false;
            try
            {
                if (tdc.IsClipboard == false && tdc.HasBeenLocked == false && tdc.HasFailedToLock == false
                    && tdc.StrFullPath != null)
                {
                    // This releases any read stream still held from loading before the write time
                    // is checked and the file is reopened.
                    CloseTheQTF(tdc);

                    try
                    {
                        DateTime dtNow = File.GetLastWriteTimeUtc(tdc.StrFullPath);
                        // A strictly greater test means an equal time counts as unchanged. SaveQTF
                        // refreshes DtLastChangedQTF, so the program's own save is not taken for
                        // an outside change.
                        if (dtNow > tdc.DtLastChangedQTF)
                        {
                            tdc.HasFailedToLock = true;
                            MessageBox.Show(tdc.StrFullPath + " " + AllTexts.ERR_File_Modified, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            if (windowOwner != null)
                            {
                                tdc.ReloadRequestedPostEvent();
                                ReloadRequested = true;
                            }
                        }
                        else
                        {
                            tdc.FileStreamQTF = new FileStream(tdc.StrFullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                            tdc.HasBeenLocked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(tdc.StrFullPath + " " + AllTexts.ERR_File_PreLock, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return;
        }

        /// <summary>
        /// Setting HasFailedToLock stops later edits from retrying the lock or asking again. Yes
        /// posts the reload event; No shows the no-save error.
        /// </summary>
        static private void UnableToLockTheQTF(TablesDetailsClassic tdc, out bool ReloadRequested)
        {
            ReloadRequested = false;
            tdc.HasFailedToLock = true;
            if (MessageBox.Show(AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                tdc.ReloadRequestedPostEvent();
                ReloadRequested = true;
                return;
            }
            MessageBox.Show(AllTexts.ERR_File_NoSave, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        /// <summary>
        /// Does nothing when no stream is held, and in that case the lock flags keep their values.
        /// After closing a stream, both flags are cleared, so the next edit tries to lock again.
        /// </summary>
        static public void CloseTheQTF(TablesDetailsClassic tdc)
        {
            try
            {
                if (tdc.FileStreamQTF == null)
                {
                    return;
                }
                ((FileStream)tdc.FileStreamQTF).Close();
                tdc.FileStreamQTF = null;
                tdc.HasBeenLocked = false;
                tdc.HasFailedToLock = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return;
        }

        /// <summary>
        /// Sets the global name to the file name part of the path and the creator to the project
        /// name, then overwrites the whole file in UTF-8 with a byte order mark. Returns false only
        /// if the writer cannot be created. Serialisation faults are logged, the writer is still
        /// closed, and true is returned.
        /// </summary>
        static public bool SaveQTF(object Owner, ProjectDetailsPortable Pdp, ProjectSettings psMain, TablesDetailsClassic tdc)
        {
            string fileName = tdc.StrFullPath;

            tdc.StrGlobalName = Path.GetFileName(tdc.StrFullPath);
            tdc.StrCreatorProject = Pdp.ProjectName;

            StreamWriter sw;
            try
            {
                // In UTF8Encoding(true, false), the first argument writes the BOM and the second
                // turns off exceptions on invalid bytes. Passing false for append truncates any
                // existing contents.
                sw = new StreamWriter(fileName, false, new UTF8Encoding(true, false));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return (false);
            }

            EntryLog ela = new EntryLog(AllTexts.INF_Log_Save, fileName);
            try
            {
                QTFParsingClass.SaveToTablesFile(Pdp, sw, tdc);
            }
            catch (Exception ex)
            {
                ela.AddFault(fileName, AllTexts.ERR_Save_Fail, ex);
            }
            sw.Close();
            tdc.DtLastChangedQTF = File.GetLastWriteTimeUtc(fileName); // NB don't do this until after save, so there is status report pair of editor window and library

            if (ela.HasContents)
            {
                WpfLog wl = new WpfLog(Pdp, psMain, ela, null);
                Window windowOwner = Owner as Window;
                if (windowOwner != null)
                {
                    wl.Owner = windowOwner;
                }
                else
                {
                    wl.Topmost = true;
                }
                wl.ShowDialog();
            }
            return (true);
        }
    }
}
