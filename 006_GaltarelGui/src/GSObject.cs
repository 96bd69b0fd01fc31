/*
 * Base model for exportable objects that converts them to and from a small XML format and renders
 * them as export text. ToXml writes the common elements and then calls the WriteMore hook. FromXml
 * picks the subclass from the root element name, fills the common fields and then calls ReadMore.
 * ToExp assembles header, interface, footer and an optional body through virtual hooks that
 * subclasses override to add their own marker lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Galtarel.Gui
{
    public class GsObject
    {
        /// <summary>
        /// FromXml creates each mapped type through its public parameterless constructor, so every
        /// type listed here needs one.
        /// </summary>
        static readonly Dictionary<string, Type> TypesByRootElement = new Dictionary<string, Type>
                                                                          {
                                                                              {"pou", typeof (GsPouObject)},
                                                                              {"dut", typeof (GsDutObject)},
                                                                              {"gvl", typeof (GsGvlObject)}
                                                                          };

        protected GsObject(GsObjectType type, string rootName)
        {
            Type = type;
            RootElementName = rootName;
            // Every object starts with flags 0x800; FromXml overwrites this with the stored value.
            Flags = 0x800;
        }

        #region implemented Properties

        public GsObjectType Type { get; private set; }

        public string RootElementName { get; private set; }

        public string Name { get; set; }

        public string Path { get; set; }

        public int Flags { get; set; }

        public string InterfaceText { get; set; }

        public string BodyElementName { get; protected set; }

        public string BodyText { get; set; }

        #endregion

        public string ToXml(bool withDeclaration)
        {
            var builder = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(builder,
                                                new XmlWriterSettings
                                                    {
                                                        ConformanceLevel = ConformanceLevel.Fragment,
                                                        OmitXmlDeclaration = !withDeclaration
                                                    });

            writer.WriteStartElement(RootElementName);

            // Slashes in the path are escaped, so "Lib/Sub" is written as "Lib\/Sub"; FromXml
            // reverses this.
            writer.WriteElementString("path", Path.Replace("/", @"\/"));
            writer.WriteElementString("name", Name);
            writer.WriteElementString("flags", Flags.ToString());

            writer.WriteStartElement("interface");
            writer.WriteCData(InterfaceText);
            writer.WriteEndElement();

            // Only types that set BodyElementName get a body section, written as a named element
            // holding a "body" element with CDATA text.
            if (!string.IsNullOrEmpty(BodyElementName))
            {
                writer.WriteStartElement(BodyElementName);
                writer.WriteStartElement("body");
                writer.WriteCData(BodyText);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            WriteMore(writer);

            writer.WriteEndElement();
            // Flush pushes buffered output into the StringBuilder, so the returned string is not
            // cut short.
            writer.Flush();

            return builder.ToString();
        }

        public static GsObject FromXml(string xml)
        {
            var document = XDocument.Parse(xml);

            Type gsObjectType;
            // An unknown root name returns null instead of throwing.
            if (!TypesByRootElement.TryGetValue(document.Document.Root.Name.LocalName, out gsObjectType))
                return null;

            var obj = gsObjectType.GetConstructor(System.Type.EmptyTypes).Invoke(null) as GsObject;

            var root = document.Document.Root;

            // Each of these elements must exist, because a missing one makes Element return null
            // and Value throw; a non-integer flags value makes int.Parse throw.
            obj.Name = root.Element("name").Value;
            obj.Path = root.Element("path").Value.Replace(@"\/", "/");
            obj.Flags = int.Parse(root.Element("flags").Value);

            obj.InterfaceText = root.Element("interface").Value;

            if (!string.IsNullOrEmpty(obj.BodyElementName))
            {
                // Looks for the expected body element first, and otherwise takes the first child
                // that holds a "body" element. On that fallback, BodyElementName is switched to
                // the child's name so that ToXml writes the body back under the same name.
                XElement body = root.Element(obj.BodyElementName) ??
                    root.Elements().FirstOrDefault(x => x.Element("body") != null);
                if (body != null)
                {
                    obj.BodyText = body.Element("body").Value;

                    if (body.Name.LocalName != obj.BodyElementName)
                        obj.BodyElementName = body.Name.LocalName;
                }
            }

            // ReadMore runs last, after the common fields are filled.
            obj.ReadMore(root);

            return obj;
        }

        protected virtual void AddHeader(StringBuilder sb)
        {
            sb.AppendLine(@"(* @NESTEDCOMMENTS := 'Yes' *)");
            sb.AppendLine(@"(* @PATH := '{0}' *)", Path.Replace("/", @"\/"));
        }

        protected virtual void AddFooter(StringBuilder sb)
        {}

        protected virtual void AddBodyFooter(StringBuilder sb)
        {}

        public string ToExp()
        {
            var sb = new StringBuilder();

            AddHeader(sb);
            sb.AppendLine(InterfaceText);
            AddFooter(sb);

            // When BodyText is null or empty, both the body and the body footer are skipped, so a
            // subclass's AddBodyFooter only runs for objects that have a body.
            if (!string.IsNullOrEmpty(BodyText))
            {
                sb.AppendLine(BodyText);
                AddBodyFooter(sb);
            }

            return sb.ToString();
        }

        protected virtual void ReadMore(XElement root)
        {}

        protected virtual void WriteMore(XmlWriter xw)
        {}
    }
}
