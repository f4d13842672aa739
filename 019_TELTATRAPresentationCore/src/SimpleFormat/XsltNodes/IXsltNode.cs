using System.Xml;

namespace TELTATRA.PresentationCore.SimpleFormat.XsltNodes
{
    /// <summary>
    /// A simple-format token and the XSLT it stands for.
    /// </summary>
    public interface IXsltNode
    {
        string Key { get; }
        string DisplayPropertyName { get; }
        string GetXsltNode();
        bool IsXsltNodeMatch(XmlNode xmlNode);
    }
}
