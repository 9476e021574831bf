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
    }
}
