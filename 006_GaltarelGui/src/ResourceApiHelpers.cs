/*
 * Extension methods that flatten a network variable type tree into lists and resolve, through a
 * Catalog, the template a resource points to. Both flatteners recurse lazily over Children, and
 * the array variant also expands each array element with its byte offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarel.Gui.ResourceData;
using NvtType = JalriRia.NvtType;

namespace Galtarel.Gui {
	internal static class ResourceApiHelpers {
		/// <summary>
		/// Yields root first, then all descendants depth-first; in the special case a union's
		/// children and an array's descendants are skipped.
		/// </summary>
		public static IEnumerable<NetworkVariableType> GetFlatTypeList(this NetworkVariableType root, bool verySpecialCharactericsCase) {
			yield return root;

			if(verySpecialCharactericsCase && root.NvtType == NvtType.NVT_TYPE_UNION)
				yield break;

			foreach(NetworkVariableType nvt in root.Children.SelectMany(x => x.GetFlatTypeList(verySpecialCharactericsCase))) {
				// The test looks at root, not nvt, so under the flag an array root yields only
				// itself.
				if(verySpecialCharactericsCase && root.NvtType == NvtType.NVT_TYPE_ARRAY)
					continue;
				yield return nvt;
			}
		}

		public static IEnumerable<StructTypeInfo> GetFlatTypeListWithArrayElements(this NetworkVariableType root, StructTypeInfo parentSti) {
			// An array element gets one entry per element of the parent's Count, and anything else
			// gets a single entry with ArrayIndex -1.
			bool isArray = root.IsArrayElement();
			for(int i = 0; i < (isArray ? root.Parent.Count : 1); ++i) {
				StructTypeInfo sti = new StructTypeInfo{Type = root, ArrayIndex = (isArray ? i : -1), ByteOffset = root.Offset, BitOffset = root.BitOffset};
				if(isArray && parentSti != null)
					sti.ByteOffset -= sti.NegativeArrayOffset = (root.Parent.Count - 1 - i)*root.Size;
				if(parentSti != null){
					// Shifts from enclosing arrays are subtracted as well and carried down to
					// children.
					sti.ByteOffset -= parentSti.NegativeArrayOffset;
					sti.NegativeArrayOffset += parentSti.NegativeArrayOffset;
				}
				
				yield return sti;

				foreach(var child in root.Children.SelectMany(x => x.GetFlatTypeListWithArrayElements(sti))){  
					// Under a referenced type, each child's offset is moved by this entry's
					// position plus its shift.
					if(root.ReferenceType != null)
						child.ByteOffset += sti.ByteOffset + sti.NegativeArrayOffset;
					yield return child;
				}
			}
		}

		public static FunctionalProfile GetTemplate(this Catalog catalog, LonMarkObject lmo) {
			// A negative Key means no template; Index, not Key, picks the profile.
			return lmo.TemplateIdentifier.Key < 0 ? null : catalog.GetFptFile(lmo.TemplateIdentifier.ProgId, lmo.TemplateIdentifier.Scope).GetFunctionalProfile(lmo.TemplateIdentifier.Index, lmo.TemplateIdentifier.Scope);
		}

		public static NetworkVariableType GetTemplate(this Catalog catalog, NetworkVariable nv) {
			// Falls back to Inherits and returns null when both are null.
			ResourceIdentifier template = nv.TemplateIdentifier ?? nv.Inherits;
			return template == null ? null : catalog.GetTypeFile(template.ProgId, template.Scope).GetNetworkVariableType(template.Key, template.Scope);
		}

		public static NetworkVariableType GetTemplate(this Catalog catalog, ConfigurationProperty cp) {
			return catalog.GetTypeFile(cp.TemplateIdentifier.ProgId, cp.TemplateIdentifier.Scope).GetConfigurationPropertyType(cp.TemplateIdentifier.Key, cp.TemplateIdentifier.Scope);
		}
	}
}
