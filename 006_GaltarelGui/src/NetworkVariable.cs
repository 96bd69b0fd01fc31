/*
 * Models one network variable of an interface: its type reference (a template identifier or an
 * inherited type), direction, timing and service settings, attached configuration properties and
 * byte size. One constructor copies a variable from resource data, and another builds a variable
 * from a catalog type and a direction. Validate applies the size, type and name limits to this
 * single variable. Key falls back to the inherited type's key when the variable has none of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Galtarel.Gui.ResourceData;

namespace Galtarel.Gui
{
    public class NetworkVariable : ConfigurableObject, Validation.IValidatable
    {
        /// <summary>
        /// At most 31 bytes, a type (template or inherited) and a name of at most 16 characters.
        /// </summary>
        public IEnumerable<Warning> Validate()
        {
            if (ByteSize > 31)
                yield return new TooLargeWarning(this);
            if (TemplateIdentifier == null && Inherits == null)
                yield return new NoTypeAssignedWarning(this);
            if (Name != null && Name.Length > 16)
                yield return new NameTooLongWarning(this);
        }

        #region Constructors

        public NetworkVariable()
        {
        }

        /// <summary>
        /// The direction comes from the programmatic name: a name starting with "nvi" is an input
        /// and anything else is an output. Mandatory variables are locked and all others are
        /// optional, and the direction is locked either way.
        /// </summary>
        public NetworkVariable(ResourceData.NetworkVariable nv)
            : this(nv.Type, nv.ProgrammaticName.StartsWith("nvi") ? Direction.Input : Direction.Output)
        {
            OriginalName = Name = nv.ProgrammaticName;
            IsMandatory = nv.IsMandatory;
            IsOptional = !nv.IsMandatory;
            IsDirectionLocked = true;
            IsLocked = nv.IsMandatory;
            Direction = nv.ProgrammaticName.StartsWith("nvi") ? Direction.Input : Direction.Output;

            MemberNumber = nv.MemberNumber;
        }

        /// <summary>
        /// A null type leaves the name, template identifier and byte size at their defaults;
        /// otherwise both Index and Key of the identifier are set to the type index.
        /// </summary>
        public NetworkVariable(NetworkVariableType nvt, Direction direction)
        {
            if (nvt != null)
            {
                OriginalName = Name = nvt.ProgrammaticName;
                TemplateName = nvt.ProgrammaticName;
                Direction = direction;
                TemplateIdentifier = new ResourceIdentifier
                {
                    Index = nvt.Index,
                    Key = nvt.Index,
                    ProgId = nvt.File.ProgId,
                    Scope = nvt.File.Scope
                };
                ByteSize = nvt.Size;
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Created once and exposed without a setter, so callers fill and edit this same list in
        /// place.
        /// </summary>
        private List<ConfigurationProperty> _configurationProperties = new List<ConfigurationProperty>();

        public ResourceIdentifier Inherits { get; set; }
        public int MinSendTime { get; set; }
        public int MaxSendTime { get; set; }
        public int MaxReceiveTime { get; set; }

        public bool IsPriority { get; set; }
        public ServiceType ServiceType { get; set; }
        public Direction Direction { get; set; }
        public Modificator Modificator { get; set; }

        [XmlArray]
        [XmlArrayItem(typeof(ConfigurationProperty))]
        public List<ConfigurationProperty> ConfigurationProperties
        {
            get { return _configurationProperties; }
        }

        public bool IsDirectionLocked { get; set; }

        public int ByteSize { get; set; }

        /// <summary>
        /// A negative base key falls back to the inherited type's key, or to -1 when nothing is
        /// inherited; for example a base key of -1 with Inherits.Key 5 returns 5.
        /// </summary>
        public override int Key
        {
            get
            {
                var key = base.Key;
                if (key < 0)
                {
                    if (Inherits == null)
                        return -1;

                    return Inherits.Key;
                }

                return key;
            }
        }
        #endregion
    }
}
