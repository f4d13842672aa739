/*
 * Derives type names and XML collection tags from business types, and builds DAL factory type
 * names from a type's namespace. The instance overloads ignore their argument and use only the
 * static type T, so an object passed as its base type gets the base type's name.
 */
using TELTATRA.BusinessCore.Extensions;

namespace TELTATRA.BusinessCore.Helpers;

public static class ObjectNameHelper
{
    public static string GetName<T>(T instance) => GetName<T>();
    public static string GetName<T>() => typeof(T).Name.Remove("Edit", "View", "Collection");

    public static string GetCollectionName<T>(T instance) => GetCollectionName<T>();
    public static string GetCollectionName<T>() => GetName<T>() + "Collection";

    public static string GetCollectionNameOpeningTag<T>(T instance) => GetCollectionNameOpeningTag<T>();
    /// <summary>
    /// The opening tag starts with CRLF and the closing tag both starts and ends with one, so
    /// joining opening tag, items and closing tag puts each tag on its own line.
    /// </summary>
    public static string GetCollectionNameOpeningTag<T>() => "\r\n<" + GetCollectionName<T>() + ">";

    public static string GetCollectionNameClosingTag<T>(T instance) => GetCollectionNameClosingTag<T>();
    public static string GetCollectionNameClosingTag<T>() => "\r\n</" + GetCollectionName<T>() + ">\r\n";

    public static string GetImportDalFactory(Type type)
    {
        if (type == null)
        {
            return string.Empty;
        }
        var ns = type.Namespace;
        if (ns == null)
        {
            return string.Empty;
        }
        // LastIndexOf finds the final ".Business" segment, and everything before it becomes the
        // root. For example, namespace A.B.Business.Alarms gives
        // "A.B.DataAccess.Import.DalFactory,A.B.DataAccess.Import", which is a type name followed
        // by its assembly name.
        var index = ns.LastIndexOf(".Business", StringComparison.Ordinal);
        if (index < 0)
        {
            return string.Empty;
        }
        var pth = ns.Substring(0, index);
        return $"{pth}.DataAccess.Import.DalFactory,{pth}.DataAccess.Import";
    }
    /// <summary>
    /// Uses the same root rule as GetImportDalFactory but names the EF data-access assembly. A null
    /// type, a type without a namespace, or a namespace without ".Business" gives an empty string.
    /// </summary>
    public static string GetDalFactory(Type type)
    {
        if (type == null)
        {
            return string.Empty;
        }
        var ns = type.Namespace;
        if (ns == null)
        {
            return string.Empty;
        }
        var index = ns.LastIndexOf(".Business", StringComparison.Ordinal);
        if (index < 0)
        {
            return string.Empty;
        }
        var pth = ns.Substring(0, index);
        return $"{pth}.DataAccess.EF.DalFactory,{pth}.DataAccess.EF";
    }
}
