/*
 * Converts A2L calibration characteristics into AUTOSAR implementation data types. Convert walks
 * every module's characteristics, finds the record layout named by each characteristic's Deposit,
 * and passes VAL_BLK, CURVE and MAP characteristics to
 * CreateImplementationDataTypeForRecordLayout. That method creates or fetches a type named after
 * the characteristic. A VAL_BLK becomes an array category with a single fixed-size sub-element
 * sized from MatrixDim or Number. A CURVE or MAP becomes a structure whose sub-elements
 * CreateSubElements builds, one per record layout element. A failed short name assignment is
 * submitted as a warning and the import continues.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter;

using System.Collections.Generic;
using torneTec.Common.VariableFramework.A2LParser.Model;
using DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using DomainModel.SoftwareSystemHelper.CommonStructure.ImplementationDataType;
using System.Linq;
using System;
using global::torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using global::torneTec.SystemDesk.Core;
using global::torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

internal class ImplementationDataTypeCharacteristicCreator : ImplementationDataTypeBaseCreator
{
	public ImplementationDataTypeCharacteristicCreator(
										  IA2LDocument a2LDocument,
										  IAutosarAccess autosarAccess) 
		: base(a2LDocument, autosarAccess)
	{
	}

	/// <summary>
	/// Returns without doing anything when there is no document or project. A characteristic is
	/// skipped when its Deposit names no record layout in the same module, or when its type is not
	/// one of the three handled kinds.
	/// </summary>
	internal override void Convert()
	{
		if (A2LDocument is null || A2LDocument.Project is null)
			return;

		foreach (var module in A2LDocument.Project.Modules)
		{
			foreach (var characteristic in module.Characteristics)
			{
				bool recordLayoutFound = module.RecordLayouts.TryGetValue(characteristic.Deposit, out IRecordLayout? recordLayout);
				if (recordLayoutFound)
				{
					if (characteristic.Type == CharacteristicTypeEnum.VAL_BLK ||
						characteristic.Type == CharacteristicTypeEnum.CURVE ||
						characteristic.Type == CharacteristicTypeEnum.MAP)
					{
						CreateImplementationDataTypeForRecordLayout(recordLayout, characteristic);
					}
				}
			}
		}
	}

	private void CreateImplementationDataTypeForRecordLayout(IRecordLayout a2LRecordLayout, ICharacteristic a2LCharacteristic)
	{
		// Only the first FNC_VALUES element is used. If there is none, refIdt stays null and is
		// passed on as null. The direct cast below requires that element to implement
		// IRecordLayoutElementTyped.
		IRecordLayoutElementBase? baseRecordLayoutElement = a2LRecordLayout.RecordLayoutElements.FirstOrDefault(e => e.Type == RecordLayoutElementTypeEnum.FNC_VALUES);

		IRecordLayoutElementTyped? concreteRecordLayoutElement = (IRecordLayoutElementTyped?)baseRecordLayoutElement;

		IImplementationDataType? refIdt = null;
		
		if (concreteRecordLayoutElement is not null)
		{
			BaseTypeConverter baseTypeConverter = new BaseTypeConverter();
			refIdt = baseTypeConverter.GetImplementationDataType(concreteRecordLayoutElement.DataType);
		}

		// Nothing is built when this returns null.
		IImplementationDataType? idt = AutosarAccess.CreateOrGetImplementationDataType(a2LCharacteristic.Name);
		if (idt is not null)
		{
			if (a2LCharacteristic.Type == CharacteristicTypeEnum.VAL_BLK)
			{
				idt.Category.Set(Array);
				// The VAL_BLK array gets this one sub-element, which is then sized by one of the
				// branches below. If neither MatrixDim nor Number is present, it stays unsized.
				IImplementationDataTypeElement subElement = idt.SubElements.AddNew();
				subElement.ArraySizeSemantics.Set(ArraySizeSemanticsEnum.FIXED_SIZE);

				// A single MatrixDim entry goes to the one-dimensional helper, which also receives
				// the parent type.
				if (a2LCharacteristic.MatrixDim is not null && a2LCharacteristic.MatrixDim.Count == 1)
				{
					CreateOneDimensionalArrayImplementationDataType(a2LCharacteristic.Name,
																	a2LCharacteristic.MatrixDim.ToList(),
																	refIdt,
																	idt,
																	subElement);
				}
				else if (a2LCharacteristic.MatrixDim is not null && a2LCharacteristic.MatrixDim.Count > 1)
				{
					// Without a ROW_DIR function-values element, the dimensions are reversed. For
					// example, MatrixDim [3, 4] is passed as [4, 3]. With ROW_DIR it stays [3, 4].
					bool hasRowDirectionFunctionValues = a2LRecordLayout.RecordLayoutElements.OfType<IRecordLayoutElementFunctionValues>().Any(e => e.IndexMode == IndexModeEnum.ROW_DIR);
					List<uint> arrayDimensions = hasRowDirectionFunctionValues ? a2LCharacteristic.MatrixDim.ToList() : a2LCharacteristic.MatrixDim.Reverse().ToList();
					CreateDimensionalArrayImplementationDataType(a2LCharacteristic.Name, 
																 arrayDimensions, 
																 refIdt, 
																 subElement);
				}
				else if (a2LCharacteristic.Number.HasValue)
				{
					// Fallback when MatrixDim is absent or empty. For example, Number 8 gives a
					// one-dimensional array of size 8.
					var arrayDimensions = new List<uint> { (uint)a2LCharacteristic.Number.Value };
					CreateOneDimensionalArrayImplementationDataType(a2LCharacteristic.Name,
																	arrayDimensions,
																	refIdt,
																	idt,
																	subElement);
				}
			}
			else
			{
				// Reached for CURVE and MAP, the only other types Convert lets through.
				idt.Category.Set(Structure);
				CreateSubElements(idt, a2LRecordLayout, a2LCharacteristic);
			}
		}
	}

	/// <summary>
	/// Adds one sub-element per record layout element, in layout order, before checking the
	/// element's kind. An element that is neither typed nor reserved therefore still leaves an
	/// unnamed, unconfigured sub-element behind.
	/// </summary>
	private void CreateSubElements(IImplementationDataType idt, IRecordLayout recordLayout, ICharacteristic a2LCharacteristic)
	{
		foreach (var elem in recordLayout.RecordLayoutElements)
		{
			IImplementationDataTypeElement subElement = idt.SubElements.AddNew();
			if (subElement is not null)
			{
				if (elem is IRecordLayoutElementTyped concreteRecordLayoutElement)
				{
					ElementCheckResult result = subElement.ShortName.TrySet(concreteRecordLayoutElement.Name);
					if (!result)
					{
						// The failure is reported as a warning with the check result attached.
						// Processing of this element continues, so its type is still configured.
						RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LCharacteristic.Name, a2LCharacteristic.Name, subElement, subElement.ShortName.GetGuiPropertyName);
						message.AddChild(result.Message);
						message.Submit();
					}

					BaseTypeConverter baseTypeConverter;
					switch (elem.Type)
					{
						case RecordLayoutElementTypeEnum.AXIS_PTS_X:
						case RecordLayoutElementTypeEnum.AXIS_PTS_Y:
						case RecordLayoutElementTypeEnum.AXIS_PTS_Z:
						case RecordLayoutElementTypeEnum.AXIS_PTS_4:
						case RecordLayoutElementTypeEnum.AXIS_PTS_5:
							var elementAxisPts = (IRecordLayoutElementAxis)elem;
							// A DIRECT axis becomes an array leaf whose length is that axis's
							// maximum point count. Any other address type is marked with the data
							// reference category and reported as unsupported.
							if (elementAxisPts.AddressType == AddressTypeEnum.DIRECT)
							{
								baseTypeConverter = new BaseTypeConverter();
								var axisPtsIdt = baseTypeConverter.GetImplementationDataType(elementAxisPts.DataType);
								// Throws when the characteristic has fewer axis descriptions than
								// the axis letter requires, for example AXIS_PTS_Y with only one
								// description.
								uint maxAxisPoints = GetMaxAxisPoints(a2LCharacteristic.AxisDescr, elem.Type);
								ConfigureArrayLeafSubElement(subElement, axisPtsIdt, maxAxisPoints, a2LCharacteristic.Name);
							}
							else
							{
								subElement.Category.Set(DataReference);

								RawMessage message = VariableDescriptionServicesMessages.WarningCategoryNotSupportedMessage(DataReference, idt);
								message.Submit();
							}
							break;
						// These elements each describe a single value, so the sub-element only
						// references the converted base type.
						case RecordLayoutElementTypeEnum.NO_AXIS_PTS_X:
						case RecordLayoutElementTypeEnum.NO_AXIS_PTS_Y:
						case RecordLayoutElementTypeEnum.NO_AXIS_PTS_Z:
						case RecordLayoutElementTypeEnum.NO_AXIS_PTS_4:
						case RecordLayoutElementTypeEnum.NO_AXIS_PTS_5:
						case RecordLayoutElementTypeEnum.OFFSET_X:
						case RecordLayoutElementTypeEnum.OFFSET_Y:
						case RecordLayoutElementTypeEnum.OFFSET_Z:
						case RecordLayoutElementTypeEnum.OFFSET_4:
						case RecordLayoutElementTypeEnum.OFFSET_5:
						case RecordLayoutElementTypeEnum.DIST_OP_X:
						case RecordLayoutElementTypeEnum.DIST_OP_Y:
						case RecordLayoutElementTypeEnum.DIST_OP_Z:
						case RecordLayoutElementTypeEnum.DIST_OP_4:
						case RecordLayoutElementTypeEnum.DIST_OP_5:
						case RecordLayoutElementTypeEnum.SHIFT_OP_X:
						case RecordLayoutElementTypeEnum.SHIFT_OP_Y:
						case RecordLayoutElementTypeEnum.SHIFT_OP_Z:
						case RecordLayoutElementTypeEnum.SHIFT_OP_4:
						case RecordLayoutElementTypeEnum.SHIFT_OP_5:
						case RecordLayoutElementTypeEnum.RIP_ADDR_X:
						case RecordLayoutElementTypeEnum.RIP_ADDR_Y:
						case RecordLayoutElementTypeEnum.RIP_ADDR_Z:
						case RecordLayoutElementTypeEnum.RIP_ADDR_4:
						case RecordLayoutElementTypeEnum.RIP_ADDR_5:
						case RecordLayoutElementTypeEnum.RIP_ADDR_W:
						case RecordLayoutElementTypeEnum.IDENTIFICATION:
						case RecordLayoutElementTypeEnum.SRC_ADDR_X:
						case RecordLayoutElementTypeEnum.SRC_ADDR_Y:
						case RecordLayoutElementTypeEnum.SRC_ADDR_Z:
						case RecordLayoutElementTypeEnum.SRC_ADDR_4:
						case RecordLayoutElementTypeEnum.SRC_ADDR_5:
							baseTypeConverter = new BaseTypeConverter();
							IImplementationDataType dataTypeElemDataType = baseTypeConverter.GetImplementationDataType(concreteRecordLayoutElement.DataType);
							ConfigureTypeReferenceSubElement(subElement, dataTypeElemDataType);
							break;
						case RecordLayoutElementTypeEnum.FNC_VALUES:
							var funcValOpElem = (IRecordLayoutElementFunctionValues)elem;
							baseTypeConverter = new BaseTypeConverter();
							IImplementationDataType funcValOpDataType = baseTypeConverter.GetImplementationDataType(funcValOpElem.DataType);
							// The number of axis descriptions decides the shape of the function
							// values. With any count other than 1 or 2, the sub-element receives
							// no array configuration.
							int axisDim = a2LCharacteristic.AxisDescr.Count;
							switch (axisDim)
							{
								case 1:
									{
										// A curve with 1 axis: a flat array of that axis's maximum
										// point count.
										uint matrixDim = a2LCharacteristic.AxisDescr[0].MaxAxisPoints;
										ConfigureArrayLeafSubElement(subElement, funcValOpDataType, matrixDim, a2LCharacteristic.Name);
									}
									break;
								case 2:
									{
										// A map with 2 axes: the outer array is sized by the first
										// axis and the inner leaf by the second. For example,
										// maxima 5 and 7 give 5 arrays of 7 values each.
										uint matrixDimY = a2LCharacteristic.AxisDescr[0].MaxAxisPoints;
										IImplementationDataTypeElement? implementationDataTypeElement = ConfigureArraySubElement(subElement, matrixDimY, a2LCharacteristic.Name);

										uint matrixDimX = a2LCharacteristic.AxisDescr[1].MaxAxisPoints;
										ConfigureArrayLeafSubElement(implementationDataTypeElement, funcValOpDataType, matrixDimX, a2LCharacteristic.Name);
										break;
									}
							}
							break;
					}
				}
				else
				{
					// A reserved element has no data type, so its type is derived from its
					// DataSize instead.
					if (elem is IRecordLayoutElementReserved a2lRecordLayoutElement)
					{
						ElementCheckResult result = subElement.ShortName.TrySet(a2lRecordLayoutElement.Name);
						if (!result)
						{
							RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LCharacteristic.Name, a2LCharacteristic.Name, subElement, subElement.ShortName.GetGuiPropertyName);
							message.AddChild(result.Message);
							message.Submit();
						}

						BaseTypeConverter baseTypeConverter = new BaseTypeConverter();
						IImplementationDataType reservedIdt = baseTypeConverter.GetImplementationDataType(a2lRecordLayoutElement.DataSize);
						ConfigureTypeReferenceSubElement(subElement, reservedIdt);
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps axis letters X, Y, Z, 4 and 5 to axis description indices 0 through 4. Any other
	/// element type throws ArgumentOutOfRangeException, though CreateSubElements only calls this
	/// with the five AXIS_PTS kinds.
	/// </summary>
	private uint GetMaxAxisPoints(IReadOnlyOrderedCollection<IAxisDescr> axisDescriptions, RecordLayoutElementTypeEnum axisPointsType)
	{
		return axisPointsType switch
		{
			RecordLayoutElementTypeEnum.AXIS_PTS_X => axisDescriptions[0].MaxAxisPoints,
			RecordLayoutElementTypeEnum.AXIS_PTS_Y => axisDescriptions[1].MaxAxisPoints,
			RecordLayoutElementTypeEnum.AXIS_PTS_Z => axisDescriptions[2].MaxAxisPoints,
			RecordLayoutElementTypeEnum.AXIS_PTS_4 => axisDescriptions[3].MaxAxisPoints,
			RecordLayoutElementTypeEnum.AXIS_PTS_5 => axisDescriptions[4].MaxAxisPoints,
			_ => throw new ArgumentOutOfRangeException(nameof(axisPointsType), axisPointsType, null),
		};
	}
}
