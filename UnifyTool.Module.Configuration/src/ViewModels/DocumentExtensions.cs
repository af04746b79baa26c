/*
 * Converts an XML document between the LINQ to XML and DOM models, in both directions, by reading
 * one model through an XmlReader into the other rather than going through text.
 */
using System.Windows;

namespace UnifyTool.Module.Configuration.ViewModels
{
    public static class DocumentExtensions
    {
        // 把XDocument 转换为 XmlDocument 。  
        public static System.Xml.XmlDocument ToXmlDocument(this System.Xml.Linq.XDocument xDocument)
        {
            var xmlDocument = new System.Xml.XmlDocument();
            // The reader is disposed once Load has read it to the end.
            using (var xmlReader = xDocument.CreateReader())
                xmlDocument.Load(xmlReader);
            return xmlDocument;
        }

        // 把XmlDocument 转换为 XDocument 。  
        public static System.Xml.Linq.XDocument ToXDocument(this System.Xml.XmlDocument xmlDocument)
        {
            using (var nodeReader = new System.Xml.XmlNodeReader(xmlDocument))
            {
                // Skips ahead to the root element, so comments, processing instructions or a
                // doctype before it are left out of the result.
                nodeReader.MoveToContent();
                return System.Xml.Linq.XDocument.Load(nodeReader);
            }
        }
    }
}
