/*
 * Builds and converts the stored project settings, where colours, fonts and list-view column
 * widths are kept as plain strings on ProjectSettings rather than as drawing objects. Create fills
 * a new settings object with default colours and with the folder and file paths the program uses.
 * The Store methods write "A,R,G,B" or "Name,Size" strings, and the Get methods turn those strings
 * back into Color and Font values, with font family and size read through
 * WpfHandleProjectSettings. The list-view pair writes column widths to a comma-separated string
 * and applies such a string back to a ListView.
 */
namespace VeldaTro.Britenix.Program
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;

    /// <summary>
    /// This is used to modify and restore the ProjectSettings Fields
    /// They are handled in a Serialized fashion to overcome problems transferring from other platforms
    /// </summary>
    public class HandleProjectSettings
    {
        /// <summary>
        /// Initially Create the project Settings (for top of publishing the EXE)
        /// </summary>
        /// <returns></returns>
        public static ProjectSettings Create()
        {
            ProjectSettings psLocal = new ProjectSettings();

            // Some defaults
            StoreColorHighlight(psLocal, SystemColors.Info);
            StoreColorFaulty(psLocal, SystemColors.Highlight);
            StoreColourProgram(psLocal, SystemColors.GrayText);

            // Any exception from the folder lookups below is swallowed, so the caller always gets
            // an object back. The colours set above are always present; paths assigned before a
            // failure keep their values, and the rest keep whatever ProjectSettings starts with.
            try
            {
                // Here Only place to define Constants that must appear in the EXE
                string sRootName = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AllTexts.CON_Author_Name);
                // Per-user settings go under the roaming application-data folder. The shared
                // recent-composition list goes under the machine-wide CommonApplicationData
                // folder. Both use a subfolder named by CON_Author_Name.
                string sRootNameMachine = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AllTexts.CON_Author_Name);

                // There needs to be settings available always even if the User Folder is disabled
                psLocal.SettingsFolder = sRootName;
                // Path.ChangeExtension replaces whatever follows the last dot of the combined
                // name. For example, a short name "Ab" and a settings name "Cfg" would give
                // SettingsFolder\Ab Cfg.xml.
                psLocal.SettingsFullName = Path.ChangeExtension(Path.Combine(psLocal.SettingsFolder, AllTexts.CON_Program_Short + " " + AllTexts.CON_Settings_Filename), ".xml");

                psLocal.RecentFolderComp = sRootNameMachine;
                // The recent-composition list is always a .txt file in the machine-wide folder,
                // whichever branch below is taken.
                psLocal.RecentFileComp = Path.ChangeExtension(Path.Combine(sRootNameMachine, AllTexts.CON_Project_RecentComp), ".txt");

                string folderNew = AllTexts.CON_Project_Folder;
                // When the configured project folder exists, it holds both the projects and the
                // recent-files list. Otherwise projects default to the user's Personal (documents)
                // folder and the recent-files list moves to the machine-wide folder.
                if (Directory.Exists(folderNew))
                {
                    psLocal.ProjectFolder = folderNew;
                    psLocal.RecentFolder = folderNew;
                    psLocal.RecentFile = Path.ChangeExtension(Path.Combine(psLocal.RecentFolder, AllTexts.CON_Project_Recent), ".txt");
                }
                else
                {
                    psLocal.ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    psLocal.RecentFolder = sRootNameMachine;
                    psLocal.RecentFile = Path.ChangeExtension(Path.Combine(psLocal.RecentFolder, AllTexts.CON_Project_Recent), ".txt");
                }
            }
            catch
            {
            }

            return psLocal;
        }

        #region Fonts
        /// <summary>
        /// Convert the Font into a string to store
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <param name="font">Font to Convert</param>
        private static void StoreFontGeneral(ProjectSettings ps, Font font)
        {
            // A null font stores an empty string rather than throwing.
            if (font != null)
            {
                // Stored as the name and point size joined by a comma; for example, a 9-point font
                // named Serif gives "Serif,9".
                ps.FontGeneralAsString = font.Name + "," + font.SizeInPoints.ToString();
            }
            else
                ps.FontGeneralAsString = "";
        }
        /// <summary>
        /// Builds a new Font at the unscaled size from the family and size that
        /// WpfHandleProjectSettings reads from the settings. GetFontGeneralScaled below differs
        /// only in asking for the scaled size.
        /// </summary>
        public static Font GetFontGeneral(ProjectSettings ps)
        {
            return new Font(WpfHandleProjectSettings.GetFontFamilyGeneralAsString(ps), (float)WpfHandleProjectSettings.GetFontSizeGeneral(ps));
        }
        /// <summary>
        /// Get the Font for Normal Use
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <returns>Return it</returns>
        public static Font GetFontGeneralScaled(ProjectSettings ps)
        {
            return new Font(WpfHandleProjectSettings.GetFontFamilyGeneralAsString(ps), (float)WpfHandleProjectSettings.GetFontSizeGeneralScaled(ps));
        }
        /// <summary>
        /// Convert the Font into a string to store
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <param name="font">Font to Convert</param>
        private static void StoreFontListView(ProjectSettings ps, Font font)
        {
            ps.FontListViewAsString = font.Name + "," + font.SizeInPoints.ToString();
        }
        /// <summary>
        /// Get the Font for the ListView
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <returns>Return it</returns>
        public static Font GetFontListView(ProjectSettings ps)
        {
            // Each call creates a new Font, so every caller gets its own instance.
            return new Font(WpfHandleProjectSettings.GetFontFamilyListViewAsString(ps), (float)WpfHandleProjectSettings.GetFontSizeListView(ps));
        }
        #endregion

        #region Colours
        /// <summary>
        /// Convert the Color into a string to store
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <param name="color">Colour to Convert</param>
        private static void StoreColorHighlight(ProjectSettings ps, Color color)
        {
            // Stored as alpha, red, green and blue in decimal, in that order; for example, opaque
            // pure red becomes "255,255,0,0". The Get methods below read the same order.
            ps.ColorHighlightAsString = color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }
        /// <summary>
        /// Get the Colour for Highlighting
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <returns>Return it</returns>
        public static Color GetColorHighlight(ProjectSettings ps)
        {
            // The string needs at least four comma-separated values from 0 to 255. A missing part
            // or an out-of-range value makes the index or Convert.ToByte throw, and nothing here
            // catches it.
            string[] args = ps.ColorHighlightAsString.Split(',');
            return Color.FromArgb(Convert.ToByte(args[0]), Convert.ToByte(args[1]), Convert.ToByte(args[2]), Convert.ToByte(args[3]));
        }
        /// <summary>
        /// Convert the Color into a string to store
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <param name="color">Colour to Convert</param>
        private static void StoreColorFaulty(ProjectSettings ps, Color color)
        {
            ps.ColorFaultyAsString = color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }
        /// <summary>
        /// Get the Colour for Faults
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <returns>Return it</returns>
        public static Color GetColorFaulty(ProjectSettings ps)
        {
            // Uses the same four-part A,R,G,B format as the highlight colour, with the same
            // failure on a malformed string.
            string[] args = ps.ColorFaultyAsString.Split(',');
            return Color.FromArgb(Convert.ToByte(args[0]), Convert.ToByte(args[1]), Convert.ToByte(args[2]), Convert.ToByte(args[3]));
        }
        /// <summary>
        /// Convert the Color into a string to store
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <param name="color">Colour to Convert</param>
        private static void StoreColourProgram(ProjectSettings ps, Color color)
        {
            ps.ColorProgramAsString = color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }
        /// <summary>
        /// Get the Colour for the Programming text
        /// </summary>
        /// <param name="ps">Project Settings</param>
        /// <returns></returns>
        public static Color GetColourProgram(ProjectSettings ps)
        {
            // Reads the A,R,G,B string written by StoreColourProgram, which Create fills with the
            // GrayText system colour.
            string[] args = ps.ColorProgramAsString.Split(',');
            return Color.FromArgb(Convert.ToByte(args[0]), Convert.ToByte(args[1]), Convert.ToByte(args[2]), Convert.ToByte(args[3]));
        }
        #endregion

        #region ListViews
        /// <summary>
        /// Always produces twelve slots separated by eleven commas, indexed by column position.
        /// Columns from index 12 up are ignored, and slots with no column stay empty. For widths
        /// 120, 0 and 80 the result is "120,,80" followed by nine more commas.
        /// </summary>
        public static string GetMainWindowWidths(ListView lv)
        {
            // Use a strings, Though we need to know how many strings we need first
            int[] array = new int[12];
            // Get them from the Windows
            foreach (ColumnHeader dinfo in lv.Columns)
            {
                int ColumnIdentifier = dinfo.Index;
                if (ColumnIdentifier < 12)
                    array[ColumnIdentifier] = dinfo.Width;
            }

            // Store them in the Array
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < 12; i++)
            {
                // A zero or negative width is written as an empty slot, which SetMainWindowWidths
                // later skips.
                if (array[i] > 0)
                    sb.Append(array[i].ToString());
                if (i < 11)
                    sb.Append(',');
            }
            return sb.ToString();
        }
        /// <summary>
        /// Reverses GetMainWindowWidths: empty or unparsable entries leave that column's width
        /// unchanged, and each parsed width is capped at 500. A non-empty entry whose position has
        /// no matching column makes the indexer throw. The catch reports that in a message box, and
        /// widths already applied stay set.
        /// </summary>
        public static void SetMainWindowWidths(ListView lv, string strWidths)
        {
            try
            {
                // A null or blank string leaves all widths as they are.
                if (string.IsNullOrWhiteSpace(strWidths)) 
                    return;

                string[] array = strWidths.Split(',');
                for (int i = 0; i < array.Length; i++)
                {
                    if (string.IsNullOrWhiteSpace(array[i]))
                        continue;

                    int j;
                    if (int.TryParse(array[i], out j))
                    {
                        if (j > 500)
                            j = 500;
                        lv.Columns[i].Width = j;
                    }
                }
            }
            catch (Exception exErr)
            {
                MessageBox.Show(exErr.Message,
                    AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
