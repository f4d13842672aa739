/*
 * Possible outcomes of filtering an alarm request, from Error through AllowedEmpty.
 */
namespace TELTATRA.BusinessCore.Enumerations
{
	public enum AlarmRequestFilterResult
	{
		Error,
		BadConnection,
		Disallowed,
		Filtered,
		Allowed,
		AllowedEmpty
	}
}
