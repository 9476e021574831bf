using System.Drawing;

namespace VeldaTro.Britenix.Program.Properties
{
    /// <summary>
    /// The program's own images; blank placeholders until the images are supplied.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Status image shown while the file is locked and not yet saved.
        /// </summary>
        internal static Bitmap FileSaveRed => new Bitmap(16, 16);

        /// <summary>
        /// Image of the button that shows a hidden entry.
        /// </summary>
        internal static Bitmap ViewPassword => new Bitmap(16, 16);
    }
}
