/*
 * Validation rule that parses text as a double in the current culture and accepts it only within
 * the inclusive Min to Max range, optionally letting blank input through.
 */
namespace VeldaTro.Britenix.Library
{
	using System;
	using System.Windows.Controls;
	using System.Globalization;
	using Portable.Library;

	public class ValidateDouble : ValidationRule
	{
		/// <summary>
		/// Min and Max default to zero, so both must be set or only 0 passes.
		/// </summary>
		public double Min { get; set; }
		public double Max { get; set; }
		public bool AllowBlank { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			double result = 0D;
			try
			{
				string text = (string)value;

				if (AllowBlank && string.IsNullOrWhiteSpace(text))
					return new ValidationResult(true, null);

				// Unparseable text gets the same message as an out-of-range value: the
				// ERR_Double_Range text followed by " 0 - 10." for Min 0, Max 10.
				if (!double.TryParse(text, out result))
					return new ValidationResult(false, AllTexts.ERR_Double_Range + " " +
						Min.ToString() + " - " + Max.ToString() + ".");
			}
			catch (Exception arg)
			{
				return new ValidationResult(false, arg.Message);
			}

			if (result < Min || result > Max)
				return new ValidationResult(false, AllTexts.ERR_Double_Range + " " + Min.ToString() + " - " + Max.ToString() + ".");

			return new ValidationResult(true, null);
		}
	}

}
