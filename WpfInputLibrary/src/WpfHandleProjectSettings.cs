/*
 * Builds, reads and writes a ProjectSettings object for a WPF program, keeping fonts and colours
 * in it as comma-joined strings and converting them back to WPF FontFamily, size and Color values
 * on demand. Create fills in defaults from the system fonts and colours and works out the
 * settings, project and recent-file paths. LoadSettings starts from Create and, if an XML settings
 * file exists, replaces the object with the deserialized one while keeping the computed settings
 * location. SaveSettings serializes the object back to that location and reports failure by
 * returning the exception rather than throwing. The font getters fall back to defaults when a
 * stored string is missing or unreadable, while the colour getters have no fallback.
 */
using System;
using System.IO;

using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{

    public class WpfHandleProjectSettings
    {
        /// <summary>
        /// Returns a fully defaulted object; any exception while building paths is swallowed, so
        /// the path properties set before the failing step keep their values and the rest stay as
        /// the constructor left them.
        /// </summary>
        public static ProjectSettings Create()
        {
            ProjectSettings ps = new ProjectSettings();

            // Both the general and list-view fonts start as the system message font at 9 points,
            // which is also the size the getters fall back to.
            StoreFontGeneral(ps, System.Windows.SystemFonts.MessageFontFamily, 9D);

            StoreFontListView(ps, System.Windows.SystemFonts.MessageFontFamily, 9D);

            StoreColorHighlight(ps, System.Windows.SystemColors.InfoColor);

            StoreColorFaulty(ps, System.Windows.SystemColors.HighlightColor);

            StoreColourProgram(ps, System.Windows.SystemColors.GrayTextColor);

            try
            {
                // Per-user application data holds the settings file, while the machine-wide common
                // application data holds the shared recent-file list.
                string sHomeData = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AllTexts.CON_Author_Name);
                string sCoreData = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AllTexts.CON_Author_Name);

                ps.SettingsFolder = sHomeData;
                // ChangeExtension replaces whatever extension the combined name ends with, so the
                // settings file always ends in .xml.
                ps.SettingsFullName = Path.ChangeExtension(Path.Combine(ps.SettingsFolder, AllTexts.CON_Program_Short + " " + AllTexts.CON_Settings_Filename), ".xml");

                ps.RecentFolderComp = sCoreData;
                ps.RecentFileComp = Path.ChangeExtension(Path.Combine(ps.RecentFolderComp, AllTexts.CON_Project_RecentComp), ".txt");


                string sRoomKeyFolder = AllTexts.CON_Project_Folder;

                // When the configured project folder exists it serves as both the project and
                // recent folder; a relative value is resolved against the current working
                // directory.
                if (Directory.Exists(sRoomKeyFolder))
                {
                  ps.ProjectFolder = sRoomKeyFolder;
                  ps.RecentFolder = sRoomKeyFolder;
                  ps.RecentFile = Path.ChangeExtension(Path.Combine(ps.RecentFolder, AllTexts.CON_Project_Recent), ".txt");
                }
                else
                {
                  // Without that folder, projects default to the user's documents folder and the
                  // recent list goes to the shared common data folder.
                  ps.ProjectFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                  ps.RecentFolder = sCoreData;
                  ps.RecentFile = Path.ChangeExtension(Path.Combine(ps.RecentFolder, AllTexts.CON_Project_Recent), ".txt");
                }


            }
            catch
            {

            }

            return ps;
        }

        /// <summary>
        /// Stores "family,size" only when both are usable, so a null family or a zero or negative
        /// size leaves the previous value untouched; for a family F and size 9 the string is "F,9".
        /// </summary>
        public static void StoreFontGeneral(ProjectSettings ps, FontFamily ff, double Size)
        {
            if (ff != null && Size > 0.0)
            {
                ps.FontGeneralAsString = (ff == null ? null : ff.ToString()) + "," + Size.ToString();
            }
        }
        public static FontFamily GetFontFamilyGeneral(ProjectSettings ps)
        {
            return new FontFamily(GetFontFamilyGeneralAsString(ps));
        }
        /// <summary>
        /// Takes the text before the first comma; an empty or whitespace-only string yields the
        /// system message font name.
        /// </summary>
        public static string GetFontFamilyGeneralAsString(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontGeneralAsString))
                {
                    return ps.FontGeneralAsString.Split(',')[0];
                }
            }
            catch
            {

            }
            return SystemFonts.MessageFontFamily.ToString();
        }
        /// <summary>
        /// Reads the text after the first comma as a number; if it is absent or fails to parse, the
        /// catch swallows the error and 9 is returned.
        /// </summary>
        public static double GetFontSizeGeneral(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontGeneralAsString))
                {
                    return Convert.ToDouble(ps.FontGeneralAsString.Split(',')[1]);
                }
            }
            catch
            {

            }

            return 9D;
        }

        /// <summary>
        /// Multiplies the stored size by the settings' DPI scale, so a stored 9 with a scale of
        /// 1.25 gives 11.25, and the fallback gives the same result.
        /// </summary>
        public static double GetFontSizeGeneralScaled(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontGeneralAsString))
                {
                    return Convert.ToDouble(ps.FontGeneralAsString.Split(',')[1]) * ps.DpiScale;
                }
            }
            catch
            {

            }

            return 9D * ps.DpiScale;
        }

        /// <summary>
        /// Same "family,size" format as the general font, kept in its own property so the list view
        /// can differ.
        /// </summary>
        public static void StoreFontListView(ProjectSettings ps, FontFamily ff, double Size)
        {
            if (ff != null && Size > 0.0)
            {
                ps.FontListViewAsString = (ff == null ? null : ff.ToString()) + "," + Size.ToString();
            }
        }
        public static FontFamily GetFontFamilyListView(ProjectSettings ps)
        {
            return new FontFamily(GetFontFamilyListViewAsString(ps));
        }
        /// <summary>
        /// Falls back to the system message font name just like the general font getter.
        /// </summary>
        public static string GetFontFamilyListViewAsString(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontListViewAsString))
                {
                    return ps.FontListViewAsString.Split(',')[0];
                }
            }
            catch
            {

            }
            return SystemFonts.MessageFontFamily.ToString();
        }
        /// <summary>
        /// A missing or unreadable size falls back to 9 points.
        /// </summary>
        public static double GetFontSizeListView(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontListViewAsString))
                {
                    return Convert.ToDouble(ps.FontListViewAsString.Split(',')[1]);
                }
            }
            catch
            {

            }

            return 9D;
        }
        /// <summary>
        /// Applies the DPI scale to the stored size or to the 9-point fallback.
        /// </summary>
        public static double GetFontSizeListViewScaled(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontListViewAsString))
                {
                    return Convert.ToDouble(ps.FontListViewAsString.Split(',')[1]) * ps.DpiScale;
                }
            }
            catch
            {

            }

            return 9D * ps.DpiScale;
        }

        /// <summary>
        /// Separate WPF-specific font setting; when it is unset, the WPF getters fall back to the
        /// general font values.
        /// </summary>
        public static void StoreFontGeneralWpf(ProjectSettings ps, FontFamily ff, double Size)
        {
            if (ff != null && Size > 0.0)
            {
                ps.FontGeneralAsStringWpf = (ff == null ? null : ff.ToString()) + "," + Size.ToString();
            }
        }
        public static FontFamily GetFontFamilyGeneralWpf(ProjectSettings ps)
        {
            return new FontFamily(GetFontFamilyGeneralAsStringWpf(ps));
        }
        /// <summary>
        /// Delegates to the general getter when no WPF value is stored, so the fallback chain ends
        /// at the system message font.
        /// </summary>
        public static string GetFontFamilyGeneralAsStringWpf(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontGeneralAsStringWpf))
                {
                    return ps.FontGeneralAsStringWpf.Split(',')[0];
                }
            }
            catch
            {

            }
            return GetFontFamilyGeneralAsString(ps);
        }
        /// <summary>
        /// Converts points to WPF device-independent units at 96 per inch, so a stored 9 becomes 9
        /// * 96 / 72 = 12.
        /// </summary>
        public static double GetFontSizeGeneralWpf(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontGeneralAsStringWpf))
                {
                    return Convert.ToDouble(ps.FontGeneralAsStringWpf.Split(',')[1]) * 96.0 / 72.0;
                }
            }
            catch
            {

            }

            // The fallback converts the general size in the same way, so the default 9 points also
            // gives 12.
            return GetFontSizeGeneral(ps) * 96.0 / 72.0;
        }

        /// <summary>
        /// Computes the same point-to-unit conversion as GetFontSizeGeneralWpf and does not
        /// multiply by the DPI scale.
        /// </summary>
        public static double GetFontSizeGeneralScaledWpf(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontGeneralAsStringWpf))
                {
                    return Convert.ToDouble(ps.FontGeneralAsStringWpf.Split(',')[1]) * 96.0 / 72.0;
                }
            }
            catch
            {

            }

            return GetFontSizeGeneral(ps) * 96.0 / 72.0;
        }

        /// <summary>
        /// WPF-specific list-view font, stored in the same "family,size" form.
        /// </summary>
        public static void StoreFontListViewWpf(ProjectSettings ps, FontFamily ff, double Size)
        {
            if (ff != null && Size > 0.0)
            {
                ps.FontListViewAsStringWpf = (ff == null ? null : ff.ToString()) + "," + Size.ToString();
            }
        }
        public static FontFamily GetFontFamilyListViewWpf(ProjectSettings ps)
        {
            return new FontFamily(GetFontFamilyListViewAsStringWpf(ps));
        }
        /// <summary>
        /// With no WPF value stored, the list-view family comes from the plain list-view setting.
        /// </summary>
        public static string GetFontFamilyListViewAsStringWpf(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontListViewAsStringWpf))
                {
                    return ps.FontListViewAsStringWpf.Split(',')[0];
                }
            }
            catch
            {

            }
            return GetFontFamilyListViewAsString(ps);
        }
        /// <summary>
        /// Converts the stored or fallback list-view size from points to WPF units by 96/72.
        /// </summary>
        public static double GetFontSizeListViewWpf(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontListViewAsStringWpf))
                {
                    return Convert.ToDouble(ps.FontListViewAsStringWpf.Split(',')[1]) * 96.0 / 72.0;
                }
            }
            catch
            {

            }

            return GetFontSizeListView(ps) * 96.0 / 72.0;
        }
        public static double GetFontSizeListViewScaledWpf(ProjectSettings ps)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(ps.FontListViewAsStringWpf))
                {
                    return Convert.ToDouble(ps.FontListViewAsStringWpf.Split(',')[1]) * 96.0 / 72.0;
                }
            }
            catch
            {

            }

            return GetFontSizeListView(ps) * 96.0 / 72.0;
        }

        /// <summary>
        /// Writes the channels in A,R,G,B order as decimal bytes, for example "255,10,20,30".
        /// </summary>
        public static void StoreColorHighlight(ProjectSettings ps, Color color)
        {
            ps.ColorHighlightAsString = color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }
        /// <summary>
        /// Has no try block, so a null string, fewer than four parts or a value outside 0 to 255
        /// throws to the caller.
        /// </summary>
        public static Color GetColorHighlight(ProjectSettings ps)
        {
            string[] sItems = ps.ColorHighlightAsString.Split(',');
            return Color.FromArgb(Convert.ToByte(sItems[0]), Convert.ToByte(sItems[1]), Convert.ToByte(sItems[2]), Convert.ToByte(sItems[3]));


        }

        /// <summary>
        /// Same A,R,G,B encoding as the highlight colour.
        /// </summary>
        public static void StoreColorFaulty(ProjectSettings ps, Color color)
        {
            ps.ColorFaultyAsString = color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }
        /// <summary>
        /// Parses the four channels back in the order they were written and throws on malformed
        /// input.
        /// </summary>
        public static Color GetColorFaulty(ProjectSettings ps)
        {
            string[] sItems = ps.ColorFaultyAsString.Split(',');
            return Color.FromArgb(Convert.ToByte(sItems[0]), Convert.ToByte(sItems[1]), Convert.ToByte(sItems[2]), Convert.ToByte(sItems[3]));


        }

        /// <summary>
        /// Same A,R,G,B encoding, kept in the program colour property.
        /// </summary>
        public static void StoreColourProgram(ProjectSettings ps, Color color)
        {
            ps.ColorProgramAsString = color.A.ToString() + "," + color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }
        /// <summary>
        /// Like the other colour getters, relies on the string written by the matching store
        /// method.
        /// </summary>
        public static Color GetColourProgram(ProjectSettings ps)
        {
            string[] sItems = ps.ColorProgramAsString.Split(',');
            return Color.FromArgb(Convert.ToByte(sItems[0]), Convert.ToByte(sItems[1]), Convert.ToByte(sItems[2]), Convert.ToByte(sItems[3]));


        }

        public static ProjectSettings LoadSettings()
        {
            //filename fixed 
            ProjectSettings ps = Create();

            //folder
            string sDefaultFolder = ps.SettingsFolder;
            // The file location is captured from Create before deserialization, because the loaded
            // object would otherwise carry whatever location was saved in the file.
            string sDefaultFile = ps.SettingsFullName;

            if (!Directory.Exists(ps.SettingsFolder))
            {
                // Creating the folder here means a later SaveSettings can open its file, since
                // SaveSettings itself creates only the shared recent folder.
                Directory.CreateDirectory(ps.SettingsFolder);
            }
            if (!Directory.Exists(ps.SettingsFolder))
            {
                // If the folder still does not exist, the defaults are returned without trying to
                // read a file.
                return ps;
            }


            //read local file
            if (File.Exists(ps.SettingsFullName))
            {
                FileStream fs = null;
                XmlTextReader r = null;
                try
                {
                    fs = new FileStream(ps.SettingsFullName, FileMode.Open, FileAccess.Read);
                    r = new XmlTextReader(fs);
                    //serializer
                    XmlSerializer ser = new XmlSerializer(ps.GetType());
                    // On success the deserialized object replaces the defaults entirely; if
                    // deserialization throws, ps is still the object from Create.
                    ps = (ProjectSettings)ser.Deserialize(r);

                    // The folder is derived from the stored file path rather than read from the
                    // file; Path.GetDirectoryName of a null path gives null.
                    ps.RecentFolder = Path.GetDirectoryName(ps.RecentFile);  //avoid timing issues when writing/reading to different PCs

                    if (ps.RecentFileComp != null)
                    {
                        ps.RecentFolderComp = Path.GetDirectoryName(ps.RecentFileComp);  //avoid timing issues when writing/reading to different PCs
                    }
                    else
                    {
                        // Settings files without a shared recent file get the same default
                        // common-data location that Create computes.
                        string sCoreData = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AllTexts.CON_Author_Name);
                        ps.RecentFolderComp = sCoreData;
                        ps.RecentFileComp = Path.ChangeExtension(Path.Combine(sCoreData, AllTexts.CON_Project_RecentComp), ".txt");
                    }



                }
                catch (Exception me)
                {

                    // Read errors are shown to the user instead of thrown, and loading continues
                    // with whichever object ps holds at that point.
                    MessageBox.Show(me.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                finally
                {
                    if (r != null)
                    {
                        // Closing the XmlTextReader also closes the stream it wraps, so fs is
                        // cleared to avoid a second close.
                        r.Close();
                        fs = null;
                    }

                    if (fs != null)
                    {
                        fs.Close();
                    }
                }

            }
            // Restores the computed settings location over whatever the file contained, so the
            // file cannot point itself elsewhere.
            ps.SettingsFolder = sDefaultFolder;
            ps.SettingsFullName = sDefaultFile;

            return ps;
        }

        /// <summary>
        /// Returns null on success, otherwise the exception from opening or serializing; it never
        /// shows a message itself.
        /// </summary>
        public static Exception SaveSettings(ProjectSettings psNew)
        {
            Exception resultEx = null;
            FileStream fw = null;
            XmlTextWriter w = null;


            try
            {
                //safety
                psNew.RecentFolder = Path.GetDirectoryName(psNew.RecentFile);  //avoid timing issues when writing/reading to different PCs

                // Failures in this preparation block are ignored so that saving the settings file
                // is still attempted.
                if (!Directory.Exists(psNew.RecentFolderComp))
                {
                    Directory.CreateDirectory(psNew.RecentFolderComp);
                }
            }
            catch
            {
            }

            try
            {

                // FileMode.Create overwrites an existing file; if the settings folder does not
                // exist, the exception comes back as the result.
                fw = new FileStream(psNew.SettingsFullName, FileMode.Create, FileAccess.Write);
                w = new XmlTextWriter(fw, System.Text.Encoding.UTF8);
                // Indented output keeps the XML file readable in a text editor.
                w.Formatting = Formatting.Indented;

                XmlSerializer serializer = new XmlSerializer(psNew.GetType());

                serializer.Serialize(w, psNew);

            }
            catch (Exception xe)
            {
                resultEx = xe;

            }
            finally
            {

                // As in LoadSettings, closing the writer closes the wrapped stream, so fw is
                // cleared to avoid closing it twice.
                if (w != null)
                {
                    w.Close();
                    fw = null;
                }
                if (fw != null)
                {
                    fw.Close();
                }

            }

            return resultEx;
        }


    }


}
