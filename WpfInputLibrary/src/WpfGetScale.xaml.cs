/*
 * Measures the display scale of the screen the window appears on and stores it in the project
 * settings once the window has loaded.
 */
using System.Windows;
using System.Windows.Media;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    //  #############################################################################################################################
    /// <summary>
    /// Interaction logic
    /// </summary>
    public partial class WpfGetScale : Window
    {
        // #######################################################################################################################
        // ProjectSettings
        private ProjectSettings ps;

        /// <summary>
        /// Empty constructor
        /// </summary>
        public WpfGetScale()
        {
            // With this constructor alone no settings object is held and no Loaded handler is
            // attached, so nothing is measured.
            this.InitializeComponent();  
        }
        /// <summary>
        /// Used to work out the screen scale
        /// </summary>
        public WpfGetScale(ProjectSettings psIn) : this()
        {
            this.ps = psIn;
            this.Loaded += WpfGetScale_Loaded;
        }
        /// <summary>
        /// Gets some details about screen resolution
        /// </summary>
        void WpfGetScale_Loaded(object sender, RoutedEventArgs e)
        {
            this.VisualBitmapScalingMode = System.Windows.Media.BitmapScalingMode.HighQuality;
            PresentationSource source = PresentationSource.FromVisual(this);
            if (source != null)
            {
            // M11 is the horizontal device-pixels-per-unit factor, for example 1.25 at 120 DPI
            // (120 / 96); when source is null the stored DpiScale is left unchanged.
            ps.DpiScale= source.CompositionTarget.TransformToDevice.M11;
            }
        }
    }
}
