/*
 * Builds an XML description of an AUTOSAR implementation data type as a tree of Typedef elements
 * carrying SymbolName, BaseType, Width, Dimensions or Error attributes. GenerateTypeInfo starts
 * the walk, and CreateTypeInfoForType chooses the output by the type's category. For struct
 * members and arrays of structs it recurses through ProcessStructSubElements, and it follows type
 * references by calling itself. A dictionary of the types currently being expanded on the
 * recursion path is passed through every call, so a type that contains itself is marked with an
 * Error instead of being expanded again. GetBaseType and GetImplArrayElementDataType unwrap
 * references and nested arrays to reach the element type.
 */
using torneTec.SystemDesk.BSWPluginBase.DataTypeHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.SoftwareSystemHelper;
using torneTec.SystemDesk.DomainModel.SoftwareSystemHelper.CommonStructure.ImplementationDataType;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal
{
	public class VariableDescriptionCreator
	{
		/// <summary>
		/// Maps base type enums to the names written into BaseType. An enum missing from this table
		/// makes GetBaseType return false, which becomes an "Unsupported type" error.
		/// </summary>
		private static readonly Dictionary<BaseTypeEnum, string> typeDict = new Dictionary<BaseTypeEnum, string>()
		{
			{ BaseTypeEnum.BOOLEAN, "BOOL"},
			{ BaseTypeEnum.FLOAT32_IEEE, "FLOAT32"},
			{ BaseTypeEnum.FLOAT64_IEEE, "FLOAT64"},
			{ BaseTypeEnum.SINT8, "INT8"},
			{ BaseTypeEnum.SINT16, "INT16"},
			{ BaseTypeEnum.SINT32, "INT32"},
			{ BaseTypeEnum.SINT64, "INT64"},
			{ BaseTypeEnum.UINT8, "UINT8"},
			{ BaseTypeEnum.UINT16, "UINT16"},
			{ BaseTypeEnum.UINT32, "UINT32"},
			{ BaseTypeEnum.UINT64, "UINT64"},
		};

		private const string StructType = "STRUCT";

		/// <summary>
		/// Keyed by resolved type content, with the element created for that type as the value.
		/// Each entry is removed after its children are processed, so the dictionary only ever
		/// holds the types on the current recursion path.
		/// </summary>
		private class ParentTypeDictionary : Dictionary<IImplementationDataTypeContent, XmlElement>
		{
		}

		private const string PointerType = "POINTER32";

		public static XmlDocument GenerateTypeInfo(IImplementationDataType datatype)
		{
			return GenerateTypeInfo(new DataTypeHelper(null, datatype, null));
		}

		public static XmlDocument GenerateTypeInfo(DataTypeHelper dataTypeHelper)
		{
			// Returns null rather than an empty document when the helper's resulting type is not
			// an implementation data type.
			IImplementationDataType implMainDataType = dataTypeHelper.ResultingImplementationDataType as IImplementationDataType;

			if (implMainDataType == null)
			{
				return null;
			}

			XmlDocument doc = new XmlDocument();

			// dictionary to be able to handle recursion in data types
			ParentTypeDictionary parentTypes = new ParentTypeDictionary();

			XmlElement typeElem = CreateTypeInfoForType(doc, dataTypeHelper, parentTypes);
			if (typeElem != null)
			{
				doc.AppendChild(typeElem);
			}

			// clear here, which is the "root"
			parentTypes.Clear();
			return doc;
		}

		private static XmlElement CreateTypeInfoForType(XmlDocument doc, DataTypeHelper dataTypeHelper, ParentTypeDictionary parentTypes)
		{
			IImplementationDataTypeContent implDataType = dataTypeHelper.ImplementationDataType.ResolveReference();

			XmlElement typeElem = doc.CreateElement("Typedef");
			typeElem.SetAttribute("SymbolName", dataTypeHelper.ImplementationDataType.ShortName.Value);

			if (implDataType == null)
			{
				// error case - null resolved type reference, should not happen
				typeElem.SetAttribute("Error", "Unsupported type");
				return typeElem;
			}

			// The type is already being expanded further up the path. The Error goes on that
			// ancestor's element, and the element returned here gets no BaseType, which ends the
			// recursion.
			if (parentTypes.ContainsKey(implDataType))
			{
				XmlElement parentElem = parentTypes[implDataType];
				parentElem.SetAttribute("Error", "Recursive data type");
				return typeElem;
			}

			string baseType;

			switch (implDataType.Category.Value)
			{
				case "VALUE":
				{
					if (GetBaseType(implDataType, out baseType))
					{
						typeElem.SetAttribute("BaseType", baseType);
					}
					else
					{
						typeElem.SetAttribute("Error", "Unsupported type");
					}

					break;
				}

				case "ARRAY":
				{
					IImplementationDataTypeContent arrayElemImplDataType = GetImplArrayElementDataType(dataTypeHelper.ResultingImplementationDataType);

					if (arrayElemImplDataType == null)
					{
						typeElem.SetAttribute("Error", "Unsupported type");
						break;
					}

					// The array is registered before struct members are processed, so a member
					// that refers back to this array is detected. It is removed afterwards so that
					// siblings using the same type are not flagged.
					parentTypes.Add(implDataType, typeElem);

					if (GetBaseType(arrayElemImplDataType, out baseType))
					{
						typeElem.SetAttribute("BaseType", baseType);
						if (baseType == StructType)
						{
							// array of structs
							ProcessStructSubElements(doc, new DataTypeHelper(null, arrayElemImplDataType, null), typeElem, parentTypes);
						}
					}
					else
					{
						typeElem.SetAttribute("Error", "Unsupported type");
					}

					parentTypes.Remove(implDataType);

					// For example, sizes 2 and 3 give Dimensions "2,3" and Width "6", while a
					// single size 5 gives only Width "5". ComponentMarkingUtilities reads
					// Dimensions first and falls back to Width.
					if (dataTypeHelper.ArraySizes.Any())
					{
						if (dataTypeHelper.ArraySizes.Count() > 1)
						{
							typeElem.SetAttribute("Dimensions", string.Join(",", dataTypeHelper.ArraySizes.Select(arr => arr.ArraySize.ToString())));
						}

						uint length = dataTypeHelper.ArraySizes.Select(arr => arr.ArraySize).Aggregate((uint one, uint two) => one * two);

						typeElem.SetAttribute("Width", length.ToString());
					}
					else
					{
						typeElem.SetAttribute("Error", "Undefined array size.");
					}

					break;
				}

				case "STRUCTURE":
				{
					typeElem.SetAttribute("BaseType", StructType);

					parentTypes.Add(implDataType, typeElem);
					ProcessStructSubElements(doc, dataTypeHelper, typeElem, parentTypes);
					parentTypes.Remove(implDataType);
					break;
				}

				case "TYPE_REFERENCE":
				{
					// A type whose reference resolves to itself is marked as recursive instead of
					// being followed.
					if (dataTypeHelper.ImplementationDataType == dataTypeHelper.ImplementationDataType.ResolveReference())
					{
						typeElem.SetAttribute("Error", "Recursive data type");
					}
					else
					{
						IImplementationDataTypeContent derefedImplDataType = dataTypeHelper.ImplementationDataType.ResolveReference();
						// The element built so far is dropped and replaced by the one created for
						// the referenced type, so all its attributes, SymbolName included, come
						// from that call.
						typeElem = CreateTypeInfoForType(doc, new DataTypeHelper(dataTypeHelper.InternalBehavior, derefedImplDataType, dataTypeHelper.ApplicationDataType), parentTypes);
					}

					break;
				}

				case "DATA_REFERENCE":
				{
					typeElem.SetAttribute("BaseType", PointerType);
					break;
				}

				default:
				{
					typeElem.SetAttribute("Error", "Unsupported type");
					break;
				}
			}

			return typeElem;
		}

		/// <summary>
		/// Processes the sub elements of a struct.
		/// </summary>
		/// <param name="doc">The document to create the nodes.</param>
		/// <param name="dataTypeHelper">The data type for the struct.</param>
		/// <param name="typeElem">The element to add the sub tags.</param>
		/// <param name="parentTypes">List containts the parent and grandparent of current datatype</param>
		private static void ProcessStructSubElements(XmlDocument doc, DataTypeHelper dataTypeHelper, XmlElement typeElem, ParentTypeDictionary parentTypes)
		{
			// A struct without members gets no Components element at all.
			if (dataTypeHelper.SubElements.Any())
			{
				XmlElement subelemsElem = doc.CreateElement("Components");
				foreach (DataTypeHelper subelem in dataTypeHelper.SubElements)
				{
					XmlElement subelemInfo = CreateTypeInfoForType(doc, subelem, parentTypes);
					if (subelemInfo != null)
					{
						subelemsElem.AppendChild(subelemInfo);
					}
				}

				typeElem.AppendChild(subelemsElem);
			}
		}

		/// <summary>
		/// Deconstruct multidimensional arrays and Gets the target datatype.
		/// </summary>
		/// <param name="dataType">The target data type.</param>
		/// <returns>The non-array type.</returns>
		private static IImplementationDataTypeContent GetImplArrayElementDataType(IImplementationDataTypeContent dataType)
		{
			// Returns null for input that is not an array. The loop steps through nested arrays,
			// replacing a type-reference element with its referenced type, until the resolved
			// element is no longer an array. A missing element also yields null.
			if (!"ARRAY".Equals(dataType.Category.Value, System.StringComparison.InvariantCulture))
			{
				return null;
			}

			IImplementationDataTypeContent arrayElementType = null;
			while ("ARRAY".Equals(dataType.Category.Value, System.StringComparison.InvariantCulture))
			{
				arrayElementType = dataType.GetArrayElement();

				if ("TYPE_REFERENCE".Equals(arrayElementType.Category.Value, System.StringComparison.InvariantCulture))
				{
					arrayElementType = arrayElementType.GetTypeReference();
				}

				if (arrayElementType == null)
				{
					return null;
				}

				dataType = arrayElementType.ResolveReference();
			}

			return arrayElementType;
		}

		/// <summary>
		/// Get Basetype from type reference context and Datatype of array element and store it in basetype.
		/// </summary>
		/// <param name="dataTypeContent">The target data type.</param>
		/// <param name="basetype">The resulting basetype.</param>
		/// <returns>True if basetype was found.</returns>
		private static bool GetBaseType(IImplementationDataTypeContent dataTypeContent, out string basetype)
		{
			// Only one level of type reference is resolved before the arrays are unwrapped. For
			// example, an array of arrays of UINT8 passes through the loop twice, and the lookup
			// then gives "UINT8".
			if ("TYPE_REFERENCE".Equals(dataTypeContent.Category.Value, System.StringComparison.InvariantCulture))
			{
				dataTypeContent = dataTypeContent.ResolveReference();
			}

			while ("ARRAY".Equals(dataTypeContent.Category.Value, System.StringComparison.InvariantCulture))
			{
				dataTypeContent = dataTypeContent.GetArrayElement().ResolveReference();
			}

			if ("STRUCTURE".Equals(dataTypeContent.Category.Value, System.StringComparison.InvariantCulture))
			{
				basetype = StructType;
				return true;
			}
			else if ("DATA_REFERENCE".Equals(dataTypeContent.Category.Value, System.StringComparison.InvariantCulture))
			{
				basetype = PointerType;
				return true;
			}
			else
			{
				// Types that are neither struct nor pointer are looked up by their base type enum.
				// If the lookup fails, the out value is set to an empty string and false is
				// returned.
				if (!typeDict.TryGetValue(dataTypeContent.GetBaseTypeEnum(), out basetype))
				{
					basetype = string.Empty;
					return false;
				}

				return true;
			}
		}
	}
}
