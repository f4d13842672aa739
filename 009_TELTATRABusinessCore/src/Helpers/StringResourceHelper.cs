/*
 * Looks up a string by name among the public static properties of a resource type, such as a
 * generated resources class, and reports whether it found a non-empty value.
 */
using System.Reflection;

namespace TELTATRA.BusinessCore.Helpers;

public static class StringResourceHelper
{
    public static bool TryGetValueFromResourceDictionary(Type resourceDictionaryType, string key, out string result)
    {
        result = string.Empty;
        if (null == resourceDictionaryType || string.IsNullOrWhiteSpace(key))
        {
            return false;
        }
        var propertiesInfos = resourceDictionaryType.GetProperties(BindingFlags.Static |
            BindingFlags.Public);
        if (!propertiesInfos.Any())
        {
            return false;
        }


        try
        {
            // Names compare exactly and case-sensitively. A null or empty value still yields
            // false, and a getter that throws is logged as a warning and also yields false.
            PropertyInfo? property = propertiesInfos.FirstOrDefault(p => p.Name == key);
            if (null == property)
            {
                return false;
            }

            var value = property.GetValue(null, null);
            if (value != null)
            {
                result = value.ToString();
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
        }
        return !string.IsNullOrEmpty(result);
    }
}
