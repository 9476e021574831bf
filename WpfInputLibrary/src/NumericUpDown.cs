using System;
using System.Windows.Controls;

namespace VeldaTro.Britenix.Library
{
    public partial class WpfNumericUpDown : UserControl
    {
        /// <summary>
        /// Value of a WpfNumericUpDown, held between MinValue and MaxValue and rounded to DecimalPlaces.
        /// Nested, so that it does not clash with the Windows Forms NumericUpDown where both namespaces are used.
        /// </summary>
        public class NumericUpDown
        {
            private decimal value;

            /// <summary>
            /// Number of decimal places the value keeps
            /// </summary>
            public int DecimalPlaces { get; set; }

            /// <summary>
            /// Lowest value allowed
            /// </summary>
            public decimal MinValue { get; set; } = decimal.MinValue;

            /// <summary>
            /// Highest value allowed
            /// </summary>
            public decimal MaxValue { get; set; } = decimal.MaxValue;

            /// <summary>
            /// Value; a value outside MinValue to MaxValue is set to the nearer limit
            /// </summary>
            public decimal Value
            {
                get { return value; }
                set { this.value = Math.Round(Math.Min(MaxValue, Math.Max(MinValue, value)), DecimalPlaces); }
            }
        }
    }
}
