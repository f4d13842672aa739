/*
 * Item selection state of unselected, selected or peeked, where Unselected is the zero default.
 */
namespace TELTATRA.BusinessCore.Enumerations
{
	public enum SelectionState
	{
		Unselected,
		Selected,
		Peeked
	}
}
