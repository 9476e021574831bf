using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace VeldaTro.Britenix.Library
{
    // #################################################################################################
    /// <summary>
    /// Numeric up/down control
    /// </summary>
    public partial class WpfNumericUpDown : UserControl
    {
        // Declare the numeric up/down control object.
        public NumericUpDown nud;
        public delegate void NumericUpDownValueChanged(object sender, EventArgs e);
        public event NumericUpDownValueChanged OnNumericUpDownValueChanged;
        // private bool for settext
        private bool settingText = false;
        /// <summary>
        /// Constructor
        /// </summary>
        public WpfNumericUpDown()
        {
            InitializeComponent();
            nud = new NumericUpDown();
            this.Loaded += new RoutedEventHandler(WpfNumericUpDown_Loaded);
        }
        // #################################################################################################
        /// <summary>
        /// Loaded
        /// </summary>
        private void WpfNumericUpDown_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded shows the current value in the text box without raising the change event.
            settingText = true;
            TextBox.Text = Value.ToString();
            settingText = false;
        }
        // #################################################################################################
        /// <summary>
        /// Value
        /// </summary>
        public decimal Value
        {
            get { return nud.Value; }
            set {
                nud.Value = value;
                // The flag stops TxtNum_TextChanged from parsing text this setter writes itself.
                settingText = true;
                TextBox.Text = Value.ToString();
                settingText = false;
                // Raise the event.
                if (this.OnNumericUpDownValueChanged != null)
                {
                    OnNumericUpDownValueChanged(this, new EventArgs());
                }
            }
        }
        // #################################################################################################
        /// <summary>
        /// Pressed up arrow
        /// </summary>
        private void CmdUp_Click(object sender, RoutedEventArgs e)
        {
            // Going through the Value setter already updates the text and raises the event; the
            // lines after it write the same text again.
            Value++;
            settingText = true;
            TextBox.Text = Value.ToString();
            settingText = false;
        }
        /// <summary>
        /// Pressed down arrow
        /// </summary>
        private void CmdDown_Click(object sender, RoutedEventArgs e)
        {
            Value--;
            settingText = true;
            TextBox.Text = Value.ToString();
            settingText = false;
        }
        /// <summary>
        /// Text changed by the user
        /// </summary>
        private void TxtNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!settingText)
            {
                decimal dcm;
                // Empty or non-numeric text is put back to the current value at once, so the box
                // can never hold a non-number.
                if (!decimal.TryParse(TextBox.Text, out dcm)) // Not a number, so don't change anything, and reset the text
                {
                    TextBox.Text = Value.ToString();
                    return;
                }
                if (nud != null)
                {
                    // Only a real change is stored, so retyping the same number, such as "5.0" for
                    // 5, raises no event.
                    if (this.Value != dcm)
                    {
                        this.Value = dcm;
                    }
                }
            }
        }
    }
}
