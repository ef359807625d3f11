// Stand-in for Mono's Mono.Xml.SecurityParser: reads an XML text into a System.Security.SecurityElement tree.
using System.IO;
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        // Tags, attributes, text and children; attribute values and text are kept escaped, as SecurityElement stores
        // them (Attribute(name) and Text give them back unescaped).
        public void LoadXml(string xml)
        {
            root = null;
            SecurityElement current = null;
            var stack = new System.Collections.Generic.Stack<SecurityElement>();
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, IgnoreComments = true, IgnoreWhitespace = true, IgnoreProcessingInstructions = true };
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            SecurityElement el = new SecurityElement(reader.Name);
                            bool empty = reader.IsEmptyElement;
                            if (reader.MoveToFirstAttribute())
                            {
                                do el.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value));
                                while (reader.MoveToNextAttribute());
                                reader.MoveToElement();
                            }
                            if (current == null) root = el;
                            else current.AddChild(el);
                            if (!empty)
                            {
                                stack.Push(current);
                                current = el;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            current = stack.Pop();
                            break;
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                        case XmlNodeType.SignificantWhitespace:
                            if (current != null) current.Text = (current.Text == null ? "" : SecurityElement.Escape(current.Text)) + SecurityElement.Escape(reader.Value);
                            break;
                    }
                }
            }
        }

        public SecurityElement ToXml() { return root; }
    }
}
