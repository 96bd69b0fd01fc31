/*
 * Helpers for code generation over network variable types: they find the type template behind a
 * configuration property or network variable, walk type trees through Children and Parent, build
 * generated identifiers from programmatic names, and format text into a StringBuilder. The naming
 * helpers climb Parent links to the root, whose name gets the "typ" prefix.
 */
using Galtarel.Gui.ResourceData;
using JalriRia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Catalog = Galtarel.Gui.ResourceData.Catalog;
using ConfigurableObject = Galtarel.Gui.ConfigurableObject;
using ConfigurationProperty = Galtarel.Gui.ConfigurationProperty;
using Enumeration = Galtarel.Gui.ResourceData.Enumeration;
using NetworkVariable = Galtarel.Gui.NetworkVariable;
using NetworkVariableType = Galtarel.Gui.ResourceData.NetworkVariableType;

namespace Galtarel.Gui
{
    static class CodeGeneratorExtensions
    {
        /// <summary>
        /// Checks ConfigurationProperty before NetworkVariable and looks the template up in the
        /// catalog; any other kind of object yields null.
        /// </summary>
        public static NetworkVariableType GetNvtType(this ConfigurableObject co, Catalog catalog)
        {
            ConfigurationProperty cp = co as ConfigurationProperty;
            if (cp != null) return ResourceApiHelpers.GetTemplate(catalog, cp);
            NetworkVariable nv = co as NetworkVariable;
            if (nv != null) return ResourceApiHelpers.GetTemplate(catalog, nv);
            return null;
        }

        /// <summary>
        /// Lazy pre-order walk that yields the root first, then each child's subtree in Children
        /// order.
        /// </summary>
        public static IEnumerable<NetworkVariableType> GetContainedTypes(this NetworkVariableType root)
        {
            yield return root;
            foreach (NetworkVariableType nvt in root.Children)
            {
                foreach (NetworkVariableType child in nvt.GetContainedTypes())
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Splitting drops empty pieces, so doubled or edge underscores vanish; each piece becomes
        /// an upper first letter plus a lowered rest, e.g. "TEMP_set__pt" gives "TempSetPt", and ""
        /// gives "".
        /// </summary>
        public static string UnderscoresToPascal(this string s)
        {
            string[] ss = s.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Join("", ss.Select(w => w.Substring(0, 1).ToUpper() + (w.Length > 1 ? w.Substring(1).ToLower() : "")).ToArray());
        }

        public static string GetGeneratedName(this Enumeration e)
        {
            return e.Tag;
        }

        public static string GetGeneratedName(this NetworkVariableType nvt)
        {
            return "typ" + nvt.ProgrammaticName.UnderscoresToPascal();
        }

        public static string GetGeneratedNameWithoutPrefix(this NetworkVariableType nvt)
        {
            return nvt.ProgrammaticName.UnderscoresToPascal();
        }

        /// <summary>
        /// Prefixes each ancestor's programmatic name, but uses the root's "typ" generated name
        /// instead, then strips bracketed spans: value under item[4] under root SNVT_foo gives
        /// "typSnvtFoo_item[4]_value", then "typSnvtFoo_item_value".
        /// </summary>
        public static string GetGeneratedNameChain(this NetworkVariableType nvt)
        {
            string s = nvt.ProgrammaticName;
            for (var p = nvt.Parent; p != null; p = p.Parent)
            {
                if (p.Parent == null) s = p.GetGeneratedName() + "_" + s;
                else s = p.ProgrammaticName + "_" + s;
            }
            while (true)
            {
                int lindex = s.IndexOf("[");
                if (lindex < 0) break;

                int rindex = s.IndexOf("]");
                if (rindex < lindex) break;

                s = s.Substring(0, lindex) + s.Substring(rindex + 1);
            }

            return s;
        }

        public static string GetRootNamePascal(this NetworkVariableType nvt)
        {
            var root = nvt;
            while (root.Parent != null) root = root.Parent;
            return root.GetGeneratedName();
        }

        /// <summary>
        /// Starts from the parent, so nvt is expected to have one; for such types the result equals
        /// GetRootNamePascal.
        /// </summary>
        public static string GetDirectory(this NetworkVariableType nvt)
        {
            var root = nvt.Parent;
            while (root.Parent != null) root = root.Parent; // this will advance until it reaches the root nvt
            return root.GetGeneratedName();
        }

        /// <summary>
        /// A call with only a format string binds to StringBuilder's own AppendLine(string),
        /// because instance methods win over extensions, so braces are then kept as written.
        /// </summary>
        public static void AppendLine(this StringBuilder sb, string format, params object[] args)
        {
            sb.AppendLine(string.Format(format, args));
        }

        public static void Append(this StringBuilder sb, string format, params object[] args)
        {
            sb.Append(string.Format(format, args));
        }

        /// <summary>
        /// Yields each element and then, depth first, its struct-typed children and their struct
        /// descendants; a non-struct child is skipped together with its subtree.
        /// </summary>
        public static IEnumerable<NetworkVariableType> AddSubStructs(this IEnumerable<NetworkVariableType> sequence)
        {
            foreach (NetworkVariableType nvt in sequence)
            {
                yield return nvt;
                foreach (NetworkVariableType child in nvt.Children.Where(c => c.NvtType == NvtType.NVT_TYPE_STRUCT).AddSubStructs())
                {
                    yield return child;
                }
            }
        }
    }
}
