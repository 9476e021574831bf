/*
 * Locks a tables file, copies its full current content into an archive file, releases the lock and
 * then saves the file through TablesFile.SaveQTF. It returns true only when the lock is obtained
 * and the save succeeds. Any exception is shown in an error message box and leads to false.
 */
namespace VeldaTro.Britenix.Program
{
    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;
    using System;
    using System.Windows.Forms;
    public class CodeSaveQTF
    {
        // Archive the current file, then save it.

        public static bool NowSaveQTF(Object Owner, ProjectSettings Ps, ProjectDetailsPortable Pdp, PurposeOfSTP Pos, TablesDetailsClassic tdc)
        {
            try
            {
                bool bAlreadyLocked = false;
                // Success is judged by tdc.HasBeenLocked afterwards rather than by the out value.
                TablesFile.LockTheQTF(tdc, null, out bAlreadyLocked);
                if (!tdc.HasBeenLocked)
                {
                    TablesFile.CloseTheQTF(tdc);
                    return false;
                }

                int iLength = (int)tdc.FileStreamQTF.Length;
                // An empty file produces no archive copy, but the save still runs.
                if (iLength > 0)
                {
                    byte[] buffer = new byte[iLength];

                    // Reading from position zero makes the archive copy hold the whole file,
                    // whatever the stream's position was after locking.
                    tdc.FileStreamQTF.Position = 0;
                    tdc.FileStreamQTF.Read(buffer, 0, iLength);

                    string strArchive = Archive.GetArchiveFileName(
                        Archive.GetArchiveFolder(Pdp), tdc.StrFullPath);

                    // FileMode.Create overwrites any existing archive file with the same name.
                    System.IO.FileStream FileStreamQTF = new System.IO.FileStream(
                        strArchive, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);

                    FileStreamQTF.Write(buffer, 0, iLength);
                    FileStreamQTF.Close();
                }

                // The lock is released before SaveQTF is given the same tdc.
                TablesFile.CloseTheQTF(tdc);

                if (!TablesFile.SaveQTF(Owner, Pdp, Ps, tdc))
                {
                    return false;
                }
                return true;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(
                    Ex.Message,
                    AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

    }
}
