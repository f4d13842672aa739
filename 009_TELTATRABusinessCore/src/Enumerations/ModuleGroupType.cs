/*
 * Module group categories, each given an explicit value from 0 to 4.
 */
namespace TELTATRA.BusinessCore.Enumerations
{
	public enum ModuleGroupType
	{
		Navigation = 0,
		Dispatcher = 1,
		Reporting = 2,
		Source = 3,
		Notifier = 4
    }
}
