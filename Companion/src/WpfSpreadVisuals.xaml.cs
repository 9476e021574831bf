/*
 * Runs a WPF dialog that edits the label and identifier visuals of a table's options: font size,
 * fill colour, font colour and identifier alignment. On load it clones tdcg.Tos into tos, so every
 * edit touches only that copy; OK clones it back into tdcg.Tos together with the alignment from
 * the check box, and Cancel drops it. The size text boxes bind to StrSizeLabel and
 * StrSizeIdentifier through DataContext = this. Colour buttons go through GetColour and store an
 * eight-digit ARGB hex string. After each change SetLabelText or SetIdentifierText repaints the
 * matching preview control.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfSpreadVisuals.xaml
    /// </summary>
    public partial class WpfSpreadVisuals : Window
    {
        private ProjectSettings psMain;
        private ProjectDetailsPortable Pdp;
        private PurposeOfSTP pos;
        private TablesDetailsClassicGlobal tdcg;
        /// <summary>
        /// Working copy of the options, first assigned in Window_Loaded; every member that reads it
        /// relies on that having run.
        /// </summary>
        private TableOptionsSettings tos;

        /// <summary>
        /// The setter ignores text that is not an integer, such as "12a", and values equal to the
        /// current size. Only a real change updates tos and repaints the label preview.
        /// </summary>
        public string StrSizeLabel //note: needed for bind. I don't know why
        {
            get { return tos.SizeLabel.ToString(); }
            set
            {
                int i;
                if (Int32.TryParse(value, out i))
                {
                    if (tos.SizeLabel != i)
                    {
                        tos.SizeLabel = i;
                        SetLabelText();
                    }
                }

            }
        }

        /// <summary>
        /// Same rules as StrSizeLabel, applied to the identifier size and preview.
        /// </summary>
        public string StrSizeIdentifier //note: needed for bind. I don't know why
        {
            get { return tos.SizeIdentifier.ToString(); }
            set
            {
                int i;
                if (Int32.TryParse(value, out i))
                {
                    if (tos.SizeIdentifier != i)
                    {
                        tos.SizeIdentifier = i;
                        SetIdentifierText();
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the references and applies the general font; tos is not created until the
        /// window has loaded.
        /// </summary>
        public WpfSpreadVisuals(Portable.Library.ProjectSettings psMainIn, Portable.Library.ProjectDetailsPortable pdpIn, 
            PurposeOfSTP posIn, TablesDetailsClassicGlobal tdcgIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = pdpIn;
            pos = posIn;
            tdcg = tdcgIn;

            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Cloning keeps tdcg.Tos untouched until OK, so Cancel needs no undo step.
            tos = tdcg.Tos.Clone();
            this.DataContext = this; //for the bind TextBox text = "{Binding StrSizeLabel}"
            // The setter's equality check makes this a no-op for the current value, so the
            // explicit Set...Text calls below do the first paint.
            StrSizeLabel = tos.SizeLabel.ToString();
            StrSizeIdentifier = tos.SizeIdentifier.ToString();
            // Only Right shows as checked; any other stored alignment shows unchecked.
            CheckRightIdentifier.IsChecked = (tos.AlignIdentifier == TextAlignment.Right);
            SetLabelText();
            SetIdentifierText();
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Owner != null) { this.Owner.Activate(); }
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("spreadsheet_visuals");
            e.Handled = true;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Cloning again means the shared settings never hold the dialog's working object.
            tdcg.Tos = tos.Clone();
            if (CheckRightIdentifier.IsChecked == true)
            {
                tdcg.Tos.AlignIdentifier = TextAlignment.Right;
            }
            else
            {
                // Both false and null (indeterminate) on the check box map to Center.
                tdcg.Tos.AlignIdentifier = TextAlignment.Center;
            }
            DialogResult = true;
            this.Close();

        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void ButtonLabelDefault_Click(object sender, RoutedEventArgs e)
        {
            tos.DefaultLabel();
            // The reset bypasses the property setter, so the text box is written directly to show
            // the new size.
            SizeLabel.Text = tos.SizeLabel.ToString();
            SetLabelText();
        }

        private void ButtonLabelBack_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush I_Brush = GetColour(tos.StrFillColourLabel);
            if (I_Brush != null)
            {
                // Builds ARGB hex; for example A=255, R=0, G=128, B=255 gives "FF0080FF", the form
                // GetColour reads back with a leading "#".
                tos.StrFillColourLabel = I_Brush.Color.A.ToString("X2") + I_Brush.Color.R.ToString("X2") + I_Brush.Color.G.ToString("X2") + I_Brush.Color.B.ToString("X2");
                SetLabelText();
            }
        }

        private void ButtonLabelFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush I_Brush = GetColour(tos.StrFontColourLabel);
            if (I_Brush != null)
            {
                tos.StrFontColourLabel = I_Brush.Color.A.ToString("X2") + I_Brush.Color.R.ToString("X2") + I_Brush.Color.G.ToString("X2") + I_Brush.Color.B.ToString("X2");
                SetLabelText();
            }

        }

        public void SetLabelText()
        {
            TextLabel.Background = WpfTools.BrushFromString(tos.StrFillColourLabel);
            TextLabel.Foreground = WpfTools.BrushFromString(tos.StrFontColourLabel);
            // The stored size is scaled for display, for example 10 * 1.25 = 12.5.
            TextLabel.FontSize = tos.SizeLabel * psMain.DpiScale;
        }

        private void ButtonIdentifierDefault_Click(object sender, RoutedEventArgs e)
        {
            tos.DefaultIdentifier();
            SizeIdentifier.Text = tos.SizeIdentifier.ToString();
            SetIdentifierText();
        }

        private void ButtonIdentifierBack_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush I_Brush = GetColour(tos.StrFillColourIdentifier);
            if (I_Brush != null)
            {
                tos.StrFillColourIdentifier = I_Brush.Color.A.ToString("X2") + I_Brush.Color.R.ToString("X2") + I_Brush.Color.G.ToString("X2") + I_Brush.Color.B.ToString("X2");
                SetIdentifierText();
            }
        }

        private void ButtonIdentifierFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush I_Brush = GetColour(tos.StrFontColourIdentifier);
            if (I_Brush != null)
            {
                tos.StrFontColourIdentifier = I_Brush.Color.A.ToString("X2") + I_Brush.Color.R.ToString("X2") + I_Brush.Color.G.ToString("X2") + I_Brush.Color.B.ToString("X2");
                SetIdentifierText();
            }
        }
        public void SetIdentifierText()
        {
            TextIdentifier.Background = WpfTools.BrushFromString(tos.StrFillColourIdentifier);
            TextIdentifier.Foreground = WpfTools.BrushFromString(tos.StrFontColourIdentifier);
            TextIdentifier.FontSize = tos.SizeIdentifier * psMain.DpiScale;
        }

        private SolidColorBrush GetColour(string StrColour)
        {
            try
            {
                // A string the converter cannot parse throws; the catch then returns null and the
                // caller leaves the colour unchanged.
                Color C_Color = (Color) ColorConverter.ConvertFromString("#" + StrColour);
                // The picker opens modally over this dialog, starting from the current colour.
                WpfColourPicker WCP = new WpfColourPicker(Pdp, psMain, C_Color) {Owner = this};
                // If the picker is not confirmed, control falls through to the null return.
                if (WCP.ShowDialog() == true)
                {
                    // The brush is built from the chosen colour.
                    SolidColorBrush I_Brush = new SolidColorBrush();
                    I_Brush.Color = WCP.GetSelectedColour();
                    return I_Brush;
                }
            }
            catch
            {

            }
            // Reached on cancel or on any exception; callers treat null as "no change".
            return null;
        }

    }
}
