/*
 * GsObject subtype stored under XML root "gvl" with no body section, carrying FileName, FileTime
 * and ExpImp as extra XML elements and wrapping its export text in a header line and an end line
 * that both use its Name.
 */
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Galtarel.Gui
{
    public class GsGvlObject : GsObject
    {
        public GsGvlObject() : base(GsObjectType.Gvl, "gvl")
        {}

        #region implemented Properties

        public string FileName { get; set; }

        public int FileTime { get; set; }

        public bool ExpImp { get; set; }

        #endregion

        protected override void AddHeader(StringBuilder sb)
        {
            base.AddHeader(sb);
            sb.AppendLine(@"(* @GLOBAL_VARIABLE_LIST := '{0}' *)", Name);
        }

        protected override void AddFooter(StringBuilder sb)
        {
            base.AddFooter(sb);
            sb.AppendLine(@"(* @OBJECT_END := '{0}' *)", Name);
        }

        /// <summary>
        /// Each element must exist, and int.Parse and bool.Parse throw on bad text; bool.Parse
        /// ignores case, so the lowercase "true" or "false" that WriteMore writes reads back.
        /// </summary>
        protected override void ReadMore(XElement root)
        {
            FileName = root.Element("file-name").Value;
            FileTime = int.Parse(root.Element("file-time").Value);
            ExpImp = bool.Parse(root.Element("exp-imp").Value);
        }

        protected override void WriteMore(XmlWriter xw)
        {
            xw.WriteStartElement("file-name");
            xw.WriteCData(FileName);
            xw.WriteEndElement();
            xw.WriteElementString("file-time", FileTime.ToString());
            xw.WriteElementString("exp-imp", ExpImp.ToString().ToLower());
        }
    }
}
