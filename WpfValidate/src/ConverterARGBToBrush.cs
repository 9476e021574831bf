/*
 * Converts between a packed 32-bit ARGB integer and a SolidColorBrush in both directions, so an
 * integer colour can be bound to a brush and written back.
 */
namespace VeldaTro.Britenix.Library
{
	using System;
	using System.Windows.Data;
	using System.Windows.Media;

	public sealed class ConverterARGBToBrush : IValueConverter
	{
		object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// On little-endian hardware byte 3 is the top byte, so 0x80FF0000 gives A=0x80,
			// R=0xFF, G=0, B=0.
			byte[] argb = BitConverter.GetBytes((Int32)value);
			return new SolidColorBrush(Color.FromArgb(argb[3], argb[2], argb[1], argb[0]));
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Color colorBrush = ((SolidColorBrush)value).Color;
			return BitConverter.ToInt32(new[] { colorBrush.B, colorBrush.G, colorBrush.R, colorBrush.A }, 0);
		}
	}
}
