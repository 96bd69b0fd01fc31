/*
 * Holds a device interface description, which is a list of objects with their network variables
 * and configuration properties, and reads and writes it as XML through one shared XmlSerializer.
 * During serialization the Catalog is cut down to the resources the objects use and embedded as a
 * single CDATA text node. During deserialization that node is parsed back into Catalog. The
 * flattened lists repeat each variable or property once per element, taking the count from the
 * object first. UpdateScope6Keys needs Catalog set and fills the identifier map that
 * GetScope6SanitizedIdentifier reads. GenerateXif builds XifFile from this instance and relays its
 * warnings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using Galtarel.Gui.Configuration.Xif;
using Galtarel.Gui.ResourceData;
using File = Galtarel.Gui.ResourceData.File;

namespace Galtarel.Gui
{
	public class LonInterface
	{
		/// <summary>
		/// Null until GenerateXif runs; each call replaces it.
		/// </summary>
		internal XifFile XifFile { get; private set; }

		#region XML Serialzation

		#region Serilizable properties

		/// <summary>
		/// The property has no setter, so the serializer fills the list through the getter. That is
		/// why the backing field is initialized inline and never reassigned.
		/// </summary>
		[XmlArray]
		[XmlArrayItem(typeof (LonMarkObject))]
		public List<LonMarkObject> LonMarkObjects
		{
			get { return _lonMarkObjects; }
		}

		[XmlAttribute]
		public String ProgramId { get; set; }

		[XmlAttribute]
		public String XifName { get; set; }

		[XmlAttribute]
		public string SelfDocumentationComment { get; set; }

		[XmlAttribute]
		public Int32 NeuronFirmwareVersion { get; set; }

		[XmlAttribute]
		public string XifSavePath { get; set; }

		[XmlAttribute]
		public int ModuleNumber { get; set; }   

		[XmlIgnore]
		public string InputAddress { get; set; }

		[XmlIgnore]
		public string OutputAddress { get; set; }
		
		#endregion

		#region Serializable collections

		private List<LonMarkObject> _lonMarkObjects = new List<LonMarkObject>();

		#endregion

		#region Constructors

		/// <summary>
		/// The serializer calls this constructor first and then overwrites only the attributes
		/// present in the XML, so these values remain for any missing attribute.
		/// </summary>
		public LonInterface()
		{
			ProgramId = "90:00:00:00:00:00:04:00";
			XifName = "MyLonInterface";
			SelfDocumentationComment = "Add your comment here";
			NeuronFirmwareVersion = 19;
			ModuleNumber = 0;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Reading SerializedResources during this call embeds the filtered Catalog in the output.
		/// </summary>
		public String ToXml()
		{
			var sw = new StringWriter();
			XmlSerializer.Serialize(sw, this);
			return sw.ToString();
		}
		
		#region Serialiable Catalog as XmlText node array
		/// <summary>
		/// The getter runs on serialization and the setter on deserialization. The element's text
		/// content carries the catalog as one CDATA node.
		/// </summary>
		[XmlText] //Serialize as CDATA/TEXT
		public XmlNode[] SerializedResources
		{
			get
			{
				return SerializeResources();
			}

			set
			{
				DeserializeResources(value);
			}
		}

		/// <summary>
		/// A null value leaves Catalog unchanged, and any count other than one throws. If the
		/// embedded text has no Catalog element, Catalog also stays as it was.
		/// </summary>
		private void DeserializeResources(XmlNode[] value)
		{
			if (value == null)
				return;
			int count = value.Length;
			if (count != 1)
				throw new InvalidOperationException(string.Format("Invalid array length {0}", count));

			using (StringReader sr = new StringReader(value[0].Value)) //Only one CData node exists.
			{
				XmlReader resourceReader = XmlReader.Create(sr);
				if (resourceReader.ReadToFollowing("Catalog"))
				{
					Catalog = new Catalog(resourceReader);
				}
			}
		}

		private XmlNode[] SerializeResources()
		{
			if (Catalog == null)
			{
				return new XmlNode[0];
			}

			var usedResourcesList = GetUsedResources().ToList();
			// Enumerations come from the flattened type hierarchy of every used network variable
			// type. Without them the filter would drop enumerations that those types reference.
			var nvtEnums = usedResourcesList
						   .OfType<NetworkVariableType>()
						   .SelectMany(nvt => ResourceApiHelpers.GetFlatTypeList(nvt, false))
						   .Distinct()
						   .Where(nvt => nvt.Enumeration != null)
						   .Select(nvt => nvt.Enumeration).ToList();

			usedResourcesList.AddRange(nvtEnums);

			// Only objects with Key >= 0 count here. From each object's template, this keeps the
			// network variable definitions whose programmatic name equals the OriginalName of an
			// optional or mandatory variable on the object.
			var networkVariables = LonMarkObjects.Where(lmo => lmo.Key >= 0).Select(lmo => new {Lmo = lmo, Template = ResourceApiHelpers.GetTemplate(Catalog, lmo)}).SelectMany(x =>
						x.Template.NetworkVariables.Where(nvr => x.Lmo.NetworkVariables.Any(nvl => (nvl.IsOptional || nvl.IsMandatory) && nvr.ProgrammaticName == nvl.OriginalName)));
			// Works the same way for configuration properties, checking both the object's own
			// properties and those of its network variables against the template's definitions.
			var cpList = LonMarkObjects.Where(lmo => lmo.Key >= 0).Select(lmo => new {Lmo = lmo, Template = ResourceApiHelpers.GetTemplate(Catalog, lmo)}).SelectMany(x =>
						x.Template.ConfigurationProperties.Where(cpr => x.Lmo.ConfigurationProperties.Concat(x.Lmo.NetworkVariables.SelectMany(nv => nv.ConfigurationProperties)).Any(cpl => (cpl.IsOptional || cpl.IsMandatory) && cpr.ProgrammaticName == cpl.OriginalName)));

			usedResourcesList.AddRange(networkVariables);
			usedResourcesList.AddRange(cpList);

			var filteredTemplates = Catalog.Filter(usedResourcesList);
			
			// The writer is flushed and closed before ms.ToString so that all buffered output is
			// in the string. The result is a single CDATA node, which matches the single-node rule
			// in DeserializeResources.
			using (var ms = new StringWriter())
			{
				XmlWriter sw = XmlWriter.Create(ms);
				filteredTemplates.Serialize(sw);
				sw.Flush();
				sw.Close();
				return new XmlNode[] {new XmlDocument().CreateCDataSection(ms.ToString())};
			}
		}



		#endregion

		/// <summary>
		/// Created on first use and cached in the static field, so every instance shares one
		/// serializer.
		/// </summary>
		private static XmlSerializer XmlSerializer
		{
			get
			{
				if (_xmlSerializer == null)
				{
					_xmlSerializer = XmlSerializer.FromTypes(new[] { typeof(LonInterface) }).FirstOrDefault();
				}
				return _xmlSerializer;
			}
		}

		public static LonInterface FromXml(string xml)
		{
			return XmlSerializer.Deserialize(new StringReader(xml)) as LonInterface;
		}

		private static XmlSerializer _xmlSerializer;
		#endregion //Xml serializtion methods


		#region Resources

		/// <summary>
		/// Gets a list of used network variable types, functional profiles and enumeration types.
		/// </summary>
		/// <returns>Collection of used resources.</returns>
		public IEnumerable<object> GetUsedResources()
		{
			// One functional profile template per object. Objects without a template are dropped,
			// and shared templates appear once.
			var fpList = new List<FunctionalProfile>(LonMarkObjects.Select(x => ResourceApiHelpers.GetTemplate(Catalog, x)).Where(x => x != null).Distinct());

			//Grab all CPs in LMO list.
			IEnumerable<ConfigurableObject> usedResources = GetCpsAsNvsList().Concat(GetCpsList());
			
			// Takes the types of the network variables and of every configuration property,
			// expands each to its top-level types, and removes duplicates.
			var nvtList = new List<NetworkVariableType>(
								LonMarkObjects.SelectMany(lmo => lmo.NetworkVariables)
											  .Select(nv => ResourceApiHelpers.GetTemplate(Catalog, nv))
											  .Where(id => id != null)
											  .Concat(usedResources.Select(cp => cp.GetNvtType(Catalog)))
											  .SelectMany(nv => nv.GetTopLevelTypes())
							.Distinct());
			//The identifiers selected are also included (top level) if they inherit another type (e.g. SNVT_switch inherits SNVT_state)
			return new List<object>(fpList).Concat(new List<object>(nvtList));
		}

		#endregion

		[XmlIgnore]
		public Catalog Catalog { get; set; }

		#endregion

		#region Misc methods

		/// <summary>
		/// Each variable is repeated ElementCount(lmo, nv) times. For example, with object count 3
		/// and variable count 2 there are 3 copies; with the object count null there are 2; with
		/// both null there is 1.
		/// </summary>
		public IEnumerable<ConfigurableObject> GetNvList()
		{
			return LonMarkObjects
					  .SelectMany(lmo =>
								  lmo.NetworkVariables
									 .SelectMany(nv => Enumerable.Repeat(nv, ElementCount(lmo, nv))))
					  .Cast<ConfigurableObject>();
		}

		/// <summary>
		/// Every network variable of every object, once each.
		/// </summary>
		[XmlIgnore]
		public IEnumerable<NetworkVariable> NetworkVariables
		{
			get { return LonMarkObjects.SelectMany(lmo => lmo.NetworkVariables); }
		}

		/// <summary>
		/// Every configuration property, of the objects and of their network variables, once each.
		/// </summary>
		[XmlIgnore]
		public IEnumerable<ConfigurationProperty> ConfigurationProperties
		{
			get { return LonMarkObjects.SelectMany(lmo => lmo.ConfigurationProperties.Concat(lmo.NetworkVariables.SelectMany(nv => nv.ConfigurationProperties))); }
		}

		public IEnumerable<ConfigurableObject> GetCpsAsNvsList()
		{
			return GetCps(true);
		}

		public IEnumerable<ConfigurableObject> GetCpsList()
		{
			return GetCps(false);
		}

		/// <summary>
		/// asnv picks properties with ImplementAsNv set or properties without it. A property on a
		/// variable repeats by the object or variable count. A property on the object repeats by
		/// the object count or 1, and its own count is not consulted.
		/// </summary>
		private IEnumerable<ConfigurableObject> GetCps(bool asnv)
		{
			return
				LonMarkObjects
						 .SelectMany(lmo => lmo.NetworkVariables.SelectMany(nv => nv.ConfigurationProperties.Where(cp => asnv ? cp.ImplementAsNv : !cp.ImplementAsNv)
												.SelectMany(cp => Enumerable.Repeat(cp, ElementCount(lmo, nv))))
								.Concat(lmo.ConfigurationProperties.Where(cp => asnv ? cp.ImplementAsNv : !cp.ImplementAsNv)
												.SelectMany(cp => Enumerable.Repeat(cp, lmo.ElementCount ?? 1))))
						 .Cast<ConfigurableObject>();
		}

		/// <summary>
		/// Network variables plus the properties implemented as variables. A property on a variable
		/// takes the first non-null count among the object, the variable and the property. A
		/// property on the object takes the object's count, then its own.
		/// </summary>
		public IEnumerable<ConfigurableObject> GetAllNvList()
		{
			return LonMarkObjects
						.SelectMany(lmo => lmo.NetworkVariables
											 .SelectMany(nv => Enumerable.Repeat(nv, ElementCount(lmo, nv)))
											 .Cast<ConfigurableObject>()
											.Concat(lmo.NetworkVariables.SelectMany(nv => nv.ConfigurationProperties.Where(cp => cp.ImplementAsNv).SelectMany(cp => Enumerable.Repeat(cp, ElementCount(lmo, nv, cp))))
										.Concat(lmo.ConfigurationProperties.Where(cp => cp.ImplementAsNv).SelectMany(cp => Enumerable.Repeat(cp, ElementCount(lmo, cp))))));
		}

		public int ElementCount(LonMarkObject lmo, ConfigurableObject nv, ConfigurableObject cp)
		{
			// The first non-null count wins. For example, object null, variable null and property
			// 4 gives 4; all null gives 1.
			return lmo.ElementCount ?? nv.ElementCount ?? cp.ElementCount ?? 1;
		}

		public int ElementCount(LonMarkObject lmo, ConfigurableObject co)
		{
			return lmo.ElementCount ?? co.ElementCount ?? 1;
		}

		/// <summary>
		/// Gets the actual LMO index from an index in a flattened list including all LMO instances.
		/// </summary>
		internal int GetActualLmoIndex(int lmoIndex)
		{
			if (lmoIndex < 0)
			{
				return lmoIndex;
			}
			// Sums the element counts of the objects before lmoIndex, each defaulting to 1. For
			// example, counts [2, null, 3] and lmoIndex 2 give 2 + 1 = 3. Negative indices pass
			// through unchanged.
			return Enumerable.Range(0, lmoIndex).Select(i => LonMarkObjects[i].ElementCount ?? 1).Sum();
		}

		/// <summary>
		/// Gets the index of the LMO owning the object, or -1. For a configuration property of a network variable the owning network variable is returned in nv.
		/// </summary>
		public int GetParentLmoIndex(ConfigurableObject co, out NetworkVariable nv)
		{
			// Stays -1 when no owner is found or the owner's Key is -1.
			int index = -1;
			nv = null;
			if (co is NetworkVariable)
			{
				var lmo = LonMarkObjects.FirstOrDefault(x => x.NetworkVariables.Contains((NetworkVariable) co));
				index = lmo == null || lmo.Key == -1 ? -1 : LonMarkObjects.FindIndex(y => y.Equals(lmo));
			}
			else if (co is ConfigurationProperty)
			{
				var lmo = LonMarkObjects.FirstOrDefault(x => x.ConfigurationProperties.Contains((ConfigurationProperty) co));
				if (lmo != null)
				{
					index = lmo.Key == -1 ? -1 : LonMarkObjects.FindIndex(y => y.Equals(lmo));
				}
				else
				{
					// For a property owned by a network variable, the result is -1 and the owner
					// is reported through nv instead.
					foreach (var lonMarkObject in LonMarkObjects)
					{
						nv = lonMarkObject.NetworkVariables.FirstOrDefault(x => x.ConfigurationProperties.Contains((ConfigurationProperty) co));
						if (nv != null)
						{
							return -1;
						}
					}
				}
			}

			return index;
		}
		#region Scope 6

		/// <summary>
		/// A network variable without a template identifier falls back to Inherits. Other object
		/// types give null.
		/// </summary>
		private ResourceIdentifier GetRealIdentifier(ConfigurableObject co)
		{
			if (co is LonMarkObject)
			{
				return co.TemplateIdentifier;
			}

			NetworkVariable nv = co as NetworkVariable;
			if (nv != null)
			{
				return nv.TemplateIdentifier ?? nv.Inherits;
			}

			ConfigurationProperty cp = co as ConfigurationProperty;
			if (cp != null)
			{
				return cp.TemplateIdentifier;
			}

			return null;
		}
		/// <summary>
		/// An identifier generated by UpdateScope6Keys takes precedence over the object's own.
		/// </summary>
		internal ResourceIdentifier GetScope6SanitizedIdentifier(ConfigurableObject co)
		{
			ResourceIdentifier i;
			if (_fakeScope6IdentifiersByObject.TryGetValue(co, out i))
			{
				return i;
			}

			return GetRealIdentifier(co);
		}
		
		/// <summary>
		/// Counts of types in the scope-6 type file. Generated keys start just after them.
		/// </summary>
		int _maxScope6CptKey;
		int _maxScope6NvtKey;

		/// <summary>
		/// Gets the maximum key in sequence where the scope is at least minscope and the identifier matches the program ID.
		/// </summary>
		private int GetMaxMatchingScopeKey<T>(IEnumerable<T> sequence, int minscope) 
			where T : ConfigurableObject
		{
			// The appended 0 makes an empty or fully filtered sequence yield 0 instead of Max
			// throwing.
			return
			sequence.Select(x => new { Object = x, Identifier = GetRealIdentifier(x)})
			        .Where(x => x.Identifier.Scope >= minscope 
						     && Range.Matches(x.Identifier.ProgId, ProgramId, x.Identifier.Scope))
			        .Select(x => x.Identifier.Key)
					.Concat(new []{ 0 })//Default to 0
					.Max();
		}

		/// <summary>
		/// Yields all objects not compliant to the scope subset.
		/// </summary>
		private IEnumerable<T> GetNonMatchingObjects<T>(IEnumerable<T> sequence)
			where T : ConfigurableObject
		{
			// Distinct matters because the flattened lists repeat objects, and Dictionary.Add
			// would throw on the second copy of an object.
			return sequence.Select(x => new { Object = x, Identifier = GetRealIdentifier(x) })
			        .Where(x => !Range.Matches(x.Identifier.ProgId, ProgramId, x.Identifier.Scope))
					.Select(x => x.Object)
					.Distinct();
		}

		/// <summary>
		/// Adds fake scope-6 keys in sequence. The keys are incrementally added on 'nextKey'.
		/// </summary>
		/// <param name="sequence"></param>
		/// <param name="nextKey">Next first unused key.</param>
		private void AddFakeScope6Keys<T>(IEnumerable<T> sequence, int nextKey)
			where T : ConfigurableObject
		{
			// Keys are consecutive. For example, nextKey 5 and three non-matching objects get 5, 6
			// and 7.
			foreach(T x in GetNonMatchingObjects(sequence))
			{			
				_fakeScope6IdentifiersByObject.Add(x, new ResourceIdentifier {Index = nextKey, Key = nextKey, ProgId = ProgramId, Scope = 6});
				++nextKey;
			}
		}


		Dictionary<ConfigurableObject, ResourceIdentifier> _fakeScope6IdentifiersByObject = new Dictionary<ConfigurableObject, ResourceIdentifier>();
		/// <summary>
		/// Clearing first lets repeated calls rebuild the map without duplicate-key exceptions. For
		/// example, a scope-6 file with 12 variable types makes the first generated variable key
		/// 13.
		/// </summary>
		internal void UpdateScope6Keys()
		{	
			_fakeScope6IdentifiersByObject.Clear();
			File nvTypeFile = Catalog.GetTypeFile(ProgramId, 6);
			_maxScope6NvtKey = nvTypeFile != null ? nvTypeFile.NetworkVariableTypes.Count : 0;
			_maxScope6CptKey = nvTypeFile != null ? nvTypeFile.ConfigurationPropertyTypes.Count : 0;

			AddFakeScope6LmoKeys(LonMarkObjects);
			AddFakeScope6Keys(GetCps(true).Concat(GetCps(false)).OfType<ConfigurationProperty>(), _maxScope6CptKey + 1);
			AddFakeScope6Keys(LonMarkObjects.SelectMany(x => x.NetworkVariables), _maxScope6NvtKey + 1);
		}

		/// <summary>
		/// Keys start at 20001 and skip every key already used by a functional profile in the scope
		/// 0, 3, 4, 5 or 6 files. For example, if 20001 and 20002 are taken, the first object gets
		/// 20003.
		/// </summary>
		private void AddFakeScope6LmoKeys(IEnumerable<LonMarkObject> sequence)
		{
			List<int> otherKeys = new List<int>();

			otherKeys.AddRange(
				new[] {0, 3, 4, 5, 6}
				.Select(i => Catalog.GetFptFile(ProgramId, i))
				.Where(x => x != null)
				.SelectMany(x => x.FunctionalProfiles)
				.Select(x => x.Key)
				.Distinct());

			int nextKey = 20000;
			foreach (LonMarkObject lmo in GetNonMatchingObjects(sequence))
			{
				do
				{
					++nextKey;
				} while (otherKeys.Contains(nextKey));
				_fakeScope6IdentifiersByObject.Add(lmo, new ResourceIdentifier { Index = nextKey, Key = nextKey, ProgId = ProgramId, Scope = 6 });
			}
		}

		#endregion

		/// <summary>
		/// The handler is attached before Generate, so warnings raised during generation reach
		/// NewWarning subscribers.
		/// </summary>
		public void GenerateXif()
		{
			XifFile = new XifFile(this);
			XifFile.NewWarning += (s, e) => OnNewWarning(e.Warning);
			XifFile.Generate();
		}

		public event EventHandler<WarningEventArgs> NewWarning;
		protected void OnNewWarning(Warning warning)
		{
			if (NewWarning != null)
			{
				NewWarning(this, new WarningEventArgs(warning));
			}
		}

		/// <summary>
		/// An object returns null, and a variable returns its owning object. A property returns the
		/// object that owns it directly, otherwise the variable holding it. An unknown owner gives
		/// null.
		/// </summary>
		public ConfigurableObject FindParent(ConfigurableObject co)
		{
			if (co is LonMarkObject)
			{
				return null;
			}

			NetworkVariable nv = co as NetworkVariable;
			ConfigurationProperty cp = co as ConfigurationProperty;

			if (nv != null)
			{
				return LonMarkObjects.FirstOrDefault(x => x.NetworkVariables.Contains(nv));
			}
			else if (cp != null)
			{
				LonMarkObject parent = LonMarkObjects.FirstOrDefault(x => x.ConfigurationProperties.Contains(cp));
				if (parent != null)
				{
					return parent;
				}

				return LonMarkObjects.SelectMany(x => x.NetworkVariables).FirstOrDefault(x => x.ConfigurationProperties.Contains(cp));
			}

			return null;
		}

		/// <summary>
		/// Gives the same count that GetAllNvList uses to repeat the property. For a property owned
		/// by a variable, the object is looked up from that variable. If no owner is found, the
		/// count stays 1.
		/// </summary>
		public int GetCpElementCount(ConfigurationProperty cp)
		{
			var nv = FindParent(cp) as NetworkVariable;
			var lmo = FindParent(cp) as LonMarkObject;
			var elementCount = 1;

			if (nv != null)
			{
				lmo = FindParent(nv) as LonMarkObject;
				if (lmo != null)
				{
					elementCount = ElementCount(lmo, nv, cp);
				}
			}
			else if (lmo != null)
			{
				elementCount = ElementCount(lmo, cp);
			}
			return elementCount;
		}
		#endregion
	}
}
