using System.Drawing;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The user's program settings (folders, recent lists, fonts, colours, helper programs), saved as XML
    /// by WpfHandleProjectSettings.SaveSettings and read back by its LoadSettings
    /// </summary>
    public class ProjectSettings
    {
        /// <summary>
        /// Folder of the user's settings file
        /// </summary>
        [XmlElement]
        public string SettingsFolder { get; set; }
        /// <summary>
        /// Full name of the user's settings file
        /// </summary>
        [XmlElement]
        public string SettingsFullName { get; set; }
        /// <summary>
        /// Folder where projects are opened first
        /// </summary>
        [XmlElement]
        public string ProjectFolder { get; set; }
        /// <summary>
        /// Folder of the list of recent projects
        /// </summary>
        [XmlElement]
        public string RecentFolder { get; set; }
        /// <summary>
        /// List of recent projects
        /// </summary>
        [XmlElement]
        public string RecentFile { get; set; }
        /// <summary>
        /// Folder of the computer-wide list of recent projects
        /// </summary>
        [XmlElement]
        public string RecentFolderComp { get; set; }
        /// <summary>
        /// Computer-wide list of recent projects
        /// </summary>
        [XmlElement]
        public string RecentFileComp { get; set; }
        /// <summary>
        /// General font as "family,size"
        /// </summary>
        [XmlElement]
        public string FontGeneralAsString { get; set; }
        /// <summary>
        /// List font as "family,size"
        /// </summary>
        [XmlElement]
        public string FontListViewAsString { get; set; }
        /// <summary>
        /// General font of WPF windows as "family,size"
        /// </summary>
        [XmlElement]
        public string FontGeneralAsStringWpf { get; set; }
        /// <summary>
        /// List font of WPF windows as "family,size"
        /// </summary>
        [XmlElement]
        public string FontListViewAsStringWpf { get; set; }
        /// <summary>
        /// Highlight colour as "A,R,G,B"
        /// </summary>
        [XmlElement]
        public string ColorHighlightAsString { get; set; }
        /// <summary>
        /// Colour of faults as "A,R,G,B"
        /// </summary>
        [XmlElement]
        public string ColorFaultyAsString { get; set; }
        /// <summary>
        /// Colour of program text as "A,R,G,B"
        /// </summary>
        [XmlElement]
        public string ColorProgramAsString { get; set; }
        /// <summary>
        /// Column widths of the main window's list, comma separated
        /// </summary>
        [XmlElement]
        public string MainWindowColumnWidths { get; set; }
        /// <summary>
        /// Program run for classic tables
        /// </summary>
        [XmlElement]
        public string ProgramClassic { get; set; }
        /// <summary>
        /// Program to view HTML
        /// </summary>
        [XmlElement]
        public string ProgramViewHTML { get; set; }
        /// <summary>
        /// Program to edit HTML
        /// </summary>
        [XmlElement]
        public string ProgramEditHTML { get; set; }
        /// <summary>
        /// Program to edit spreadsheets
        /// </summary>
        [XmlElement]
        public string ProgramEditXLSX { get; set; }
        /// <summary>
        /// Scale of the screen (1 at 96 dpi), found when the program starts
        /// </summary>
        [XmlIgnore]
        public double DpiScale { get; set; } = 1.0;
        /// <summary>
        /// Folder the program runs from, found when the program starts
        /// </summary>
        [XmlIgnore]
        public string ProgramExecutingFolder { get; set; }

        /// <summary>
        /// A copy of the settings
        /// </summary>
        public ProjectSettings Clone()
        {
            return (ProjectSettings)MemberwiseClone();
        }

        /// <summary>
        /// The general font (message font, 9 point, when none or not readable)
        /// </summary>
        public Font GetFontGeneral()
        {
            string[] parts = (FontGeneralAsString ?? "").Split(',');
            float size;
            if (parts.Length < 2 || string.IsNullOrWhiteSpace(parts[0]) || !float.TryParse(parts[1], out size) || size <= 0)
                return new Font(SystemFonts.MessageBoxFont.FontFamily, 9F);
            return new Font(parts[0], size);
        }
    }
}
