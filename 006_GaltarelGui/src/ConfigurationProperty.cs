using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using JalriRia;
using Galtarel.Gui.ResourceData;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Galtarel.Gui
{
	#region ConfigurableObject

	/// <summary>
	/// Represents a property that can be configured.
	/// This object aggregates a ConfigurationProperty with its default values.
	/// This object aggregates a NetworkVariable with property.
	/// </summary>
	[XmlInclude(typeof(NetworkVariable))]
	[XmlInclude(typeof(LonMarkObject))]
    [XmlInclude(typeof(ConfigurationProperty))]
    public class ConfigurableObject
    {
        public ResourceIdentifier TemplateIdentifier;

        /// <summary>
        /// -1 marks an object that has no template.
        /// </summary>
        public virtual int Key { get { return TemplateIdentifier == null ? -1 : TemplateIdentifier.Key; } }

        /// <summary>the name of the base type e.g. "SNVT_switch"</summary>
        public string TemplateName { get; set; }

        /// <summary>
        ///  the name of the property here in the SD e.g. "nvoSwitch[3]"
        ///  you can edit this, in fact you have to change this to reflect
        ///  renaming. check that this any maybe all elements have unique
        ///  names at the end.
        /// </summary>
        public string Name { get; set; }

        public string DisplayName
        {
            get
            {

                var count = ElementCount;
                // Appends the count override, for example Name "nvoSwitch" with ElementCount 3
                // shows "nvoSwitch[3]"; without an override the plain Name is shown.
                return count.HasValue ? string.Format("{0}[{1}]", Name, ElementCount.Value) : Name;

            }
        }


        /// <summary>
        /// let it unchanged e.g.nvoSwitch
        /// thus count is "[3]"
        /// </summary>
        public string OriginalName { get; set; }

        /// <summary>
        /// If you need to change this, discuss it.
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>Restricted by definition in profile</summary>
        public bool IsMandatory { get; set; }

        /// <summary>Restricted by definition in profile</summary>
        public bool IsOptional { get; set; }

        public int MemberNumber  { get; set; }

        //(opt) local count override as size limitation
        public int? ElementCount { get; set; }

    }
    #endregion ConfigurableObject

    #region ConfigurationProperty

    /// <summary>
    /// Represents a property that can be configured.
    /// Also represents a Network Variable.
    /// This object aggregates a SNVT with its default values.
    /// </summary>
    public class ConfigurationProperty : ConfigurableObject, Validation.IValidatable
	{
        /// <summary>
        /// A property implemented as a network variable has the NV limits (31 bytes, 16 characters);
        /// other properties may hold up to 248 bytes.
        /// </summary>
        public IEnumerable<Warning> Validate()
        {
            if (ImplementAsNv)
            {
                if (ByteSize > 31)
                    yield return new TooLargeWarning(this);
                if (Name != null && Name.Length > 16)
                    yield return new NameTooLongWarning(this);
            }
            else if (ByteSize > 248)
                yield return new TooLargeWarning(this, 248);
        }

        private List<DefaultValueLineContainer> _defaultValue = new List<DefaultValueLineContainer>();
        private List<DefaultValueLine> _legacyDefaultValue = new List<DefaultValueLine>();

		public ConfigurationProperty ()
		{

		}

        public bool ImplementAsNv { get; set; }

        /// <summary>alias "inheritable"
        /// gets propagated to and from child nv</summary>
        public bool MustInherit { get; set; }

        /// <summary>
        /// Populate from SDS.
        /// </summary>
        /// <param name="cp">Configuration property from device resource data</param>
        public ConfigurationProperty(Galtarel.Gui.ResourceData.ConfigurationProperty cp) : this(cp.Type)
        {
            this.OriginalName = this.Name = cp.ProgrammaticName;
            this.IsMandatory = cp.IsMandatory;
            // Optional is always the opposite of mandatory here, and mandatory properties start
            // locked.
            this.IsOptional = !cp.IsMandatory;
            IsLocked = IsMandatory;
        }

        /// <summary>
        /// Creates a config prop locally
        /// </summary>
        /// <param name="cpt">Configuration property type (SNVT)</param>
        public ConfigurationProperty(Galtarel.Gui.ResourceData.NetworkVariableType cpt)
        {
            OriginalName = Name = cpt.ProgrammaticName; TemplateName = cpt.ProgrammaticName;
            MustInherit = cpt.IsInheritable;
            // Key is set to the type's Index, so Key and Index are equal for locally created
            // properties.
            TemplateIdentifier = new ResourceIdentifier() { Index = cpt.Index, Key = cpt.Index, ProgId = cpt.File.ProgId, Scope = cpt.File.Scope};

            ByteSize = cpt.Size;            
            Restrictions = CpRestrictionFlags.NoRestrictions;
            UpdateDefaultValueLines(cpt, null,1);
        }


        public void UpdateDefaultValueLines(Galtarel.Gui.ResourceData.NetworkVariableType cpt, NetworkVariable nv , int cpArrayCount)
        {
            // Legacy lines read from older files are moved into container 0 before resizing, so
            // they survive as the first element's previous values and are restored below when the
            // layout still matches.
            if (LegacyDefaultValue.Count > 0)
            {
                // this is "old" init data from resource structure
                // we move it to the defult container list
                DefaultValues.Add(new DefaultValueLineContainer());
                DefaultValues[0].Lines.AddRange(LegacyDefaultValue);
                LegacyDefaultValue.Clear(); // when saved its empty anyway
            }
            // Surplus containers from a previously larger array count are dropped from the end, so
            // only indices 0..cpArrayCount-1 remain; a count of 0 empties the list.
            for (int i= _defaultValue.Count-1; i >= cpArrayCount ;i--)
            {
                this._defaultValue.RemoveAt(i);
            }
 
            for (var cpArrayIterator = 0; cpArrayIterator < cpArrayCount; cpArrayIterator++)
            {
                if (this._defaultValue.Count <= cpArrayIterator)
                {
                    this._defaultValue.Add(new DefaultValueLineContainer());
                }

                // Keeps the old line list before it is replaced, so matching values can be carried
                // over after the type layout is rebuilt.
                var valuesListCopy = _defaultValue[cpArrayIterator].Lines;

                if (cpt.IsInheritable && nv != null)
                {
                    // For inheritable types the template may be replaced by the one the nv
                    // resolves to, so ByteSize and the lines follow the nv's actual type.
                    if (nv.TemplateIdentifier != null || nv.Inherits != null)
                        cpt = ResourceApiHelpers.GetTemplate(cpt.File.Catalog, nv); // can be overridden from nv

                }

                this.ByteSize = cpt.Size;
                // One line per flat field including each array element; array elements get names
                // like "temp[2]" from the stripped base name plus the index.
                _defaultValue[cpArrayIterator].Lines =cpt.GetFlatTypeListWithArrayElements(null).Select(x => new DefaultValueLine
                {
                    Type = x.Type,
                    BaseType = x.Type.NvtType,
                    ElementName = x.Type.IsArrayElement() ? string.Format("{0}[{1}]", x.Type.ProgrammaticName.StripBrackets(), x.ArrayIndex) : x.Type.ProgrammaticName.StripBrackets(),
                    TypeName = x.Type.BaseType,
                    Unit = x.Type.Unit,
                    Value = 0,
                    TypeInfo = x
                }).ToList();


                foreach (var item in _defaultValue[cpArrayIterator].Lines)
                {
                    // Every line starts at its type default; the restore below only overwrites
                    // positions whose value type still matches.
                    item.SetDefault(); // initialise
                }

                #region previous value restoration
                // try to restore old value if structure changes
                if (valuesListCopy != null && valuesListCopy.Count == _defaultValue[cpArrayIterator].Lines.Count)
                {
                    // same number of values
                    for (int i = 0; i < valuesListCopy.Count; i++)
                    {
                        // Values are restored by position, and only when the line count is
                        // unchanged, so a reordered structure of equal length can receive values
                        // in the wrong fields.
                        if (_defaultValue[cpArrayIterator].Lines[i].ValueTypeString == valuesListCopy[i].ValueTypeString)
                        {
                            _defaultValue[cpArrayIterator].Lines[i].Value = valuesListCopy[i].Value;
                        }
                        else
                        {
                            // An int line may take a value stored under another System.Int* type,
                            // which is converted to Int32.
                            if (
                                    _defaultValue[cpArrayIterator].Lines[i].ValueTypeString == "System.Int32" &&
                                    valuesListCopy[i].ValueTypeString.StartsWith("System.Int")
                                ) // strangely the enums are not recognised
                            {
                                _defaultValue[cpArrayIterator].Lines[i].Value = Convert.ToInt32(valuesListCopy[i].Value);
                            }
                        }
                    }
                }
                #endregion previous value restoration
            }
        }

        [XmlArray]
        [XmlArrayItem(typeof(DefaultValueLineContainer))]
        public List<DefaultValueLineContainer> DefaultValues
        {
            get { return this._defaultValue; }
        }

        /// <summary>
        ///  legacy, just for serializing in lst001 files
        ///  introduced for nv arrays 
        ///  "Raw" e.g.in xml becomes nodes
        ///   DefaultValue DefaultValue
        /// </summary>
        [XmlArray("DefaultValue")]
        [XmlArrayItem(typeof(DefaultValueLine))]
        public List<DefaultValueLine> LegacyDefaultValue
        {
            get { return this._legacyDefaultValue; }
        }

        /// <summary>
        /// Written only while lines read from an older file still wait to be moved into
        /// DefaultValues, so a save before that keeps them; otherwise no DefaultValue node is written.
        /// </summary>
        public bool ShouldSerializeLegacyDefaultValue()
        {
            return _legacyDefaultValue.Count > 0;
        }

        public int ByteSize { get; set; }

        /// <summary>
        /// desired restrictions for config prop if inherited/implemented
        /// as evaluated in GetRestrictionString
        /// </summary>
		public CpRestrictionFlags Restrictions { get; set; }

        private int OriginalRessourceScope { get; set; }

        /// <summary>Return the byte representation of the default values.</summary>
        /// <param name="cpArrayIndex">the profile refers to a nvArray of array index
        /// after application of UpdateDefault values, the DefaultValues indizes are available
        /// </param>
        /// <returns>The byte array converted default values of the flat SNVT (including array elements).</returns>
        public byte[] GetDefaultValueAsByteArray(Galtarel.Gui.ResourceData.NetworkVariableType cpt , NetworkVariable nv , int cpArrayIndex)
		{
			// The buffer is zero-filled at ByteSize, so fields without a line, or whose type falls
			// through every branch, stay 0.
			var defaultValues = new byte[ByteSize];
            int i;

            // Requires UpdateDefaultValueLines to have run with a count greater than cpArrayIndex,
            // otherwise the index is out of range.
            foreach (var item in DefaultValues[cpArrayIndex].Lines)
			{
				var offset = item.TypeInfo;
				if (item.Type.IsInteger)
				{
					switch (item.Type.NvtType)
					{
						case NvtType.NVT_TYPE_UNSIGNED_CHAR:
						case NvtType.NVT_TYPE_UNSIGNED_SHORT:
							// Only one byte is written even for the short types, and
							// Convert.ToByte throws outside 0..255.
							defaultValues[offset.ByteOffset] = Convert.ToByte(item.Value);
							break;
						case NvtType.NVT_TYPE_SIGNED_CHAR:
						case NvtType.NVT_TYPE_SIGNED_SHORT:
                            defaultValues[offset.ByteOffset] = unchecked((byte) (Convert.ToSByte(item.Value)));
							break;
						case NvtType.NVT_TYPE_UNSIGNED_LONG:
						case NvtType.NVT_TYPE_SIGNED_LONG:
                            // Long types are written as 2 bytes and long-long types as 4 bytes;
                            // Convert throws when the value does not fit.
                            byte[] bytes = item.Type.NvtType == NvtType.NVT_TYPE_UNSIGNED_LONG
							             ? BitConverter.GetBytes(Convert.ToUInt16(item.Value))
							             : BitConverter.GetBytes(Convert.ToInt16(item.Value));
							defaultValues.Fill(offset.ByteOffset, bytes);
							break;
						case NvtType.NVT_TYPE_UNSIGNED_QUAD:
						case NvtType.NVT_TYPE_SIGNED_QUAD:
							byte[] longBytes = item.Type.NvtType == NvtType.NVT_TYPE_UNSIGNED_QUAD
							                 ? BitConverter.GetBytes(Convert.ToUInt32(item.Value))
							                 : BitConverter.GetBytes(Convert.ToInt32(item.Value));
                            defaultValues.Fill(offset.ByteOffset, longBytes);
							break;
						default:
							break;
					}
				}
				else if (item.Type.IsFloat)
				{
                   // Float lines whose value is not boxed as a double are skipped and keep zero
                   // bytes.
                   if (item.Value.GetType() == typeof(double))
					{
						if (item.Type.NvtType == NvtType.NVT_TYPE_DOUBLE_FLOAT)
						{
							byte[] doubleBytes = BitConverter.GetBytes((double) item.Value);
                            defaultValues.Fill(offset.ByteOffset, doubleBytes);
						}
						else
						{
							byte[] bytes = BitConverter.GetBytes(Convert.ToSingle(item.Value));
							defaultValues.Fill(offset.ByteOffset, bytes);
						}
					}
				}
				else if (item.Type.NvtType == NvtType.NVT_TYPE_BITF)
				{
				    unchecked
				    {
				        var bitmask = (byte) 0;
				        // Bit offsets count from the most significant bit. For example BitOffset 2
				        // with Count 3 sets bits 5..3, giving mask 0x38.
				        for (i = offset.BitOffset; i < offset.BitOffset + offset.Type.Count; i++)
				        {
				            bitmask |= (byte) (1 << 7 - i);
				        }

				        // Other bits in the byte are kept so several bit fields can share one
				        // byte. The value is shifted left by 8-3-2=3 for the example above, and
				        // the mask drops any excess high bits.
				        defaultValues[offset.ByteOffset] = (byte)((defaultValues[offset.ByteOffset] & ~bitmask)
				                 | ((Convert.ToInt64(item.Value) << (8 - offset.Type.Count - offset.BitOffset)) & bitmask)
				            );
				    }
				}
				else if (item.Type.Enumeration != null)
				{
					defaultValues[offset.ByteOffset] = (byte) Convert.ToSByte(item.Value);
				}
			}

			// The result is a new array, so callers may keep or change it without touching later
			// calls.
			return defaultValues.ToArray();
		}
    }
	#endregion ConfigurationProperty

	#region Helpers

	internal static class ConfigurationPropertyHelpers
	{
		/// <summary>
		/// True only for a type whose parent is an array; a null type gives false.
		/// </summary>
		public static bool IsArrayElement(this Galtarel.Gui.ResourceData.NetworkVariableType self) { return self != null && self.Parent != null && self.Parent.IsArray; }

		/// <summary>
		/// Cuts everything from the first '[' on, so "nvoSwitch[3]" becomes "nvoSwitch"; names
		/// without a bracket come back unchanged.
		/// </summary>
		public static string StripBrackets(this string programmaticName)
		{
			int x = programmaticName.IndexOf('[');
			if (x >= 0) return programmaticName.Substring(0, x);
			return programmaticName;
		}

		/// <summary>
		/// Writes the bytes in big-endian order whatever the host order is. For example on
		/// little-endian hosts 0x1234 stored as {34,12} becomes {12,34}. There is no bounds check,
		/// so the field must fit within array.
		/// </summary>
		internal static void Fill(this byte[] array, int index, byte[] bytes)
		{
			if (BitConverter.IsLittleEndian)
			{
				for (int i = 0; i < bytes.Length; i++)
					array[index + i] = bytes[bytes.Length - 1 - i];
			}
			else
			{
				for (int i = 0; i < bytes.Length; i++)
					array[index + i] = bytes[i];
			}
		}
	}
	#endregion Helpers
}
