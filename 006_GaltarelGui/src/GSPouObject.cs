/*
 * GsObject subtype stored under XML root "pou" whose body is kept in an "st" element and closed by
 * an END_ line on export.
 */
using System.Text;

namespace Galtarel.Gui
{
    public class GsPouObject : GsObject
    {
        public GsPouObject() : base(GsObjectType.Pou, "pou")
        {
            BodyElementName = "st";
        }

        public string TextAfterFooter { get; set; }

        protected override void AddFooter(StringBuilder sb)
        {
            base.AddFooter(sb);
            sb.AppendLine(@"(* @END_DECLARATION := '0' *)");
        }

        protected override void AddBodyFooter(StringBuilder sb)
        {
            base.AddBodyFooter(sb);
            // Uses the first space-separated word of the interface, so "FUNCTION_BLOCK Foo" yields
            // "END_FUNCTION_BLOCK"; TextAfterFooter is then appended without a newline.
            sb.AppendLine("END_{0}", InterfaceText.Split(' ')[0]);
            sb.Append(TextAfterFooter);
        }
    }
}
