/*
 * Converts any value to a requested type by first turning it into text with ObjectToString and
 * then parsing that text back. A few target types are matched by name, five common nullable types
 * are reduced to their underlying type, and booleans and enums get their own parsers. Any other
 * type is parsed by calling its public static Parse(string) through reflection. The Try variants
 * wrap the throwing conversion, log failures as warnings and return false, so callers can choose
 * between exceptions and a bool result.
 */
namespace TELTATRA.BusinessCore.Helpers;

public static class ObjectConverter
{
    #region Convert Object to Type
    /// <summary>
    /// The generic overload only supplies typeof(T); the result is still a boxed object that
    /// callers must cast.
    /// </summary>
    public static object? ConvertObjectToType<T>(object input)
    {
        return ConvertObjectToType(input, typeof(T));
    }

    public static object? ConvertObjectToType(object input, Type outputType)
    {
        // Input is always turned into text first, so a DateTime arrives here in its "s" form and a
        // TimeSpan in its "g" form before being parsed again.
        var inputValue = ObjectToString(input);
        if (string.IsNullOrWhiteSpace(inputValue))
        {
            // Blank text never reaches the parsers. Value types get their default, such as 0,
            // false or Guid.Empty, and a Nullable<T> target yields null because an empty nullable
            // boxes to null. A string target gets the blank text back unchanged, so "  " stays "
            // ", and every other reference type gets null.
            return outputType.IsValueType ? Activator.CreateInstance(outputType) : (outputType == typeof(string) ? inputValue : null);
        }
        // Matching is on Type.Name, not on the Type, so any type with one of these simple names
        // takes these branches whatever its namespace.
        switch (outputType.Name)
        {
            case "String":
                return inputValue;
            case "Uri":
                // RelativeOrAbsolute accepts relative text such as "alarms/1" as well as absolute
                // URIs; only text that fails both forms throws.
                if (!Uri.TryCreate(inputValue, UriKind.RelativeOrAbsolute, out Uri? uri))
                {
                    throw new UriFormatException($"The supplied string is not a valid URI: {inputValue}");
                }
                return uri;
            case "TimeZoneInfo":
                // Expects the format that ObjectToString writes with ToSerializedString, so time
                // zones round-trip through text.
                return TimeZoneInfo.FromSerializedString(inputValue);
            case "DBNull":
                return DBNull.Value;
            default:
                // Only these five nullable types are unwrapped here; their non-blank text is then
                // parsed as the underlying type, so "5" for int? becomes a boxed int 5.
                if (outputType == typeof(bool?))
                {
                    outputType = typeof(bool);
                }
                else if (outputType == typeof(int?))
                {
                    outputType = typeof(int);
                }
                else if (outputType == typeof(Guid?))
                {
                    outputType = typeof(Guid);
                }
                else if (outputType == typeof(DateTime?))
                {
                    outputType = typeof(DateTime);
                }
                else if (outputType == typeof(TimeSpan?))
                {
                    outputType = typeof(TimeSpan);
                }

                // TryParseType reports both unsupported types and parse failures as false, so
                // every failure ends in this exception. Its message comes from a resource format
                // string filled with the input's type name and the target name after unwrapping,
                // such as "Int32" for int?.
                if (TryParseType(outputType, inputValue, out var result))
                {
                    return result;
                }
                throw new NotSupportedException(string.Format(StringResourceCore.Resources.StringResources.Error_UnableToConvert, input.GetType().Name, outputType.Name));
        }
    }

    public static bool TryConvertObjectToType<T>(object input, out object? output)
    {
        return TryConvertObjectToType(input, typeof(T), out output);
    }

    public static bool TryConvertObjectToType(object input, Type outputType, out object? output)
    {
        try
        {
            // Any exception, including the URI and not-supported errors thrown above, is logged as
            // a warning and becomes false with null output. A true result can still carry null
            // output, for example blank text converted to a non-string reference type.
            output = ConvertObjectToType(input, outputType);
            return true;
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
        }
        output = null;
        return false;
    }
    #endregion
    /// <summary>
    /// Reads the property through reflection and applies the ObjectToString rules, so a null
    /// property value becomes an empty string.
    /// </summary>
    public static string GetPropertyValueAsString<T>(T item, System.Reflection.PropertyInfo property) => ObjectToString(property.GetValue(item, null));

    /// <summary>
    /// Produces the text form that ConvertObjectToType parses. DateTime uses the "s" pattern, which
    /// has no fractional seconds or offset, so that detail does not survive a round trip.
    /// </summary>
    public static string ObjectToString(object? obj)
    {
        if (obj == null)
        {
            return string.Empty;
        }
        var inputType = obj.GetType();
        if (inputType == typeof(string))
        {
            return obj as string ?? string.Empty;
        }
        if (inputType == typeof(TimeZoneInfo))
        {
            return ((TimeZoneInfo)obj).ToSerializedString();
        }
        if (inputType == typeof(DateTime))
        {
            return ((DateTime)obj).ToString("s");
        }
        if (inputType == typeof(TimeSpan))
        {
            // The "g" pattern writes one hour, two minutes and three seconds as 1:02:03.
            return ((TimeSpan)obj).ToString("g");
        }
        // ToString may return null, which is mapped to an empty string so callers never receive
        // null.
        return obj.ToString() ?? string.Empty;
    }

    #region Private Methods

    /// <summary>
    /// Booleans and enums go to custom parsers. Everything else needs a public static
    /// Parse(string), so Guid, int, DateTime and TimeSpan convert, while a type without that method
    /// returns false.
    /// </summary>
    private static bool TryParseType(Type outputType, string inputValue, out object? result)
    {
        result = null;
        try
        {
            if (outputType == typeof(bool))
            {
                return TryParseBoolean(inputValue, out result);
            }
            if (outputType.IsEnum)
            {
                return TryParseEnum(outputType, inputValue, out result);
            }
            // The exact single-string signature selects Parse(string) and not the overloads that
            // take styles or a format provider, so parsing uses the current culture.
            var method = outputType.GetMethod("Parse", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public, Type.DefaultBinder, new Type[] { typeof(string) }, null);
            if (null != method)
            {
                // A Parse failure surfaces from Invoke as a TargetInvocationException, which the
                // catch below logs and turns into false.
                result = method.Invoke(null, new object[] { inputValue });
            }
            else
            {
                return false;
            }
            return true;
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
            return false;
        }
    }

    /// <summary>
    /// Accepts a number, a comma-separated list of member names, or a single member name; it
    /// returns true only when one of these paths set result.
    /// </summary>
    private static bool TryParseEnum(Type outputType, string inputValue, out object? result)
    {
        result = null;
        if (string.IsNullOrWhiteSpace(inputValue))
        {
            return false;
        }
        try
        {
            int numericValue;
            // Numbers are converted without checking whether they are defined, so "99" gives the
            // value 99 even when no member has it.
            if (int.TryParse(inputValue, out numericValue))
            {
                result = Enum.ToObject(outputType, numericValue);
            }
            else if (inputValue.Contains(","))
            {
                // Maybe a set of bit flags.
                var adjusted = inputValue.Replace(", ",  ",");
                // Only one space after each comma is removed, so other spacing leaves names that
                // match no member, and those names are dropped.
                var input = adjusted.Split(',');
                // Names that match no member are skipped and the values of the rest are added.
                // With Read=1 and Write=2, "Read, Write" gives 3; if no name matches, the sum is
                // 0.
                numericValue = input.Where(flag => Enum.GetNames(outputType).Any(name => string.Equals(name, flag, StringComparison.OrdinalIgnoreCase))).Sum(flag => (int)Enum.Parse(outputType, flag, true));
                result = Enum.ToObject(outputType, numericValue);
            }
            else if (Enum.GetNames(outputType).Any(name => string.Equals(name, inputValue, StringComparison.OrdinalIgnoreCase)))
            {
                result = Enum.Parse(outputType, inputValue, true);
            }
            else
            {
                // An unknown name is logged, not thrown; result stays null, so the method returns
                // false.
                Logger.LogException(new ArgumentOutOfRangeException(nameof(inputValue), $"Invalid enumeration value. '{inputValue}' is not a member of the Enumeration '{outputType.Name}'"),
                    (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
            return false;
        }
        return result != null;
    }

    /// <summary>
    /// Tries "true" or "false" in any case first, then any number, where zero is false and every
    /// other number is true. For example, "0" gives false and "2.5" gives true.
    /// </summary>
    private static bool TryParseBoolean(string input, out object result)
    {
        var isError = false;
        bool boolResult;
        if (!bool.TryParse(input, out boolResult))
        {
            try
            {
                double tempDouble;
                if (!double.TryParse(input, out tempDouble))
                {
                    Logger.LogException(new ArgumentException("Can not convert string '" + input + "' to a Boolean type!", nameof(input)),
                        (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
                    isError = true;
                }
                // When the number parse also failed, tempDouble is still 0, so result becomes
                // false, and isError makes the method report failure.
                boolResult = Convert.ToBoolean(tempDouble);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
                isError = true;
            }
        }
        result = boolResult;
        return !isError;
    }
    #endregion
}
