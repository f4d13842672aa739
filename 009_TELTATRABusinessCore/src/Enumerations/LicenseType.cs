/*
 * Kind of license held, where None is the zero default.
 */
namespace TELTATRA.BusinessCore.Enumerations
{
	public enum LicenseType
	{
		None,
		TELTATRA,
		OEM
	}
}
