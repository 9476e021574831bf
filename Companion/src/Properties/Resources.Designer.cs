namespace VeldaTro.Britenix.Program.Properties
{
    /// <summary>
    /// Strongly typed access to the program's own resources (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The resource manager of this class, made on first use.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("VeldaTro.Britenix.Program.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The licensable modules as XML: Module rows of Value, Status, Description and Comprises.
        /// </summary>
        internal static string ModuleList
        {
            get { return ResourceManager.GetString("ModuleList"); }
        }

        /// <summary>
        /// Image of the save button while the raw data has unsaved changes.
        /// </summary>
        internal static global::System.Drawing.Bitmap FileSaveRed
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("FileSaveRed"); }
        }

        /// <summary>
        /// Image of the button that shows a password while held down.
        /// </summary>
        internal static global::System.Drawing.Bitmap ViewPassword
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ViewPassword"); }
        }

        /// <summary>
        /// XSLT stylesheet that turns the report XML into HTML: the data summary report: its title, and a table of base, empty and answer rows (text, count, percent) for each entry.
        /// </summary>
        internal static string Report_Summary_HTML
        {
            get { return ResourceManager.GetString("Report_Summary_HTML"); }
        }

        /// <summary>
        /// XSLT stylesheet that turns the report XML into HTML: the questionnaire as asked: each question with its text and numbered responses.
        /// </summary>
        internal static string Questionnaire_Interview_Simple_HTML
        {
            get { return ResourceManager.GetString("Questionnaire_Interview_Simple_HTML"); }
        }

        /// <summary>
        /// XSLT stylesheet that turns the report XML into HTML: the questionnaire as asked, with each question's location and width and each response's offset and code.
        /// </summary>
        internal static string Questionnaire_Interview_Locs_HTML
        {
            get { return ResourceManager.GetString("Questionnaire_Interview_Locs_HTML"); }
        }

        /// <summary>
        /// XSLT stylesheet that turns the report XML into HTML: the questionnaire to check: a table of every entry with its type, answer, text and responses.
        /// </summary>
        internal static string Questionnaire_Check_Simple_HTML
        {
            get { return ResourceManager.GetString("Questionnaire_Check_Simple_HTML"); }
        }

        /// <summary>
        /// XSLT stylesheet that turns the report XML into HTML: the questionnaire to check, with locations: the check table plus location, width and response offsets and codes.
        /// </summary>
        internal static string Questionnaire_Check_Locs_HTML
        {
            get { return ResourceManager.GetString("Questionnaire_Check_Locs_HTML"); }
        }

        /// <summary>
        /// XSLT stylesheet that turns the report XML into HTML: the list of entries: name, type and text of each.
        /// </summary>
        internal static string Questionnaire_Entry_List_HTML
        {
            get { return ResourceManager.GetString("Questionnaire_Entry_List_HTML"); }
        }

        /// <summary>
        /// XSLT stylesheet that turns the report XML into HTML: the interviewer instructions: each question that has one, with its instruction.
        /// </summary>
        internal static string Questionnaire_Instructions_HTML
        {
            get { return ResourceManager.GetString("Questionnaire_Instructions_HTML"); }
        }
    }
}
