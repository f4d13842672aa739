/*
 * OEM license variants, where None is the zero default for no OEM license.
 */
namespace TELTATRA.BusinessCore.Enumerations
{
	public enum OemLicenseType
	{
		None,
		GE,
		Galleto
	}
}
