/*
 * Static helpers for XML DOM nodes: finding or creating a named child, reading, setting and
 * removing attributes, escaping and unescaping text, and collecting the root's namespace
 * declarations for XPath. Escape and unescape share one static document, which decoding
 * overwrites.
 */
using System;
using System.Xml;
using System.Xml.XPath;

namespace Galvirel 
{
	public class XmlUtil
	{
		public XmlUtil()
		{
		}

		public static XmlDocument CommonXmlDocument = new XmlDocument();

		public static XmlNode GetSubNode (XmlNode ownerNode, string childNodeName)
		{
			if (ownerNode != null)
			{
				// childNodeName is both the XPath query and the new element's name, so creation
				// suits plain names; an existing match is reused.
				if (!XmlUtil.NodesExist (ownerNode, childNodeName))
				{
					XmlElement node = ownerNode.OwnerDocument.CreateElement (childNodeName);
					ownerNode.AppendChild (node);
				}
				return ownerNode.SelectSingleNode (childNodeName);
			}
			return null;
		}

		public static string XmlEncode (string origText)
		{
			// Builds a text node only to read its escaped form, e.g. "a<b" comes back as "a&lt;b".
			return CommonXmlDocument.CreateTextNode (origText).OuterXml;
		}

		public static string XmlDecode (string xmlEncodedText)
		{
			// The root wrapper lets entities like "&lt;" parse back to text.
			CommonXmlDocument.LoadXml ("<str>" + xmlEncodedText + "</str>");
			return CommonXmlDocument.SelectSingleNode("/str").InnerText;
		}
		
		public static string GetXmlAttribute (XmlNode xnode, string name)
		{
			XmlAttribute attrib = xnode.Attributes[name];
			if (attrib != null)
				return attrib.Value;
			return "";
		}
		public static void SetXmlAttribute (XmlNode xnode, string name, string value)
		{
			XmlAttribute attrib = xnode.OwnerDocument.CreateAttribute(name);			
			attrib.Value = value;
			// SetNamedItem replaces a same-named attribute, so repeated calls leave one.
			xnode.Attributes.SetNamedItem(attrib);
		}
		public static void RemoveXmlAttribute (XmlNode xnode, string name)
		{
			XmlAttribute attrib = xnode.Attributes[name];
			if (attrib != null)
			{
				xnode.Attributes.Remove(attrib);
			}
		}
		
		public static bool NodesExist (XmlNode parentNode, string nodeName)
		{
			return !(parentNode.SelectSingleNode (nodeName) == null);
		}
		
		public static XmlNamespaceManager GetNamespaces(XmlDocument doc)
		{
			XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());
			XPathNavigator nav = doc.DocumentElement.CreateNavigator();
			if (nav.MoveToFirstNamespace())
			{
				do
				{
					// Skips prefixes starting with "xml"; a default namespace has an empty name
					// and is added unprefixed.
					if (!nav.Name.StartsWith("xml"))
					{
						manager.AddNamespace(nav.Name, nav.Value);
					}
				} while (nav.MoveToNextNamespace());
			}
			
			return manager;
		}
	}
}
