/*
 * Appends a file path as one new line to the recent-files file named by psMain.RecentFileComp,
 * creating the folder and the file when they don't exist yet.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    public class RecentList
    {
        /// <summary>
        /// A null path does nothing. Paths are never checked for duplicates, so the same path can
        /// appear many times. Errors are shown in a message box and not rethrown.
        /// </summary>
        public static void AddToRecentList(ProjectSettings psMain, string sFullPath)
        {
            if (sFullPath != null)
            {
                StreamWriter sWriter = null;
                try
                {
                    if (!(File.Exists(psMain.RecentFileComp)))
                    {
                        string sDirPath = Path.GetDirectoryName(psMain.RecentFileComp);
                        if (!(Directory.Exists(sDirPath)))
                        {
                            Directory.CreateDirectory(sDirPath);
                        }
                        // A new file starts with a UTF-8 byte order mark. An existing file is
                        // opened for appending, where StreamWriter writes no mark in the middle.
                        // Invalid characters do not throw, because the second flag is false.
                        sWriter = new StreamWriter(psMain.RecentFileComp, false, new UTF8Encoding(true, false));
                    }
                    else
                    {
                        sWriter = new StreamWriter(psMain.RecentFileComp, true, new UTF8Encoding(true, false));
                    }
                    if (sWriter != null)
                    {
                        sWriter.WriteLine(sFullPath);
                    }
                }
                catch (System.Exception exc)
                {
                    MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);

                }
                finally
                {
                    // Closing flushes the written line and runs on both the success path and the
                    // error path.
                    if (sWriter != null)
                    { sWriter.Close(); }
                }
            }
        }
    }
}
