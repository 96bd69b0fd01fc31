/*
 * GsObject subtype stored under XML root "dut" with no body; its export text adds an
 * end-of-declaration marker after the interface.
 */
using System.Text;

namespace Galtarel.Gui
{
    public class GsDutObject : GsObject
    {
        public GsDutObject() : base(GsObjectType.Dut, "dut")
        {}

        protected override void AddFooter(StringBuilder sb)
        {
            base.AddFooter(sb);
            sb.AppendLine(@"(* @END_DECLARATION := '0' *)");
        }
    }
}
