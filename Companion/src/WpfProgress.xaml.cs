/*
 * Shows a window with a description and a progress bar from 0 to 100, using the general font and
 * scaled size from the project settings. SetDescription and SetProgress update the window, and the
 * Cancel button sets the public Cancelled flag and closes the window.
 */
using System.Windows;
using System.Windows.Controls;


using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfProgress.xaml
    /// </summary>
    public partial class WpfProgress : Window
    {
        public bool Cancelled = false;
        ProjectSettings psMain;

        public WpfProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so that InitializeComponent creates the named
        /// controls before they are set here.
        /// </summary>
        public WpfProgress(ProjectSettings psMainIn, string strDescription) : this()
        {
            //
            //  get settings
            //
            psMain = psMainIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            SetDescription(strDescription);

            ShowProgress.Minimum = 0;
            ShowProgress.Maximum = 100;
            ShowProgress.Value = 0;
        }

        internal void SetDescription(string strDescription)
        {

            TextDescription.Text = strDescription;
        }

        internal void SetProgress(int percent)
        {
            // The bar coerces a value outside 0 to 100 to the nearest bound, so 120 shows as 100.
            ShowProgress.Value = percent;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close, so the flag is already true when the closing events run.
            Cancelled = true;
            this.Close();
        }
    }
}
