/*
 * Builds one-way-bound Telerik grid columns from a property path or PropertyInfo, and maps a CSLA
 * property descriptor to the reflected property of the same name on T.
 */
using System.Reflection;
using System.Windows.Data;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Helpers;

public static class GridViewCreation
{
    public static GridViewDataColumn NewColumn(PropertyInfo info, string header)
    {
        return NewColumn(info.Name, header, info.PropertyType);
    }

    public static GridViewDataColumn NewColumn(string bindingPath, string header, Type type)
    {
        return new GridViewDataColumn
        {
            DataMemberBinding = new Binding(bindingPath) { Mode = BindingMode.OneWay },
            UniqueName = bindingPath,
            Header = header,
            DataType = type
        };
    }

    /// <summary>
    /// Returns null when T has no public property with that name.
    /// </summary>
    public static PropertyInfo GetPropertyInfo<T>(Csla.Core.IPropertyInfo info) where T : IWin911BusinessObject
    {
        return typeof(T).GetProperty(info.Name);
    }
}
