/*
 * Converts business objects to and from text: as an XML element built property by property,
 * XmlSerializer XML, DataContract JSON, DataContract XML, and a tab-indented JSON form for logs.
 * It also turns an XML node into an IDataReader through a DataSet. Each overload without a
 * serializer builds one and delegates to the overload that takes one. Those overloads check their
 * arguments, then either write to a MemoryStream, rewind it and read it back as text, or feed the
 * string's UTF-8 bytes to the reader. Apart from SerializeToHumanReadable, failures propagate as
 * exceptions.
 */
using System.Data;
using System.Reflection;
using Csla.Core;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Linq;
using System.Xml.Serialization;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Helpers;

public static class SerializationHelper
{
    /// <summary>
    /// DataSet.ReadXml infers tables from the XML. When the node is null or yields no tables, an
    /// empty DataTableReader is returned, so callers always get a reader and never null.
    /// </summary>
    public static IDataReader XContainerToDataReader(XNode item)
    {
        using (var dataSet = new DataSet())
        {
            if (item != null)
            {
                dataSet.ReadXml(item.CreateReader());
            }
            if (dataSet.Tables.Count > 0)
            {
                // The reader keeps references to the tables, and disposing a DataSet does not
                // clear their rows, so reading still works after the using block ends.
                return dataSet.CreateDataReader();
            }
        }
        using (var dt = new DataTable())
        {
            // A DataTable with no columns or rows produces a reader whose first Read returns
            // false.
            return new DataTableReader(dt);
        }
    }

    /// <summary>
    /// Serializes an object to an XML element while ignoring any embedded IWIN911BusinessObjects.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize to xml.</typeparam>
    /// <param name="item">The object sent to be serialized.</param>
    /// <param name="elementName">The name of the xml element.</param>
    /// <returns>a serialized XML element of a complex business object.</returns>
    public static XElement? ObjectToXElement<T>(T item, string elementName)
        where T : class, IWin911BusinessObject
    {
        // Returns null for a null item. Otherwise it adds one child element, named after the
        // property, for each property that GetBusinessIPropertyInfos returns for T.
        XElement? result = null;
        if (item != null)
        {
            result = new XElement(elementName);
            foreach (var property in BusinessHelper.GetBusinessIPropertyInfos(typeof(T), true))
            {
                // This call takes the IPropertyInfo overload, which finds the CLR property with
                // the same name on T.
                AddPropertyToXElement(item, result, property);
            }
        }
        return result;
    }

    private static void AddPropertyToXElement<T>(T item, XElement result, PropertyInfo property)
        where T : class
    {
        // Properties that IsBusinessObject flags are skipped, so nested business objects leave no
        // element. Every other value becomes text; a null value gives an empty element such as
        // <Name></Name>.
        if (!BusinessHelper.IsBusinessObject(property))
        {
            result.Add(new XElement(property.Name, ObjectConverter.GetPropertyValueAsString(item, property)));
        }
    }

    private static void AddPropertyToXElement<T>(T item, XElement result, IPropertyInfo property)
        where T : class
    {
        // The lookup is on the static type T, so only properties visible on T are found, whatever
        // the item's runtime type.
        AddPropertyToXElement(item, result, typeof(T).GetProperty(property.Name));
    }

    /// <summary>
    /// Serializes an object to an XML string.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize to xml.</typeparam>
    /// <param name="obj">The object sent to be serialized.</param>
    /// <returns>a serialized XML string.</returns>
    public static string SerializeToXml<T>(T obj) where T : class
    {
        // The serializer is built for the declared type T, not for obj's runtime type, and a new
        // one is created on each call.
        return SerializeToXml(obj, new XmlSerializer(typeof(T)));
    }

    /// <summary>
    /// Serializes an object to an XML string.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize to xml.</typeparam>
    /// <param name="obj">The object sent to be serialized.</param>
    /// <param name="serializer">the serializer used to serialize the object.</param>
    /// <returns>a serialized XML string.</returns>
    public static string SerializeToXml<T>(T obj, XmlSerializer serializer) where T : class
    {
        if (serializer == null)
        {
            throw new ArgumentNullException(nameof(serializer));
        }
        if (null == obj)
        {
            throw new ArgumentNullException(nameof(obj));
        }
        string result;
        using (System.IO.Stream stream = new System.IO.MemoryStream())
        {
            serializer.Serialize(stream, obj);
            // The stream must be rewound after writing; reading from the end position would return
            // an empty string.
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            var reader = new System.IO.StreamReader(stream);
            result = reader.ReadToEnd();
        }
        return result;
    }

    /// <summary>
    /// Deserialize the XML string to the supplied type.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize to xml.</typeparam>
    /// <param name="xmlString">The object sent to be deserialized.</param>
    /// <returns>a deserialized type T.</returns>
    public static T DeserializeFromXml<T>(string xmlString) where T : class
    {
        // A new XmlSerializer for T is built on every call.
        return DeserializeFromXml<T>(xmlString, new XmlSerializer(typeof(T)));
    }

    /// <summary>
    /// Deserialize the XML string to the supplied type.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize to xml.</typeparam>
    /// <param name="xmlString">The object sent to be deserialized.</param>
    /// <param name="serializer">the serializer used to deserialize the object.</param>
    /// <returns>a deserialized type T.</returns>
    public static T DeserializeFromXml<T>(string xmlString, XmlSerializer serializer) where T : class
    {
        if (serializer == null)
        {
            throw new ArgumentNullException(nameof(serializer));
        }
        // Null and "" are both rejected with ArgumentNullException before any parsing.
        if (string.IsNullOrEmpty(xmlString))
        {
            throw new ArgumentNullException(nameof(xmlString));
        }

        using (System.IO.Stream stream = new System.IO.MemoryStream(xmlString.ToByteArray(System.Text.Encoding.UTF8)))
        {
            // The cast throws InvalidCastException if the serializer produces a different type.
            return (T)serializer.Deserialize(stream);
        }
    }

    /// <summary>
    /// Serializes an object to JSON using the default DataContractJsonSerializer.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize to JSON.</typeparam>
    /// <param name="obj">The object sent to be serialized.</param>
    /// <returns>a serialized JSON string.</returns>
    public static string SerializeToJson<T>(T obj) where T : class
    {
        // The serializer is built for the declared type T.
        return SerializeToJson(obj, new DataContractJsonSerializer(typeof(T)));
    }

    /// <summary>
    /// Serializes an object to JSON using the default DataContractJsonSerializer.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize to JSON.</typeparam>
    /// <param name="obj">The object sent to be serialized.</param>
    /// <param name="serializer">the serializer used to serialize the object.</param>
    /// <returns>a serialized JSON string.</returns>
    public static string SerializeToJson<T>(T obj, DataContractJsonSerializer serializer) where T : class
    {
        if (serializer == null)
        {
            throw new ArgumentNullException(nameof(serializer));
        }
        if (null == obj)
        {
            throw new ArgumentNullException(nameof(obj));
        }
        string result;
        using (System.IO.Stream stream = new System.IO.MemoryStream())
        {
            // Uses the same write, rewind and read-back sequence as SerializeToXml, so the JSON
            // text comes from the stream's full contents.
            serializer.WriteObject(stream, obj);
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            var reader = new System.IO.StreamReader(stream);
            result = reader.ReadToEnd();
        }
        return result;
    }

    /// <summary>
    /// Deserialize the JSON string to the supplied type using a DataContractJsonSerializer.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize to JSON.</typeparam>
    /// <param name="jsonString">The object sent to be deserialized.</param>
    /// <returns>a deserialized JSON type T.</returns>
    public static T DeserializeFromJson<T>(string jsonString) where T : class
    {
        return DeserializeFromJson<T>(jsonString, new DataContractJsonSerializer(typeof(T)));
    }

    /// <summary>
    /// Deserialize the JSON string to the supplied type using a DataContractJsonSerializer.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize to JSON.</typeparam>
    /// <param name="jsonString">The object sent to be deserialized.</param>
    /// <param name="serializer">the serializer used to deserialize the object.</param>
    /// <returns>a deserialized JSON type T.</returns>
    public static T DeserializeFromJson<T>(string jsonString, DataContractJsonSerializer serializer) where T : class
    {
        if (serializer == null)
        {
            throw new ArgumentNullException(nameof(serializer));
        }
        // Null and "" are both rejected with ArgumentNullException before the serializer sees
        // them.
        if (string.IsNullOrEmpty(jsonString))
        {
            throw new ArgumentNullException(nameof(jsonString));
        }

        using (System.IO.Stream stream = new System.IO.MemoryStream(jsonString.ToByteArray(System.Text.Encoding.UTF8)))
        {
            return (T)serializer.ReadObject(stream);
        }
    }

    /// <summary>
    /// Serializes an object to an XML string using a DataContractSerializer.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize.</typeparam>
    /// <param name="obj">The object sent to be serialized.</param>
    /// <returns>a serialized XML string.</returns>
    public static string Serialize<T>(T obj) where T : class
    {
        // Unlike the other convenience overloads, this one uses obj.GetType(), so the runtime type
        // is serialized. A null obj fails here with a NullReferenceException.
        var serializer = new DataContractSerializer(obj.GetType());
        return Serialize(obj, serializer);
    }

    /// <summary>
    /// Serializes an object to a string with the supplied serializer.
    /// </summary>
    /// <typeparam name="T">Type of object to serialize.</typeparam>
    /// <param name="obj">The object sent to be serialized.</param>
    /// <param name="serializer">the serializer used to serialize the object.</param>
    /// <returns>a serialized string.</returns>
    public static string Serialize<T>(T obj, System.Runtime.Serialization.XmlObjectSerializer serializer) where T : class
    {
        // Accepts any XmlObjectSerializer, so both DataContractSerializer and
        // DataContractJsonSerializer work; SerializeToHumanReadable relies on this to get JSON.
        if (serializer == null)
        {
            throw new ArgumentNullException(nameof(serializer));
        }
        string result;
        using (System.IO.Stream stream = new System.IO.MemoryStream())
        {
            serializer.WriteObject(stream, obj);
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            var reader = new System.IO.StreamReader(stream);
            result = reader.ReadToEnd();
        }
        return result;
    }

    /// <summary>
    /// Deserialize the XML string to the supplied type using a DataContractSerializer.
    /// </summary>
    /// <typeparam name="T">Type of object to deserialize.</typeparam>
    /// <param name="obj">The object sent to be deserialized.</param>
    /// <returns>a deserialized type T.</returns>
    public static T Deserialize<T>(string obj) where T : class
    {
        // The serializer is built from typeof(T), so its expected root must match the text. Text
        // that Serialize wrote for a different runtime type fails while reading.
        var serializer = new DataContractSerializer(typeof(T));
        return Deserialize<T>(obj, serializer);
    }

    /// <summary>
    /// Deserialize the XML string to the supplied type using a DataContractSerializer.
    /// </summary>
    /// <typeparam name="T">Type of object to deserialize.</typeparam>
    /// <param name="objectString">The object sent to be deserialized.</param>
    /// <param name="serializer">the serializer used to deserialize the object.</param>
    /// <returns>a deserialized type T.</returns>
    public static T Deserialize<T>(string objectString, DataContractSerializer serializer) where T : class
    {
        if (serializer == null)
        {
            throw new ArgumentNullException(nameof(serializer));
        }
        // Null and "" are both rejected with ArgumentNullException before any reading.
        if (string.IsNullOrEmpty(objectString))
        {
            throw new ArgumentNullException(nameof(objectString));
        }

        using (System.IO.Stream stream = new System.IO.MemoryStream(objectString.ToByteArray(System.Text.Encoding.UTF8)))
        {
            return (T)serializer.ReadObject(stream);
        }
    }
    /// <summary>
    /// Serialize a BO to a human-readable format with a consistent tab/etc format
    /// </summary>
    public static string SerializeToHumanReadable<T>(T obj) where T : class
    {
        // This placeholder is returned when serialization or formatting fails; the error message
        // is logged at Error level and not thrown.
        var result = "{ Serialization Error }";
        try
        {
            // Writes compact JSON with a DataContractJsonSerializer for the declared type T, then
            // FormatJson adds the line breaks and tabs.
            result = FormatJson(Serialize(obj, new DataContractJsonSerializer(typeof(T))));
        }
        catch (Exception e)
        {
            Logger.Log(LogType.Error, 1, (int)WIN911Exception.GeneralLogException, e.Message);
        }
        return result;
    }

    /// <summary>
    /// Re-indents compact JSON in one pass, keeping a depth counter and a flag for being inside a
    /// string. For {"a":1,"b":[2,3]} it returns a leading line break, then "{", then the
    /// tab-indented lines "a":1, and "b":[2, followed by "3]" at depth two and "}" on its own line.
    /// Arrays keep their brackets inline while their elements break at commas.
    /// </summary>
    static string FormatJson(string json)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

        int indentation = 0;
        bool quotes = false;
        bool escaped = false;

        foreach (char c in json)
        {
            if (quotes)
            {
                // Inside a string value every character is copied as-is; only an unescaped quote
                // ends the string.
                stringBuilder.Append(c);
                if (escaped) escaped = false;
                else if (c == '\\') escaped = true;
                else if (c == '"') quotes = false;
                continue;
            }

            switch (c)
            {
                case '}':
                case ']':
                    // Closing brackets lower the depth before they are written, so a closing brace
                    // lines up with the line of its opening brace.
                    indentation--;
                    break;
            }

            switch (c)
            {
                case '}':
                case '{':
                    // Both braces start on a new line at the current depth; square brackets do
                    // not.
                    stringBuilder.AppendLine();
                    for (int i = 0; i < indentation; i++) stringBuilder.Append("\t");
                    break;
            }


            stringBuilder.Append(c);

            switch (c)
            {
                case '{':
                case '[':
                    indentation++;
                    if (c == '{')
                    {
                        stringBuilder.AppendLine();
                        for (int i = 0; i < indentation; i++) stringBuilder.Append("\t");
                    }
                    break;
                case '"':
                    // While this flag is set, commas inside string values do not break the line.
                    quotes = !quotes;
                    break;
                case ',':
                    if (!quotes)
                    {
                        stringBuilder.AppendLine();
                        for (int i = 0; i < indentation; i++) stringBuilder.Append("\t");
                    }
                    break;
            }
        }

        return stringBuilder.ToString();
    }
}
