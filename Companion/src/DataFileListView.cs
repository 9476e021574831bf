/*
 * Holds a name and a folder as two settable strings, with no behaviour of its own.
 */
using System.Windows.Controls;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {
    public class DataFileListView {
        public string Name { get; set; }
        public string Folder { get; set; }
    }
}
