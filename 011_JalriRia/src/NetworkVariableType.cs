/*
 * Builds a tree that describes a network variable type from the *.drf type-tree interface, and
 * derives type flags and a byte size from it. The index constructor scans the tree, then
 * ReadTypeInfo reads nodes one at a time through the shared handle. Arrays, structs and unions
 * create child instances that read their own nodes from that same handle, so children are filled
 * depth-first in read order. Reference nodes store only a scope and an index until
 * ResolveReferences copies in the referenced type's data, after which Size can include it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace JalriRia
{
	public class NetworkVariableType
	{
		/// <summary>
		/// Sets only the three name strings; File, Children, Handle and all numeric fields keep
		/// their default values.
		/// </summary>
		public NetworkVariableType()
		{
			BaseType = "Variable";
			Name = "Variable network variable type";
			ProgrammaticName = "Variable";
		}

		/// <summary>
		/// Top-level entry point: the type tree is scanned before any node is read, and only this
		/// constructor records Handle and Index.
		/// </summary>
		public NetworkVariableType(File file, int handle, int index)
		{
			File = file;
			Index = index;
			Children = new List<NetworkVariableType>();
			Handle = handle;

			int firstResult, secondResult;
			var error = General.TypeTree.ScanTypeTree(handle, out firstResult, out secondResult);
			if (error != 0)
			{
			    throw new JalriRiaException(error, "Error scanning type tree");
			}

			ReadTypeInfo(file, handle);
		}

		/// <summary>
		/// With no read limit, this keeps reading nodes until the interface reports the end or an
		/// aggregate node returns.
		/// </summary>
		public NetworkVariableType(File file, int handle, NetworkVariableType parent) : this(file, handle, parent, int.MaxValue)
		{
			
		}

		/// <summary>
		/// Used for child nodes. A maxReadCount of 1 consumes exactly one node at this level,
		/// though an aggregate child goes on to read its own members.
		/// </summary>
		public NetworkVariableType(File file, int handle, NetworkVariableType parent, int maxReadCount)
		{
			File = file;
			Parent = parent;
			Children = new List<NetworkVariableType>();

			ReadTypeInfo(file, handle, maxReadCount);
		}

		public File File { get; private set; }

		public NetworkVariableType Parent { get; private set; }

		protected void ReadTypeInfo(File file, int handle)
		{
			ReadTypeInfo(file, handle, Int32.MaxValue);
		}

		/// <summary>
		/// Fixed sizes used by Size; -1 marks types whose size comes from their children, their
		/// bitfield or the referenced type.
		/// </summary>
		private static readonly Dictionary<NvtType, int> BaseSizes = new Dictionary<NvtType, int>() 
		{
			{ NvtType.NVT_TYPE_UNKNOWN, 0 }, 
			{ NvtType.NVT_TYPE_SIGNED_CHAR, 1 }, 
			{ NvtType.NVT_TYPE_UNSIGNED_CHAR, 1 }, 
			{ NvtType.NVT_TYPE_SIGNED_SHORT, 1 }, 
			{ NvtType.NVT_TYPE_UNSIGNED_SHORT, 1 }, 
			{ NvtType.NVT_TYPE_SIGNED_LONG, 2 }, 
			{ NvtType.NVT_TYPE_UNSIGNED_LONG, 2 }, 
			{ NvtType.NVT_TYPE_ENUM, 1 }, 
			{ NvtType.NVT_TYPE_ARRAY, -1 }, 
			{ NvtType.NVT_TYPE_STRUCT, -1 }, 
			{ NvtType.NVT_TYPE_UNION, -1 }, 
			{ NvtType.NVT_TYPE_BITF, -1 }, 
			{ NvtType.NVT_TYPE_FLOAT, 4 }, 
			{ NvtType.NVT_TYPE_SIGNED_QUAD, 4 }, 
			{ NvtType.NVT_TYPE_REFERENCE, -1 }, 
			{ NvtType.NVT_TYPE_UNSIGNED_QUAD, 4 },
			{ NvtType.NVT_TYPE_DOUBLE_FLOAT, 8 },
			{ NvtType.FIRST_UNDEFINED_TYPE, 0 },
		};

		/// <summary>
		/// Enumerations, aggregates, bitfields, references and unknown types are excluded, so
		/// IsInteger is false for an enum even though its node carries Minimum and Maximum.
		/// </summary>
		public bool IsScalar
		{
			get
			{
				return NvtType != NvtType.NVT_TYPE_ARRAY &&
					NvtType != NvtType.NVT_TYPE_BITF &&
					NvtType != NvtType.NVT_TYPE_ENUM &&
					NvtType != NvtType.NVT_TYPE_REFERENCE &&
					NvtType != NvtType.NVT_TYPE_STRUCT &&
					NvtType != NvtType.NVT_TYPE_UNION &&
					NvtType != NvtType.NVT_TYPE_UNKNOWN;
			}
		}

		public bool IsFloat
		{
            get { return NvtType == NvtType.NVT_TYPE_FLOAT || NvtType == NvtType.NVT_TYPE_DOUBLE_FLOAT; }
		}

		public bool IsInteger
		{
			get { return IsScalar && !IsFloat; }
		}

		public bool IsEnumeration
		{
            get { return Enumeration != null; }
		}

		public bool IsArray
		{
			get { return NvtType == NvtType.NVT_TYPE_ARRAY; }
		}

		public bool IsVariable
		{
			get { return NvtType == NvtType.NVT_TYPE_UNKNOWN; }
		}

		public int ReferenceScope { get; private set; }

		public int ReferenceIndex { get; private set; }

		/// <summary>
		/// Set only by ResolveReferences once the referenced type is found, so IsReference stays
		/// false for an unresolved reference node.
		/// </summary>
		public NetworkVariableType ReferenceType { get; private set; }

		public bool IsReference
		{
            get { return ReferenceType != null; }
		}

		public bool IsInheritable { get; internal set; }

		/// <summary>
		/// Must run after the whole tree is read, because it looks up the target by ReferenceIndex
		/// and ReferenceScope. A resolved node takes the target's kind, base type, children, count,
		/// enumeration and signedness, and keeps its own limits, scale and invalid value where they
		/// are set.
		/// </summary>
		internal void ResolveReferences()
		{
			if (NvtType == NvtType.NVT_TYPE_REFERENCE)
			{
				var referencedType = File.GetNetworkVariableType(ReferenceIndex, ReferenceScope);
				// An unresolved reference keeps NVT_TYPE_REFERENCE, so Size returns 0 for it.
				if (referencedType == null)
				{
					return;
				}

				NvtType = referencedType.NvtType;
				BaseType = referencedType.BaseType;
				Children.AddRange(referencedType.Children);
				Count = referencedType.Count;
				Enumeration = referencedType.Enumeration;
				ReferenceType = referencedType;

				// The node's own integer limits win unless both are zero. For example, Minimum 0
				// and Maximum 100 are kept, while 0 and 0 are replaced by the target's limits.
				if (Maximum == Minimum && Minimum == 0)
				{
					Minimum = referencedType.Minimum;
					Maximum = referencedType.Maximum;
				}

				if (FloatMaximum == 0d && FloatMinimum == 0d)
				{
					FloatMinimum = referencedType.FloatMinimum;
					FloatMaximum = referencedType.FloatMaximum;
				}

				if (ScaleA == 0 && ScaleB == 0 && ScaleC == 0)
				{
					ScaleA = referencedType.ScaleA;
					ScaleB = referencedType.ScaleB;
					ScaleC = referencedType.ScaleC;
				}

				if (!InvalidScalarValue.HasValue)
				{
					InvalidScalarValue = referencedType.InvalidScalarValue;
				}

				Signed = referencedType.Signed;
				return;
			}

			// Only non-reference nodes recurse; a resolved reference does not walk the children it
			// has just borrowed.
			foreach (var child in Children)
			{
				child.ResolveReferences();
			}
		}

		/// <summary>
		/// Reads up to maxReadCount nodes. Each pass overwrites this instance's properties, so
		/// after several passes the instance describes the last node read.
		/// </summary>
		protected void ReadTypeInfo(File file, int handle, int maxReadCount)
		{
			var readCount = 0;
			do
			{
				readCount++;

				int nvtType, offset, level, descokno, stringscope, commentokno, commentscope, unitokno, unitscope;
				string progName;
				var error = General.TypeTree.ReadTypeTreeNode(handle, out nvtType, out offset, out level, out progName,
					out descokno, out stringscope, out commentokno, out commentscope, out unitokno, out unitscope);
				// Result 25 ends reading without an error, and 22 is the only result accepted as a
				// node read; any other code throws.
				if (error == 25)
				{
					return;
				}

				if (error != 22)
				{
					throw new JalriRiaException(error);
				}

				ProgrammaticName = progName;
				Name = file.GetString(stringscope, descokno, ProgrammaticName + " (not found)");
				Comment = file.GetString(commentscope, commentokno, "");
				Unit = file.GetString(unitscope, unitokno, "");
				Offset = offset;
				NvtType = (NvtType)nvtType;

				switch (NvtType)
				{
					case NvtType.NVT_TYPE_UNKNOWN:
						BaseType = "UNKNOWN";
						break;

					case NvtType.NVT_TYPE_SIGNED_CHAR:
					case NvtType.NVT_TYPE_UNSIGNED_CHAR:
					case NvtType.NVT_TYPE_SIGNED_SHORT:
					case NvtType.NVT_TYPE_UNSIGNED_SHORT:
					case NvtType.NVT_TYPE_SIGNED_LONG:
					case NvtType.NVT_TYPE_UNSIGNED_LONG:
					case NvtType.NVT_TYPE_SIGNED_QUAD:
					case NvtType.NVT_TYPE_UNSIGNED_QUAD:
					{
						int minimum, maximum, scaleA, scaleB, scaleC;
						General.TypeTree.GetScalarDetails(handle, out minimum, out maximum, out scaleA, out scaleB, out scaleC);
						Minimum = minimum;
						Maximum = maximum;
						ScaleA = scaleA;
						ScaleB = scaleB;
						ScaleC = scaleC;

						int hasInvalidValue, invalidValue;
						// InvalidScalarValue stays null unless the call succeeds and reports a
						// value, which lets ResolveReferences tell whether it was set.
						if (General.Instance.GetScalarInvalidValue(handle, out hasInvalidValue, out invalidValue) == 0 && hasInvalidValue != 0)
						{
							InvalidScalarValue = invalidValue;
						}

						// Drops the first nine characters of the enum name and capitalises each
						// remaining part; for example, NVT_TYPE_UNSIGNED_SHORT gives
						// UnsignedShort.
						var baseType = new StringBuilder();
						foreach (var part in NvtType.ToString().Substring(9).Split('_'))
						{
							baseType.Append(part.Substring(0, 1));
							baseType.Append(part.Substring(1).ToLower());
						}

						BaseType = baseType.ToString();
						Signed = NvtType == NvtType.NVT_TYPE_SIGNED_CHAR ||
							NvtType == NvtType.NVT_TYPE_SIGNED_SHORT ||
							NvtType == NvtType.NVT_TYPE_SIGNED_LONG ||
							NvtType == NvtType.NVT_TYPE_SIGNED_QUAD;
						break;
					}

					case NvtType.NVT_TYPE_ENUM:
					{
						int enumIndex, enumScope, minimum, maximum;
						General.TypeTree.GetEnumDetails(handle, out enumIndex, out enumScope, out minimum, out maximum);
						Minimum = minimum;
						Maximum = maximum;
						// GetEnumeration gives null when the type file of enumScope is not open.
						Enumeration = file.GetEnumeration(enumScope, enumIndex);
						BaseType = Enumeration == null ? "Enum" : "Enum " + Enumeration.Tag;
						Signed = true;
						break;
					}

					case NvtType.NVT_TYPE_ARRAY:
					{
						int count;
						General.TypeTree.GetArrayDetails(handle, 0, out count);
						Count = count;
						// The element type is the next node in the tree. Reading it with a limit
						// of 1 leaves the handle just past the element's subtree.
						var elementType = new NetworkVariableType(file, handle, this, 1);
						Children.Add(elementType);
						BaseType = string.Format("Array[{0}] of {1}", count, elementType.Name);
						// Returning instead of breaking stops the read loop, so a following node
						// does not overwrite this node's own properties.
						return;
					}

					case NvtType.NVT_TYPE_STRUCT:
					case NvtType.NVT_TYPE_UNION:
					{
						int count;
						General.TypeTree.GetStructUnionDetails(handle, out count);
						Count = count;
						for (var memberIndex = 0; memberIndex < count; memberIndex++)
						{
							Children.Add(new NetworkVariableType(file, handle, this, 1));
						}

						if (NvtType == NvtType.NVT_TYPE_STRUCT)
						{
							BaseType = string.Format("Struct[{0}]", count);
							return;
						}

						BaseType = string.Format("Union[{0}]", count);
						return;
					}

					case NvtType.NVT_TYPE_BITF:
					{
						int count, bitOffset, signed, minimum, maximum, scaleA, scaleB, scaleC;
						General.TypeTree.GetBitfieldDetails(handle, out count, out bitOffset, out signed, out minimum, out maximum,
							out scaleA, out scaleB, out scaleC);
						Minimum = minimum;
						Maximum = maximum;
						ScaleA = scaleA;
						ScaleB = scaleB;
						ScaleC = scaleC;
						Count = count;
						BitOffset = bitOffset;
						Signed = signed > 0;

						// Here Count holds the width in bits. A width below 2 is named Bit;
						// otherwise, for example, Count 4 with Signed false gives "Unsigned 4
						// Bit".
						if (Count < 2)
						{
							BaseType = "Bit";
						}
						else
						{
							BaseType = string.Format("{0} {1} Bit", Signed ? "Signed" : "Unsigned", Count);
						}
						break;
					}

					case NvtType.NVT_TYPE_FLOAT:
					case NvtType.NVT_TYPE_DOUBLE_FLOAT:
					{
						if (NvtType == NvtType.NVT_TYPE_FLOAT)
						{
							float minimum, maximum;
							General.TypeTree.GetFloatDetails(handle, out minimum, out maximum);
							FloatMinimum = minimum;
							FloatMaximum = maximum;
						}
						else
						{
							double minimum, maximum;
							General.Misc.GetDoubleFloatDetails(handle, out minimum, out maximum);
							FloatMinimum = minimum;
							FloatMaximum = maximum;
						}

						BaseType = NvtType == NvtType.NVT_TYPE_DOUBLE_FLOAT ? "Double" : "Single";
						Signed = true;
						break;
					}

					case NvtType.NVT_TYPE_REFERENCE:
					{
						BaseType = "Reference";
						int referenceScope, referenceIndex;
						// Only the target's scope and index are stored; ResolveReferences fills in
						// the rest.
						error = General.TypeTree.GetReferenceDetails(handle, out referenceScope, out referenceIndex);
						ReferenceIndex = referenceIndex;
						ReferenceScope = referenceScope;
						break;
					}

					case NvtType.FIRST_UNDEFINED_TYPE:
						BaseType = "This is bunny.";
						break;

					default:
						BaseType = "Copy bunny to your signature to help it dominate the world.";
						break;
				}
			} while (readCount < maxReadCount);
		}

		/// <summary>
		/// Fixed sizes come from BaseSizes; aggregates add up their children, and a reference
		/// defers to its resolved target.
		/// </summary>
		public int Size
		{
			get
			{
				var size = BaseSizes[NvtType];
				if (size >= 0)
				{
					return size;
				}

				size = 0;
				switch (NvtType)
				{
					case NvtType.NVT_TYPE_ARRAY:
						// For example, an array of 10 elements whose element Size is 2 gives 20.
						size += Count * Children[0].Size;
						break;

					case NvtType.NVT_TYPE_STRUCT:
						// Consecutive bitfield children are packed into bytes, and bits counts the
						// used bits of the current partial byte.
						var bits = 0;
						foreach (var child in Children)
						{
							if (child.NvtType == NvtType.NVT_TYPE_BITF)
							{
								// A bit offset at or past the current position moves ahead within
								// the byte, while a lower offset first pads to the next byte
								// boundary. For example, with bits at 5 and a next offset of 1,
								// bits pads to 8 and then adds 1 and the width.
								if (child.BitOffset >= bits)
								{
									bits += child.BitOffset - bits;
								}
								else
								{
									bits += 8 - bits % 8;
									bits += child.BitOffset;
								}

								bits += child.Count;
								// Every full 8 bits becomes one byte. For example, offset 0 width
								// 3 followed by offset 3 width 5 reaches 8 bits and adds 1 to
								// size.
								while (bits >= 8)
								{
									bits -= 8;
									size++;
								}
								continue;
							}

							// A non-bitfield member rounds any partial byte up to a whole byte
							// before its own size is added.
							while (bits > 0)
							{
								size++;
								bits -= 8;
							}

							size += child.Size;
						}

						while (bits > 0)
						{
							size++;
							bits -= 8;
						}
						break;

					case NvtType.NVT_TYPE_UNION:
						var largestSize = 0;
						foreach (var child in Children)
						{
							if (child.NvtType == NvtType.NVT_TYPE_BITF)
							{
								// A union takes the size of its largest member and throws if any
								// member is a bitfield.
								throw new Exception("Bits in unions not supported.");
							}

							if (child.Size > largestSize)
							{
								largestSize = child.Size;
							}
						}
						size += largestSize;
						break;

					case NvtType.NVT_TYPE_BITF:
						return 1;

					case NvtType.NVT_TYPE_REFERENCE:
						return ReferenceType == null ? 0 : ReferenceType.Size;
				}

				return size;
			}
		}

		public string ProgrammaticName { get; private set; }

		public string Name { get; private set; }

		public string Comment { get; private set; }

		public string Unit { get; private set; }

		public int Offset { get; private set; }

		public string BaseType { get; private set; }

		public List<NetworkVariableType> Children { get; private set; }

		public int Handle { get; private set; }

		public int Minimum { get; private set; }

		public int Maximum { get; private set; }

		public double FloatMinimum { get; private set; }

		public double FloatMaximum { get; private set; }

		public int ScaleA { get; private set; }

		public int ScaleB { get; private set; }

		public int ScaleC { get; private set; }

		public int? InvalidScalarValue { get; private set; }

		/// <summary>
		/// Holds the array length, the struct or union member count, or the bitfield width,
		/// depending on NvtType.
		/// </summary>
		public int Count { get; private set; }

		public bool Signed { get; private set; }

		public int BitOffset { get; private set; }

		public int Index { get; private set; }

		public NvtType NvtType { get; private set; }

		public Enumeration Enumeration { get; private set; }
	}
}
