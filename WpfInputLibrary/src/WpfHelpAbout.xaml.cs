/*
 * Shows an About dialog with the program's name, bitness and version, plus licence text loaded
 * from an RTF file.
 */
using System;
using System.IO;

using System.Windows;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Interaction logic for WpfHelpAbout.xaml
    /// </summary>
    public partial class WpfHelpAbout : Window
    {
        ProjectSettings psMain = null;

        /// <summary>
        /// Shows the program name, version and licence
        /// </summary>
        public WpfHelpAbout(ProjectSettings psMainIn)
        {
            this.InitializeComponent();
            psMain = psMainIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(this.psMain);
            this.NameAndVersion.Text = AllTexts.CON_Company_Name + " " + AllTexts.CON_Program_Short + " Input";
            // An 8-byte pointer means a 64-bit process, so the title gains a " 64" suffix; a
            // 32-bit process gets none.
            if (IntPtr.Size == 8)
            {
                this.NameAndVersion.Text = this.NameAndVersion.Text + " 64";
            }
            this.NameAndVersion.Text = this.NameAndVersion.Text + " " + EntryConstants.ProgramVersionFull;
            // The path is relative to the current working directory; if the file cannot be read
            // the constructor throws and the dialog is not created.
            MemoryStream ms = new MemoryStream(File.ReadAllBytes("Resources\\Licence Agreement Input.rtf"));
            // Selecting everything first makes the load replace the whole document rather than
            // insert at the caret.
            this.richEULA.SelectAll();
            this.richEULA.Selection.Load(ms, DataFormats.Rtf);
            ms.Close();
        }
        /// <remarks>
        /// Handles the help button on the keyboard.
        /// </remarks>
        private void Help_Executed(object sender, RoutedEventArgs rea)
        {
            WpfHelp.ContextHelpShow("help_about");
            rea.Handled = true;
        }
    }
}
