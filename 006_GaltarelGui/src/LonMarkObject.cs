/*
 * Models a LonMark functional block that holds NVs and its own CPs, with each NV holding further
 * CPs. The FunctionalProfile constructor fills these lists from a profile's mandatory members and
 * records the template it came from. GetAllNvs and GetConfigurationProperties split every CP by
 * ImplementAsNv, so each CP lands in exactly one of the two results. The lists are exposed
 * directly for XML serialization.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Galtarel.Gui.ResourceData;

namespace Galtarel.Gui
{
    public class LonMarkObject : ConfigurableObject, Validation.IValidatable
    {
        /// <summary>
        /// Objects from a profile (Key not -1) keep their names within 16 characters.
        /// </summary>
        public IEnumerable<Warning> Validate()
        {
            // A name of exactly 16 characters passes, and a null name never warns.
            if (Key != -1 && Name != null && Name.Length > 16)
                yield return new NameTooLongWarning(this);
        }

        #region Fields


        private List<NetworkVariable> _networkVariables = new List<NetworkVariable>();
        private List<ConfigurationProperty> _configurationProperties = new List<ConfigurationProperty>();

        #endregion

        public LonMarkObject()
        {
        }

        /// <summary>
        /// Creates a new LonMarkObject from a <see cref="FunctionalProfile"/>.
        /// </summary>
        public LonMarkObject(FunctionalProfile fpt) : this()
        {
            // A null profile leaves both lists empty and sets no name or template.
            if (fpt == null)
            {
                return;
            }

            NetworkVariables.AddRange(
                fpt.NetworkVariables
                    .Where(nv => nv.IsMandatory)
                    .Select(nv => new NetworkVariable(nv)));

            // NVs are added first because each CP with AppliesTo is attached by name to one of
            // them; First throws if no mandatory NV has that programmatic name.
            foreach (var pair in fpt.ConfigurationProperties
                .Where(cp => cp.IsMandatory)
                .Select(cp => new { Type = cp, Object = new ConfigurationProperty(cp) }))
            {
                if (pair.Type.AppliesTo != null)
                {
                    var nv = NetworkVariables.First(x => x.Name == pair.Type.AppliesTo.ProgrammaticName);
                    nv.ConfigurationProperties.Add(pair.Object);

                    // Default values are sized for the NV's element count, and an NV without one
                    // counts as one element.
                    pair.Object.UpdateDefaultValueLines(
                        pair.Type.Type,
                        nv,
                        nv.ElementCount ?? 1);
                }
                else
                {
                    ConfigurationProperties.Add(pair.Object);
                }
            }

            TemplateName = fpt.ProgrammaticName;
            
            // The node object also gets the three named NVs, locked, and the block itself becomes
            // locked and mandatory.
            if (fpt.ProgrammaticName == "SFPTnodeObject")
            {
                var additional = new string[]{ "nviFileReq", "nvoFileStat", "nviFilePos" };

                NetworkVariables.AddRange(
                    fpt.NetworkVariables
                        .Where(nv => additional.Contains(nv.ProgrammaticName))
                        .Select(nv => new NetworkVariable(nv) { IsLocked = true }));

                IsLocked = IsMandatory = true;
            }

            OriginalName = Name = fpt.ProgrammaticName;
            
			TemplateIdentifier = new ResourceIdentifier {
                Index = fpt.Index,
                Key = fpt.Key,
                ProgId = fpt.File.ProgId,
                Scope = fpt.File.Scope
            };
        }

        #region SerializationAndDeserialization

        public IEnumerable<ConfigurableObject> GetAllNvs() {
            // Yields all NVs first, then the CPs attached to NVs, then the block-level CPs,
            // keeping only CPs with ImplementAsNv.
            return NetworkVariables.Cast<ConfigurableObject>().Concat(
                NetworkVariables.SelectMany(x => x.ConfigurationProperties)
                    .Concat(ConfigurationProperties).Where(x => x.ImplementAsNv).Cast<ConfigurableObject>());
        }

        public IEnumerable<ConfigurableObject> GetConfigurationProperties() {
            // Takes the same CPs in the same order as GetAllNvs but keeps those without
            // ImplementAsNv, and includes no NVs.
            return NetworkVariables.SelectMany(x => x.ConfigurationProperties)
                .Concat(ConfigurationProperties).Where(x => !x.ImplementAsNv).Cast<ConfigurableObject>();
        }

        public static LonMarkObject CreateVirtualFunctionalBlock()
        {
            // The virtual block starts with no NVs or CPs, and its template identifier has Index
            // and Key -1.
            LonMarkObject virtualFunctionalBlock = new LonMarkObject();
            virtualFunctionalBlock.IsLocked = true;
            virtualFunctionalBlock.Name = "Virtual functional block";
            virtualFunctionalBlock.TemplateIdentifier = new ResourceIdentifier() { Index = -1, Key = -1 };
            return virtualFunctionalBlock;
        }

        #endregion SerializationAndDeserialization

        #region PublicProperties

        [XmlArray]
        [XmlArrayItem(typeof(NetworkVariable))]
        public List<NetworkVariable> NetworkVariables
        {
            get
            {
                return _networkVariables;
            }
        }

        [XmlArray]
        [XmlArrayItem(typeof(ConfigurationProperty))]
        public List<ConfigurationProperty> ConfigurationProperties
        {
            get
            {
                return _configurationProperties;
            }
        }

        #endregion PublicProperties

    }
}
