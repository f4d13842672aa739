/*
 * Gives any object a text form from SerializationHelper.SerializeToHumanReadable, and a default
 * obtained by converting null to the object's runtime type.
 */
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.BusinessCore.Extensions
{
	public static class ObjectExtensions
	{
		public static string ToJson(this object obj)
		{
			return SerializationHelper.SerializeToHumanReadable(obj);
		}

		public static object GetDefault(this object obj)
		{
			return ObjectConverter.ConvertObjectToType(null, obj.GetType());
		}
	}
}
