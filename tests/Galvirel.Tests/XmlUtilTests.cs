/*
 * Checks XmlUtil's node, attribute, namespace and text helpers on a small in-memory document.
 * GetSubNode creates a missing child as a side effect, which the NodesExist calls before and after
 * it show.
 */
using System.Xml;
using Galvirel;
using Xunit;

namespace Galvirel.Tests
{
	public class XmlUtilTests
	{
		[Fact]
		public void SubNodesAttributesAndNamespacesAreReadAndWritten()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<root xmlns:a=\"urn:a\"><item/></root>");
			XmlNode root = doc.DocumentElement;

			XmlNode item = XmlUtil.GetSubNode(root, "item");
			Assert.Same(root.FirstChild, item);
			Assert.False(XmlUtil.NodesExist(root, "other"));
			// GetSubNode appends a missing child instead of returning null, so the second
			// NodesExist call finds it. A null parent gives null.
			XmlNode other = XmlUtil.GetSubNode(root, "other");
			Assert.True(XmlUtil.NodesExist(root, "other"));
			Assert.Same(root.LastChild, other);
			Assert.Null(XmlUtil.GetSubNode(null, "x"));

			XmlUtil.SetXmlAttribute(item, "k", "1");
			// Setting the same name twice overwrites the value, and removing twice is harmless. A
			// missing attribute reads back as an empty string.
			XmlUtil.SetXmlAttribute(item, "k", "2");
			Assert.Equal(1, item.Attributes.Count);
			Assert.Equal("2", XmlUtil.GetXmlAttribute(item, "k"));
			XmlUtil.RemoveXmlAttribute(item, "k");
			XmlUtil.RemoveXmlAttribute(item, "k");
			Assert.Equal("", XmlUtil.GetXmlAttribute(item, "k"));

			XmlNamespaceManager ns = XmlUtil.GetNamespaces(doc);
			Assert.Equal("urn:a", ns.LookupNamespace("a"));
		}

		[Fact]
		public void TextIsEncodedAndDecoded()
		{
			Assert.Equal("a&lt;b &amp; c&gt;d", XmlUtil.XmlEncode("a<b & c>d"));
			Assert.Equal("a<b & c>d", XmlUtil.XmlDecode("a&lt;b &amp; c&gt;d"));
			// Text that is not well-formed, such as a bare <, throws XmlException rather than
			// passing through.
			Assert.Throws<XmlException>(() => XmlUtil.XmlDecode("a<b"));
		}
	}
}
