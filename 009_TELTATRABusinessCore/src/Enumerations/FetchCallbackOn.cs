/*
 * Selects whether a fetch callback fires after the first page or after the full fetch.
 */
namespace TELTATRA.BusinessCore.Enumerations
{
	public enum FetchCallbackOn
	{
		FirstPageComplete,
		FetchComplete
	}
}
