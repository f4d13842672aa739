/*
 * Turns an array of PopUpOnAlarmMode values into a same-length array of label strings from
 * ControlCenterStringResources for WPF bindings. Convert and ConvertBack both perform this same
 * mapping, and any other input yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TELTATRA.ControlCenter.WPF.Enums;
using TELTATRA.ControlCenter.WPF.Resources;
namespace TELTATRA.ControlCenter.WPF.Converters;
public class PopUpOnAlarmModeConverter : IValueConverter
{
	public object Convert(
		object value,
		Type targetType,
		object parameter,
		CultureInfo culture)
	{
		if(value is PopUpOnAlarmMode[] list)
		{
			// Each slot holds the label for the enum at the same index, so [None, NewUnacked]
			// gives [Label_None, Label_NewUnacked]; a value outside the three cases leaves its
			// slot null.
			var intVals = new string[list.Length];
			for(var i = 0; i < list.Length; i++)
			{
				switch(list[i])
				{
					case PopUpOnAlarmMode.None:
						intVals[i] = ControlCenterStringResources.Label_None;
						break;
					case PopUpOnAlarmMode.AnyChange:
						intVals[i] = ControlCenterStringResources.Label_AnyChange;
						break;
					case PopUpOnAlarmMode.NewUnacked:
						intVals[i] = ControlCenterStringResources.Label_NewUnacked;
						break;
				}
			}
			return intVals;
		}
		else
		{
			// Input that is not an enum array, including null, returns null rather than throwing.
			return null;
		}
	}

	public object ConvertBack(
		object value,
		Type targetType,
		object parameter,
		CultureInfo culture)
	{
		// ConvertBack also takes an enum array, not strings, and returns labels exactly as Convert
		// does.
		if(value is PopUpOnAlarmMode[] intVals)
		{
			var stringVals = new string[intVals.Length];
			for(var i = 0; i < intVals.Length; i++)
			{
				switch(intVals[i])
				{
					case PopUpOnAlarmMode.None:
						stringVals[i] = ControlCenterStringResources.Label_None;
						break;
					case PopUpOnAlarmMode.AnyChange:
						stringVals[i] = ControlCenterStringResources.Label_AnyChange;
						break;
					case PopUpOnAlarmMode.NewUnacked:
						stringVals[i] = ControlCenterStringResources.Label_NewUnacked;
						break;
				}
			}
			return stringVals;
		}
		else
		{
			return null;
		}
	}
}
