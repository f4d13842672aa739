/*
 * Contract for a data layer proxy that offers a clear, a soft clear and an undo of a clear.
 */
namespace TELTATRA.BusinessCore.DataAccess
{
	public interface IDataLayerProxy
	{
		bool SoftClear();
		void UndoClear();
		bool Clear();
	}
}
