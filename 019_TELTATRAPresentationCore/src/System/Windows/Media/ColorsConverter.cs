/*
 * Turns a packed 32-bit ARGB value, or a XAML colour string, into a WPF Color; an unparsable
 * string is logged and yields opaque magenta.
 */
using System.Windows.Controls;

namespace System.Windows.Media;

public static class ColorsConverter
{
	public static System.Windows.Media.Color FromUInt32(uint argb)
	{
		// Initializers run in order and each GetLsbByte call shifts argb, so 0x80FF0010 gives
		// B=0x10, G=0x00, R=0xFF, A=0x80.
		return new System.Windows.Media.Color { 
			B = GetLsbByte(ref argb), 
			G = GetLsbByte(ref argb), 
			R = GetLsbByte(ref argb), 
			A = GetLsbByte(ref argb) 
		};
	}

	private static byte GetLsbByte(ref uint argb)
	{
		byte result = (byte)(argb & 0xFFu);
		argb >>= 8;
		return result;
	}

	public static System.Windows.Media.Color GetColorFromString(string color)
	{
		try
		{
			var sb = (SolidColorBrush)((Canvas)Markup.XamlReader.Parse(
				"<Canvas xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" Background=\"" + color +
				"\"/>")).Background;

			return sb.Color;
		}
		catch (Exception e)
		{
			TELTATRA.BusinessCore.Helpers.Logger.LogException(e);
		}

		return Color.FromArgb(255, 255, 0, 255);
	}
}
