/*
 * Supplies the main control's nested display types and its interface checks. Resource tree nodes
 * wrap catalog objects and pick icons by resource type, and a filtered variant records where a
 * search term matched in the node text. Interface tree nodes wrap configurable objects, build
 * child nodes for an object's network variables and configuration properties, and derive icon keys
 * from direction, lock and optional state in RefreshVisuals. GetWarnings first refreshes
 * configuration property default lines and inherited network variable sizes on LonInterface, then
 * lazily yields Warning subclasses for sizes, counts, missing types and long names. Extension
 * methods split strings into groups and convert bytes to and from hexadecimal text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using Galtarel.Gui.Properties;
using Galtarel.Gui.ResourceData;

namespace Galtarel.Gui
{
    public partial class MainControl : UserControl
    {
        /// <summary>
        /// Lets a list control show a localized label for an enum value: ToString returns the
        /// resource text, and the implicit conversion hands back the enum value itself.
        /// </summary>
        private class TranslatedEnumValue<TEnum>
        {
            private string _text;

            public TranslatedEnumValue(TEnum value)
            {
                // The resource key is the enum type name, an underscore and the value name, so
                // value Red of an enum Color looks up "Color_Red"; when GetString finds nothing it
                // returns null and the value's own name is shown instead.
                _text = Resources.ResourceManager.GetString(String.Format("{0}_{1}", typeof(TEnum).Name, value.ToString())) ?? value.ToString();
                Value = value;
            }

            public TEnum Value { get; private set; }

            public override string ToString()
            {
                return _text;
            }

            public static implicit operator TEnum(TranslatedEnumValue<TEnum> v)
            {
                return v.Value;
            }
        }

        #region Nested type: ResourceTreeNode

        /// <summary>
        /// Tree node that carries a catalog resource; functional profiles and network variable
        /// types get an icon key, and any other resource keeps the tree's default image.
        /// </summary>
        private class ResourceTreeNode : TreeNode
        {
            public ResourceTreeNode(object resource, string text)
                : this(resource, text, false)
            {
            }

            public ResourceTreeNode(object resource, string text, bool isCp)
            {
                IsCp = isCp;
                ResourceObject = resource;
                Text = text;

                // A network variable type gets the configuration property icon when the node was
                // built with isCp set, otherwise the network variable icon.
                if (resource is FunctionalProfile)
                    SelectedImageKey = ImageKey = "Object.png";
                else if (resource is NetworkVariableType)
                    SelectedImageKey = ImageKey = IsCp ? "ConfigurationProperty.png" : "NetworkVariable.png";
            }

            public object ResourceObject { get; set; }
            public bool IsCp { get; set; }

            /// <summary>
            /// Combines the grandparent node's text with this node's text, so it assumes the node
            /// sits at least two levels deep in the tree.
            /// </summary>
            public string SearchString
            {
                get { return Parent.Parent.Text + "/" + Text; }
            }
        }

        #endregion

        #region Nested type: FilteredResourceTreeNode

        /// <summary>
        /// Copy of an existing resource node for a filtered view, keeping the same resource, text
        /// and isCp flag and recording where the filter first matches the text.
        /// </summary>
        private class FilteredResourceTreeNode : ResourceTreeNode
        {
            public FilteredResourceTreeNode(ResourceTreeNode original, string filter)
                : base(original.ResourceObject, original.Text, original.IsCp)
            {
                // The match ignores case: text "nviTemp" with filter "temp" gives index 3 and
                // length 4.
                FilterIndex = Text.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase);
                if (FilterIndex < 0)
                {
                    // No match leaves an empty range at position 0.
                    FilterIndex = 0;
                    FilterLength = 0;
                    return;
                }

                FilterLength = filter.Length;
            }

            public int FilterIndex { get; private set; }
            public int FilterLength { get; private set; }
        }

        #endregion

        #region Nested type: ResourceLoadType

        /// <summary>
        /// All has the value 3, which is the bitwise combination of Load (1) and MergeAndDisplay
        /// (2).
        /// </summary>
        private enum ResourceLoadType
        {
            Load = 1,
            MergeAndDisplay = 2,
            All = 3
        }

        #endregion

        #region Nested type: NvComboBoxItem

        /// <summary>
        /// Combo box item for a network variable type; a null type gives the "&lt;&lt;None&gt;&gt;"
        /// entry with no Identifier, and otherwise the identifier is built from the type index and
        /// the owning file's ProgId and Scope.
        /// </summary>
        private class NvComboBoxItem
        {
            public NvComboBoxItem(NetworkVariableType nvt)
            {
                if (nvt != null)
                {
                    Name = nvt.ProgrammaticName;
                    Identifier = new ResourceIdentifier
                        {
                            Key = nvt.Index,
                            ProgId = nvt.File.ProgId,
                            Scope = nvt.File.Scope
                        };
                }
                else
                {
                    Name = "<<None>>";
                }
            }

            public ResourceIdentifier Identifier { get; set; }

            public string Name { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        #endregion

        #region Nested type: InterfaceTreeNode

        /// <summary>
        /// Base node for an object in the edited interface; RefreshVisuals sets the text from the
        /// object's DisplayName, and IsLocked is false unless a subclass overrides it. The
        /// constructor does not refresh, so subclasses call RefreshVisuals themselves once they are
        /// set up.
        /// </summary>
        private class InterfaceTreeNode : TreeNode
        {
            public virtual bool IsLocked
            {
                get { return false; }
            }

            public object ResourceObject { get; set; }
            public ConfigurableObject Object { get; protected set; }

            /// <summary>
            /// Null for a root node or when the parent is not an interface node.
            /// </summary>
            public InterfaceTreeNode ParentInterfaceTreeNode
            {
                get
                {
                    return Parent as InterfaceTreeNode;
                }
            }

            public virtual void RefreshVisuals()
            {
                Text = Object.DisplayName;
            }

            public InterfaceTreeNode(ConfigurableObject obj)
            {
                Object = obj;
            }
        }

        #endregion

        #region Nested type: LonMarkObjectTreeNode

        private class LonMarkObjectTreeNode : InterfaceTreeNode
        {
            public LonMarkObjectTreeNode(LonMarkObject lmo)
                : base(lmo)
            {
                // Network variable nodes are added before configuration property nodes, so they
                // are listed first under the object.
                Nodes.AddRange(LonMarkObject.NetworkVariables.Select(nv => new NvTreeNode(nv)).ToArray());
                Nodes.AddRange(LonMarkObject.ConfigurationProperties.Select(cp => new CpTreeNode(cp)).ToArray());

                RefreshVisuals();
            }

            public override void RefreshVisuals()
            {
                base.RefreshVisuals();

                // The locked icon follows the LonMark object's own lock state.
                SelectedImageKey = ImageKey = IsLocked ? "ObjectLocked.png" : "Object.png";
            }

            public override bool IsLocked
            {
                get { return LonMarkObject.IsLocked; }
            }

            public LonMarkObject LonMarkObject
            {
                get { return Object as LonMarkObject; }
            }
        }

        #endregion

        #region Nested type: MemberTreeNode

        /// <summary>
        /// Member nodes take their lock state from the wrapped network variable or configuration
        /// property.
        /// </summary>
        private class MemberTreeNode : InterfaceTreeNode
        {
            public MemberTreeNode(ConfigurableObject nvcp)
                : base(nvcp)
            {
            }

            public override bool IsLocked
            {
                get { return Object.IsLocked; }
            }
        }

        #endregion

        #region Nested type: NvTreeNode

        private class NvTreeNode : MemberTreeNode
        {
            public NvTreeNode(NetworkVariable nv)
                : base(nv)
            {
                RefreshVisuals();
            }

            public override void RefreshVisuals()
            {
                base.RefreshVisuals();

                var nv = Object as NetworkVariable;
                // The key is built from the direction name plus a state suffix, and Locked takes
                // precedence over Optional: a locked input gives "NetworkVariableInputLocked.png",
                // and an unlocked, non-optional input gives "NetworkVariableInput.png".
                var iconName = String.Format(
                    "NetworkVariable{0}{1}.png",
                    nv.Direction,
                    IsLocked
                        ? "Locked"
                        : nv.IsOptional ? "Optional" : "");
                SelectedImageKey = ImageKey = iconName;
            }
        }

        #endregion

        #region Nested type: CpTreeNode

        private class CpTreeNode : MemberTreeNode
        {
            public CpTreeNode(ConfigurationProperty cp) : base(cp)
            {
                RefreshVisuals();
            }

            public override void RefreshVisuals()
            {
                base.RefreshVisuals();

                var cp = Object as ConfigurationProperty;
                // A property implemented as a network variable that is optional and unlocked gives
                // "ConfigurationPropertyAsNvOptional.png".
                var iconName = String.Format(
                    "ConfigurationProperty{0}{1}.png",
                    cp.ImplementAsNv ? "AsNv" : "",
                    IsLocked
                        ? "Locked"
                        : cp.IsOptional ? "Optional" : "");
                SelectedImageKey = ImageKey = iconName;
            }
        }

        #endregion

        /// <summary>
        /// Iterator method: nothing, including the refresh steps at the start, runs until the
        /// result is enumerated, and those steps run again on every enumeration.
        /// </summary>
        public IEnumerable<Warning> GetWarnings()
        {
            ConfigurationProperty prevCp = null;
            // Walks the plain property list and then the implemented-as-NV list; a property that
            // appears twice in a row is refreshed only once for that run, while repeats further
            // apart are refreshed again.
            foreach (var cp in LonInterface.GetCpsList().Concat(LonInterface.GetCpsAsNvsList()).OfType<ConfigurationProperty>())
            {
                if (prevCp != cp)
				{
					NetworkVariable parentNv;
		            // Only the out parameter is used: the parent network variable goes into the
		            // default value line update together with the type and element count.
		            LonInterface.GetParentLmoIndex(cp, out parentNv);
					cp.UpdateDefaultValueLines(cp.GetNvtType(LonInterface.Catalog), parentNv, LonInterface.GetCpElementCount(cp));
				}

	            prevCp = cp;
            }

            // Variables with no own template but an inherited type take their byte size from the
            // catalog template; when none is found the size stays unchanged. This has to happen
            // before the size checks below so that they see the updated sizes.
            var nvsToTrim = LonInterface.GetNvList().OfType<NetworkVariable>().Where(x => x.TemplateIdentifier == null && x.Inherits != null);
            foreach (var nv in nvsToTrim)
            {
                var nvType = LonInterface.Catalog.GetTemplate(nv);
                if (nvType != null)
                    nv.ByteSize = nvType.Size;
            }

            // Network variables and properties implemented as NVs are limited to 31 bytes and
            // plain properties to 248; for example a 40-byte variable yields a warning citing 40
            // and 31.
            foreach (var cp in LonInterface.GetCpsAsNvsList().OfType<ConfigurationProperty>().Where(cp => cp.ByteSize > 31))
                yield return new TooLargeWarning(cp);
            foreach (var nv in LonInterface.GetNvList().OfType<NetworkVariable>().Where(nv => nv.ByteSize > 31))
                yield return new TooLargeWarning(nv);
            foreach (var cp in LonInterface.GetCpsList().OfType<ConfigurationProperty>().Where(cp => cp.ByteSize > 248))
                yield return new TooLargeWarning(cp, 248);

            // The variable count comes from the full NV list and is compared with
            // BlobPerBlockLength, while properties are capped at 2048.
            var nvCount = LonInterface.GetAllNvList().Count();
            if (nvCount > BlobPerBlockLength)
                yield return new TooManyWarning(Resources.TooManyWarning_NetworkVariables, nvCount, BlobPerBlockLength);

            var cpCount = LonInterface.GetCpsList().Count();
            if (cpCount > 2048)
                yield return new TooManyWarning(Resources.TooManyWarning_ConfigurationProperties, cpCount, 2048);

            // Variables with neither a template nor an inherited type get a warning; ToList takes
            // a snapshot of the list before any warnings are yielded.
            foreach (var nv in LonInterface.GetNvList().OfType<NetworkVariable>().Where(x => x.TemplateIdentifier == null && x.Inherits == null).ToList())
            {
                LonInterface.LonMarkObjects.FirstOrDefault(lmo => lmo.NetworkVariables.Contains(nv));
                yield return new NoTypeAssignedWarning(nv);
            }

            // Collects LonMark objects whose Key is not -1, properties implemented as NVs, and
            // every network variable of every LonMark object, and keeps those with names longer
            // than 16 characters.
            var objNames = LonInterface.LonMarkObjects.Cast<ConfigurableObject>().Where(l => l.Key != -1).Concat(LonInterface.GetCpsAsNvsList()).Concat(LonInterface.LonMarkObjects.SelectMany(lmo => lmo.NetworkVariables)).Where(x => x.Name.Length > 16).ToList();

            foreach (var obj in objNames)
                yield return new NameTooLongWarning(obj);
        }
    }

    internal static class MainControlExtensions
    {
        /// <summary>
        /// Puts the separator between groups of groupLength characters: "9000" with 2 and ':' gives "90:00".
        /// </summary>
        public static string SeparateGroups(this string s, int groupLength, char separator)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < s.Length; i += groupLength)
            {
                if (i > 0)
                    sb.Append(separator);
                // The last group may be shorter: "12345" with 2 and ':' gives "12:34:5".
                sb.Append(s.Substring(i, Math.Min(groupLength, s.Length - i)));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Two uppercase hex digits per byte, so {0x0A, 0xFF} gives "0AFF".
        /// </summary>
        public static string ToHexString(this byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (var b in bytes)
                sb.AppendFormat("{0:X2}", b);

            return sb.ToString();
        }

        /// <summary>
        /// Reads two characters per byte and expects an even number of hex digits, in either case:
        /// "0aff" gives {0x0A, 0xFF}.
        /// </summary>
        public static byte[] FromHexString(this string hex)
        {
            var result = new byte[hex.Length / 2];
            for (var i = 0; i < hex.Length; i += 2)
                result[i / 2] = byte.Parse(hex.Substring(i, 2), NumberStyles.HexNumber);

            return result;
        }
    }

    /// <summary>
    /// A warning with no AppliesTo refers to the whole interface, and AppliesToText then shows the
    /// interface label from resources. Solution is optional.
    /// </summary>
    public class Warning
    {
        public ConfigurableObject AppliesTo { get; set; }

        public virtual string AppliesToText
        {
            get
            {
                if (AppliesTo == null)
                    return Resources.Warning_Interface;

                return AppliesTo.Name;
            }
        }

        public string Text { get; set; }

        public string Solution { get; set; }
    }

    public class TooLargeWarning : Warning
    {
        public TooLargeWarning(ConfigurableObject co) : this(co, 31)
        {
        }

        /// <summary>
        /// The size shown comes from ByteSize for a network variable or a configuration property
        /// and is 0 for any other object; the one-argument constructor passes 31 as max.
        /// </summary>
        public TooLargeWarning(ConfigurableObject co, int max)
        {
            var nv = co as NetworkVariable;
            var cp = co as ConfigurationProperty;
            var size = nv != null ? nv.ByteSize : cp != null ? cp.ByteSize : 0;
            Text = String.Format(Resources.TooLargeWarning_Text, size, max);
            AppliesTo = co;
        }
    }

    public class NameTooLongWarning : Warning
    {
        public NameTooLongWarning(ConfigurableObject co) : this(co, 16)
        {
        }

        /// <summary>
        /// Only the limit appears in the text; the one-argument form uses 16.
        /// </summary>
        public NameTooLongWarning(ConfigurableObject co, int max)
        {
            Text = String.Format(Resources.NameTooLongWarning_Text, max);
            AppliesTo = co;
        }
    }

    /// <summary>
    /// AppliesTo stays unset, so this count warning is shown against the interface as a whole.
    /// </summary>
    public class TooManyWarning : Warning
    {
        public TooManyWarning(string what, int count, int max)
        {
            Text = String.Format(Resources.TooManyWarning_Text, what, count, max);
        }
    }

    public class NoTypeAssignedWarning : Warning
    {
        public NoTypeAssignedWarning(NetworkVariable co)
        {
            Text = Resources.NoTypeAssignedWarning_Text;
            AppliesTo = co;
        }
    }

    /// <summary>
    /// Adds no members; it gives SdStringTooLongWarning a common base type.
    /// </summary>
    public class GeneratorWarning : Warning
    {
    }
    
    public class SdStringTooLongWarning : GeneratorWarning
    {
        /// <summary>
        /// Leaves AppliesTo unset and is the one shown warning that fills in Solution.
        /// </summary>
        public SdStringTooLongWarning(string name, int count, int max)
        {
            Text = String.Format(Resources.SdStringTooLongWarning_Text, name, count, max);
            Solution = Resources.SdStringTooLongWarning_Solution;
        }
    }
}
