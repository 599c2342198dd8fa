/*
 * Base class for converters that turn a parsed A2L document into AUTOSAR model elements through an
 * IAutosarAccess. Subclasses implement Convert and call the protected helpers here: data type
 * mappings, data constraints, alias name assignments, display formats, symbol-link custom
 * attributes and nested array implementation data types. Property writes go through TrySet. When a
 * write fails, a warning is built from the A2L element name, the value and the GUI property name,
 * and it is submitted before conversion continues. A2LDocument and AutosarAccess are fixed at
 * construction and shared with every helper.
 */
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap.AliasNameAssignmentSubtypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SymbolLink = torneTec.Common.VariableFramework.A2LParser.Model.SymbolLink;
using ICompuMethod = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod.ICompuMethod;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
	internal abstract class ConverterBase
	{
		#region Constants

		/// <summary>
		/// Category values written to implementation data type elements: ARRAY marks an array
		/// level, and TYPE_REFERENCE marks the innermost level, which references the element type.
		/// </summary>
		protected const string Array = "ARRAY";
		protected const string TypeReference = "TYPE_REFERENCE";

		protected const string CustomStringAttributeA2LLayout = "A2LLayout";
		/// <summary> The name for a custom property storing the original name that the ASAM MCD 2 MC names element. </summary>
		internal const string OriginalA2LNameCustomStringAttributeName = "A2L_NAME";

		#endregion
		/// <summary>
		/// Entry point each concrete converter implements to walk A2LDocument and create the
		/// matching AUTOSAR elements.
		/// </summary>
		internal abstract void Convert();
		protected ConverterBase(IA2LDocument a2LDocument, IAutosarAccess autosarAccess)
		{
			A2LDocument = a2LDocument;
			AutosarAccess = autosarAccess;
		}

		protected IA2LDocument A2LDocument { get; }

		protected IAutosarAccess AutosarAccess { get; }
						
		/// <summary>
		/// Stores the link as the custom attribute "A2L_SYMBOL_LINK" in the form "symbol offset",
		/// with the offset written in invariant culture. For example, symbol "x" at offset 4 gives
		/// "x 4". Without a link, the element name is used with offset 0.
		/// </summary>
		protected void ConvertSymbolLink(SymbolLink? symbolLink, string name, IIdentifiable identifiable)
		{
			if (symbolLink != null)
			{
				var serializedSymbolLink = symbolLink.Value.SymbolName + " " + symbolLink.Value.Offset.ToString(CultureInfo.InvariantCulture);
				identifiable.AddCustomStringAttribute("A2L_SYMBOL_LINK", serializedSymbolLink);
			}
			else
				identifiable.AddCustomStringAttribute("A2L_SYMBOL_LINK", name + " " + 0);
		}

		/// <summary>
		/// Each call appends a new map to the shared mapping set, pairing the two types. Nothing is
		/// written if the set or the new map comes back null.
		/// </summary>
		protected void CreateDataTypeMapping(IApplicationDataType applicationDataType,
			IImplementationDataType implementationDataType)
		{
			var dataTypeMappingSet = this.AutosarAccess.CreateOrGetDataTypeMappingSet();
			if (dataTypeMappingSet != null)
			{				
				var mapping = dataTypeMappingSet.DataTypeMaps.AddNew();
				if (mapping != null)
				{
					mapping.ApplicationDataTypeRef.Set(applicationDataType);
					mapping.ImplementationDataTypeRef.Set(implementationDataType);
				}
			}
		}

		/// <summary>
		/// Links an axis to its input variable. Empty input and the A2L placeholder
		/// "NO_INPUT_QUANTITY" are skipped. Otherwise the static memory of that name is created or
		/// fetched and referenced from a new SwVariableRef. Any null along that chain ends the
		/// method without a warning.
		/// </summary>
		protected void SetInputQuantity(string inputQuantity, ISwAxisIndividual swAxisIndividual)
		{
			if (inputQuantity != "NO_INPUT_QUANTITY" && !String.IsNullOrEmpty(inputQuantity))
			{
				var inputMem = this.AutosarAccess.CreateOrGetStaticMemory(inputQuantity);
				if (inputMem != null)
				{
					var swVariableRef = swAxisIndividual.SwVariableRefs.AddNew();
					if (swVariableRef != null)
					{
						var swVariableRefAutosarVariable = swVariableRef.AutosarVariable.SetNew();
						if (swVariableRefAutosarVariable != null)
						{
							swVariableRefAutosarVariable.LocalVariableRef.Set(inputMem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Product of the MatrixDim entries. For example, dimensions 2, 3 and 4 give 24, an empty
		/// list gives 1, and any zero dimension gives 0.
		/// </summary>
		protected uint GetMatrixSize(ICharacteristic characteristic)
		{
			uint matrixSize = 1;

			foreach (var matrixDim in characteristic.MatrixDim)
			{
				matrixSize *= matrixDim;
			}

			return matrixSize;
		}

		/// <summary>
		/// Creates an <see cref="IAliasNameAssignment"/> element and adds it to the given <see cref="IAliasNameSet"/> element.
		/// </summary>
		/// <param name="aliasNameSet">The set where the new <see cref="IAliasNameAssignment"/> shall be added.</param>
		/// <param name="flatInstanceDescriptor">The reference to a <see cref="IFlatInstanceDescriptor"/> element that makes known the name of the A2L element.</param>
		/// <param name="identifiableRef">The reference to an <see cref="IIdentifiable"/> element that contains the instance of a protoype resp. an SWC class.</param>
		/// <param name="name">The short label of the A2L element</param>
		protected void CreateAliasName(IAliasNameSet aliasNameSet, IFlatInstanceDescriptor flatInstanceDescriptor, IIdentifiableRef identifiableRef, string name)
		{
			// The three properties are set independently, so a failed write is only reported and
			// the remaining properties are still attempted.
			var aliasNameAssignment = aliasNameSet.AliasNames.AddNew();
			{
				var result = aliasNameAssignment.FlatInstanceRef.TrySet(flatInstanceDescriptor);
				if (!result)
				{
					var rawMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(name, flatInstanceDescriptor.ShortName.Value, aliasNameAssignment, aliasNameAssignment.FlatInstanceRef.GetGuiPropertyName);
					rawMessage.AddChild(result.Message);
					rawMessage.Submit();
				}
			}

			{
				var result = aliasNameAssignment.IdentifiableRef.TrySet(identifiableRef);
				if (!result)
				{
					var rawMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(name, identifiableRef.ShortName.Value, aliasNameAssignment, aliasNameAssignment.IdentifiableRef.GetGuiPropertyName);
					rawMessage.AddChild(result.Message);
					rawMessage.Submit();
				}
			}

			var elementCheckResult = aliasNameAssignment.ShortLabel.TrySet(name);
			{
				if (!elementCheckResult)
				{
					var rawMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(name, name, aliasNameAssignment, aliasNameAssignment.ShortLabel.GetGuiPropertyName);
					rawMessage.AddChild(elementCheckResult.Message);
					rawMessage.Submit();
				}
			}
		}

		/// <summary>
		/// Limits are written as round-trip "R" strings in invariant culture, so 0.1 becomes "0.1"
		/// regardless of the user's locale. With a TEXTTABLE compu method they go to the internal
		/// min/max. Otherwise, including when compuMethod is null, they go to the physical min/max.
		/// Returns null when the constraint could not be created or fetched.
		/// </summary>
		protected IDataConstr CreateDataConstr(string name, double lowerLimit, double upperLimit, ICompuMethod compuMethod)
		{
			var dataConstr = AutosarAccess.CreateOrGetDataConstr(name);
			if (dataConstr != null)
			{
				if (compuMethod != null && compuMethod.Category.Value == "TEXTTABLE")
				{
					var result = dataConstr.TrySetStrongestInternalMin(lowerLimit.ToString("R", CultureInfo.InvariantCulture));
					if (!result)
					{
						// The warning text uses current-culture formatting, so it may read "0,5"
						// where the stored value is "0.5".
						var rawMessage = VariableDescriptionServicesMessages.
							WarningSettingPropertyMessage(name, lowerLimit.ToString("R"), dataConstr, dataConstr.StrongestInternalMin.MixedContent.GetGuiPropertyName);
						rawMessage.AddChild(result.Message);
						rawMessage.Submit();
					}
					result = dataConstr.TrySetStrongestInternalMax(upperLimit.ToString("R", CultureInfo.InvariantCulture));
					if (!result)
					{
						var rawMessage = VariableDescriptionServicesMessages.
							WarningSettingPropertyMessage(name, upperLimit.ToString("R"), dataConstr, dataConstr.StrongestInternalMax.MixedContent.GetGuiPropertyName);
						rawMessage.AddChild(result.Message);
						rawMessage.Submit();
					}
				}
				else
				{
					var result = dataConstr.TrySetStrongestPhysMin(lowerLimit.ToString("R", CultureInfo.InvariantCulture));
					if (!result)
					{
						var rawMessage = VariableDescriptionServicesMessages.
							WarningSettingPropertyMessage(name, lowerLimit.ToString("R"), dataConstr, dataConstr.StrongestPhysMin.MixedContent.GetGuiPropertyName);
						rawMessage.AddChild(result.Message);
						rawMessage.Submit();
					}
					result = dataConstr.TrySetStrongestPhysMax(upperLimit.ToString("R", CultureInfo.InvariantCulture));
					if (!result)
					{
						var rawMessage = VariableDescriptionServicesMessages.
							WarningSettingPropertyMessage(name, upperLimit.ToString("R"), dataConstr, dataConstr.StrongestPhysMax.MixedContent.GetGuiPropertyName);
						rawMessage.AddChild(result.Message);
						rawMessage.Submit();
					}
				}
			}
			return dataConstr;
		}

		/// <summary>
		/// The flat instance is found by comparing short names with the prototype. If none matches,
		/// FirstOrDefault yields null and that null is passed on. The identifiable reference is
		/// always left null here.
		/// </summary>
		protected void CreateAliasNameAssignmentForPrototype(IAutosarDataPrototype prototype, string shortLabel, string aliasNameSetName)
		{
			var flatMap = AutosarAccess.CreateOrGetFlatMap();
			var flatInstanceDescriptor = flatMap.Instances.FirstOrDefault(x => x.ShortName.Value.Equals(prototype.ShortName.Value));
			var aliasNameSet = AutosarAccess.CreateOrGetAliasNameSet(aliasNameSetName);
			this.CreateAliasName(aliasNameSet, flatInstanceDescriptor, null, shortLabel);
		}

		/// <summary>
		/// Accepts "%", optional width digits, ".", then decimal digits, and nothing before or
		/// after. For example "%10.2" and "%.3" match, while "%10" and "%10.2f" do not.
		/// </summary>
		private static readonly Regex A2LDisplayFormatRegex = new Regex(@"^%(\d+)?\.(\d+)$");

		/// <summary>
		/// An A2L format that cannot be converted submits a warning and leaves the descriptor
		/// unchanged.
		/// </summary>
		protected void SetDisplayFormat(IARObject arElement,
			torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors.IPrimitiveDescriptor<string> displayFormatDescriptor,
			string a2LDisplayFormat, string a2LElementName)
		{
			// convert
			string displayFormat = this.ConvertDisplayFormat(a2LDisplayFormat);

			if (displayFormat == null)
			{
				// write a warning
				VariableDescriptionServicesMessages.WarningA2LDisplayFormatHasNotCorrectForm(
					a2LDisplayFormat, a2LElementName, arElement).Submit();
				return;
			}

			displayFormatDescriptor.TrySetOrWarn(displayFormat, a2LElementName, arElement);
		}

		/// <summary>
		/// Traced results: "%10.2" becomes "%10.2f", "%.3" becomes "%.3f", "%5.0" becomes "%5d",
		/// "%.0" becomes "%d", and a non-matching input gives null. A digit group above 65535 makes
		/// Convert.ToUInt16 throw an OverflowException.
		/// </summary>
		protected string ConvertDisplayFormat(string a2LFormat)
		{
			// valid format? e.g. "%10.2"
			Match match = A2LDisplayFormatRegex.Match(a2LFormat);
			if (!match.Success)
				return null;

			// create our format from the matched parts
			ushort? digits = match.Groups[1].Success
				? (ushort?)System.Convert.ToUInt16(match.Groups[1].Value)
				: null;
			ushort decimals = System.Convert.ToUInt16(match.Groups[2].Value);

			if (decimals == 0)
			{
				// integer
				return digits.HasValue
					? $"%{digits}d"
					: "%d";
			}
			else
			{
				// floating point
				return digits.HasValue
					? $"%{digits}.{decimals}f"
					: $"%.{decimals}f";
			}
		}

		/// <summary>
		/// Builds one nested element per dimension below subElement. For dimensions [2, 3, 4],
		/// subElement becomes ARRAY of 2, its child becomes ARRAY of 3, and the innermost child
		/// becomes TYPE_REFERENCE of 4 pointing at implementationDataType. With a single dimension
		/// the loop does not run, so no type reference is written. The first dimension is read
		/// unconditionally, so the list must hold at least one entry.
		/// </summary>
		internal void CreateDimensionalArrayImplementationDataType(string name, List<uint> matrixDimCollection, IImplementationDataType implementationDataType, IImplementationDataTypeElement subElement)
		{		
			subElement.Category.Set(ConverterBase.Array);
			ConverterBase.SetArraySize(name, matrixDimCollection, subElement, 0);

			if (matrixDimCollection != null)
			{
				// Starts at 1 because dimension 0 was already written to the outermost element.
				for (int matrixDim = 1; matrixDim <= matrixDimCollection.Count - 1; matrixDim++)
				{
					// Reassigning subElement makes each new element a child of the one created
					// before it.
					subElement = subElement.SubElements.AddNew();					
					if (matrixDim == matrixDimCollection.Count - 1)
					{
						SetArraySubElementProperties(TypeReference, name, matrixDimCollection, subElement, matrixDim);
						subElement.CreateOrGetSwDataDefProps().TrySetImplementationDataTypeRef(implementationDataType);
					}
					else
					{
						SetArraySubElementProperties(Array, name, matrixDimCollection, subElement, matrixDim);
					}
				}
			}
		}

		/// <summary>
		/// For a single dimension, the type itself is the ARRAY. Its one element carries the fixed
		/// size from dimension 0 and references the element type as TYPE_REFERENCE.
		/// </summary>
		internal void CreateOneDimensionalArrayImplementationDataType(string name, List<uint> matrixDimCollection, IImplementationDataType implementationDataType, IImplementationDataType idt, IImplementationDataTypeElement subElement)
		{
			idt.Category.Set(ConverterBase.Array);
			subElement.ArraySizeSemantics.Set(ArraySizeSemanticsEnum.FIXED_SIZE);
		
			subElement.Category.Set(ConverterBase.TypeReference);
			subElement.ArraySizeSemantics.Set(ArraySizeSemanticsEnum.FIXED_SIZE);

			SetArraySize(name, matrixDimCollection, subElement, 0);

			subElement.CreateOrGetSwDataDefProps().TrySetImplementationDataTypeRef(implementationDataType);
		}

		internal static void SetArraySubElementProperties(string category, string name, List<uint> matrixDimCollection, IImplementationDataTypeElement subElement, int matrixDim)
		{
			subElement.Category.Set(category);
			subElement.ArraySizeSemantics.Set(ArraySizeSemanticsEnum.FIXED_SIZE);

			SetArraySize(name, matrixDimCollection, subElement, matrixDim);
		}

		/// <summary>
		/// Writes the chosen dimension as a decimal string. An index beyond the list makes
		/// ElementAt throw, while a rejected size only produces a warning.
		/// </summary>
		internal static void SetArraySize(string name, List<uint> matrixDimCollection, IImplementationDataTypeElement subElement, int matrixDim)
		{
			var result = subElement.TrySetArraySize(matrixDimCollection.ElementAt(matrixDim).ToString());
			if (!result)
			{
				var rawMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(name, matrixDimCollection.ElementAt(matrixDim).ToString(), subElement, subElement.ArraySize.GetGuiPropertyName);
				rawMessage.AddChild(result.Message);
				rawMessage.Submit();
			}
		}
	}

	internal static class ConverterDescriptorExtensions
	{
		/// <summary>
		/// Generic form of the try-set-then-warn pattern used across the converters.
		/// SetDisplayFormat uses it for the converted format string.
		/// </summary>
		internal static void TrySetOrWarn<T>(this torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors.IPrimitiveDescriptor<T> descriptor, T value, string a2LElementName, torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.IARObject arElement)
		{
			var result = descriptor.TrySet(value);

			if (!result)
			{
				RawMessage rawMessage = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LElementName,
					value.ToString(), arElement, descriptor.GetGuiPropertyName);
				rawMessage.AddChild(result.Message);
				rawMessage.Submit();
			}
		}
	}
}
