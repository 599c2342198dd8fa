/*
 * Converts every characteristic of each module in the A2L project into an AUTOSAR parameter
 * prototype (const memory) and builds what it points to: an application data type, axis
 * descriptions for curve-like types, an implementation data type with a mapping, a symbol link, a
 * flat instance descriptor, an alias name and a display format. Convert drives the loop and stores
 * the current prototype in the constMemory field. GetImplementationDataType and SetValueBlockSize
 * read that field as the owner of their warnings, so they belong inside a Convert iteration. A
 * failed property set does not stop the import; it submits a warning with the failure attached as
 * a child message.
 */
using System;
using System.Linq;
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using ICompuMethod = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod.ICompuMethod;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter;

internal class CharacteristicConverter : ConverterBase
{
    /// <summary>
    /// Prototype of the characteristic being converted; it is reassigned on each loop pass and read
    /// by helpers for their warning messages.
    /// </summary>
    private IParameterDataPrototype constMemory;

    public CharacteristicConverter(IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(a2LDocument, autosarAccess) { }

    internal override void Convert()
    {
        // Without a document or project there is nothing to import, so the method returns
        // silently.
        if (A2LDocument == null || A2LDocument.Project == null)
        {
            return;
        }

        foreach (var module in A2LDocument.Project.Modules)
        {
            foreach (ICharacteristic characteristic in module.Characteristics)
            {
                // A characteristic that yields no prototype is skipped whole: no data types, links
                // or descriptors are made for it.
                constMemory = AutosarAccess.CreateOrGetConstMemory(characteristic.Name);
                if (constMemory == null)
                {
                    continue;
                }

                // The set result is tested as a boolean; on failure the A2L long identifier is
                // reported, and the loop goes on.
                var elementCheckResult = constMemory.SdDescription.TrySet(characteristic.LongIdentifier);
                if (!elementCheckResult)
                {
                    var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(characteristic.Name, characteristic.LongIdentifier, constMemory, constMemory.SdDescription.GetGuiPropertyName);

                    message.AddChild(elementCheckResult.Message);
                    message.Submit();
                }

                var applicationDataType = CreateApplicationDataType(characteristic);
                constMemory.TypeTref.Set(applicationDataType);
                // Axis descriptions are built for the remaining categories (CURVE, MAP, CUBOID,
                // CUBE_4, CUBE_5). The stored category value decides, so if setting it failed, the
                // element's earlier category applies.
                if (applicationDataType != null && applicationDataType.Category.Value != "VALUE" && applicationDataType.Category.Value != "STRING" && applicationDataType.Category.Value != "VAL_BLK")
                {
                    new AxisDescriptionConverter(characteristic, A2LDocument, AutosarAccess).Convert();
                }

                // This call may submit an unsupported-type warning and return null. A mapping
                // needs both types, so such characteristics get none.
                var implementationDataType = GetImplementationDataType(characteristic, module);
                if (implementationDataType != null && applicationDataType != null)
                {
                    CreateDataTypeMapping(applicationDataType, implementationDataType);
                }

                ConvertSymbolLink(characteristic.SymbolLink, characteristic.Name, constMemory);

                constMemory.AddCustomStringAttribute(OriginalA2LNameCustomStringAttributeName, characteristic.Name);

                // The descriptor and its flat-map context are both looked up by the characteristic
                // name.
                AutosarAccess.CreateFlatInstanceDescriptor(characteristic.Name, constMemory, AutosarAccess.GetElementFlatMapContext(characteristic.Name));

                if (characteristic.DisplayIdentifier != null)
                {
                    // The display identifier becomes an alias name assigned under the
                    // "ConstMemories" group.
                    CreateAliasNameAssignmentForPrototype(constMemory, characteristic.DisplayIdentifier, "ConstMemories");
                }

                if (characteristic.Format != null)
                {
                    SetDisplayFormat(constMemory, constMemory.CreateOrGetSwDataDefProps().DisplayFormat, characteristic.Format, characteristic.Name);
                }
            }
        }
    }

    /// <summary>
    /// For VALUE, the record layout named by Deposit is looked up in the module. Its first
    /// FNC_VALUES element, if typed, gives the base type for BaseTypeConverter. A missing layout or
    /// an untyped element gives null without a warning. ASCII, CUBOID, CUBE_4 and CUBE_5 warn and
    /// give null. Every other type gets a type created or fetched by the characteristic name.
    /// </summary>
    private IImplementationDataType GetImplementationDataType(ICharacteristic characteristic, IModule module)
    {
        IImplementationDataType implementationDataType = null;
        if (characteristic.Type == CharacteristicTypeEnum.VALUE)
        {
            var recordLayoutFound = module.RecordLayouts.TryGetValue(characteristic.Deposit, out IRecordLayout recordLayout);
            if (recordLayoutFound)
            {
                var recordLayoutElementBase = recordLayout.RecordLayoutElements.FirstOrDefault(x => x.Type.Equals(RecordLayoutElementTypeEnum.FNC_VALUES));
                if (recordLayoutElementBase is IRecordLayoutElementTyped recordLayoutElementTyped)
                {
                    var baseTypeConverter = new BaseTypeConverter();
                    implementationDataType = baseTypeConverter.GetImplementationDataType(recordLayoutElementTyped.DataType);
                }
            }
        }
        else if (characteristic.Type == CharacteristicTypeEnum.ASCII)
        {
            VariableDescriptionServicesMessages.WarningCharacteristicTypeNotSupportedMessage(characteristic.Name, characteristic.Type.ToString(), constMemory).Submit();
        }
        else if (characteristic.Type == CharacteristicTypeEnum.CUBOID || characteristic.Type == CharacteristicTypeEnum.CUBE_4 || characteristic.Type == CharacteristicTypeEnum.CUBE_5)
        {
            VariableDescriptionServicesMessages.WarningCharacteristicTypeNotSupportedMessage(characteristic.Name, characteristic.Type.ToString(), constMemory).Submit();
        }
        else
        {
            implementationDataType = AutosarAccess.CreateOrGetImplementationDataType(characteristic.Name);
        }

        return implementationDataType;
    }

    /// <summary>
    /// Maps each listed characteristic type to the category string with the same spelling, except
    /// ASCII, which maps to "STRING". An unlisted value throws; nothing in this class catches it,
    /// so it ends the whole Convert run.
    /// </summary>
    private string GetApplicationDataTypeCategory(CharacteristicTypeEnum characteristicType)
    {
        return characteristicType switch
        {
            CharacteristicTypeEnum.ASCII => "STRING",
            CharacteristicTypeEnum.CURVE => "CURVE",
            CharacteristicTypeEnum.MAP => "MAP",
            CharacteristicTypeEnum.CUBOID => "CUBOID",
            CharacteristicTypeEnum.CUBE_4 => "CUBE_4",
            CharacteristicTypeEnum.CUBE_5 => "CUBE_5",
            CharacteristicTypeEnum.VAL_BLK => "VAL_BLK",
            CharacteristicTypeEnum.VALUE => "VALUE",
            _ => throw new ArgumentOutOfRangeException(nameof(characteristicType), characteristicType, null),
        };
    }

    /// <summary>
    /// Creates or fetches the type by characteristic name. It sets the category, the conversion and
    /// constraints (all types but ASCII), and the record layout from Deposit. It then adds block
    /// sizes for VAL_BLK or text properties for ASCII. If no type comes back, null is returned and
    /// Convert skips all type-dependent steps.
    /// </summary>
    private IApplicationDataType CreateApplicationDataType(ICharacteristic characteristic)
    {
        var applicationDataType = AutosarAccess.CreateOrGetApplicationDataType(characteristic.Name);
        if (applicationDataType != null)
        {
            var category = GetApplicationDataTypeCategory(characteristic.Type);
            var elementCheckResult = applicationDataType.Category.TrySet(category);
            if (!elementCheckResult)
            {
                var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(characteristic.Name, category, applicationDataType, applicationDataType.Category.GetGuiPropertyName);
                message.AddChild(elementCheckResult.Message);
                message.Submit();
            }

            if (characteristic.Type != CharacteristicTypeEnum.ASCII)
            {
                // The conversion is looked up by name and passed on as found. CreateDataConstr
                // checks it for null before reading its category.
                var compuMethod = AutosarAccess.GetCompuMethod(characteristic.Conversion);
                applicationDataType.CreateOrGetSwDataDefProps().CompuMethodRef.Set(compuMethod);
                var dataConstr = CreateDataConstr(characteristic, compuMethod);
                applicationDataType.CreateOrGetSwDataDefProps().DataConstrRef.Set(dataConstr);
            }

            var recordLayout = AutosarAccess.CreateOrGetRecordLayout(characteristic.Deposit);
            applicationDataType.RecordLayout = recordLayout;

            if (characteristic.Type == CharacteristicTypeEnum.VAL_BLK)
            {
                SetValueBlockSize(characteristic, applicationDataType);
            }
            else if (characteristic.Type == CharacteristicTypeEnum.ASCII)
            {
                SetSwTextProps(characteristic, applicationDataType);
            }
        }

        return applicationDataType;
    }

    /// <summary>
    /// Strings are given fixed-size array semantics, with Number as the maximum text length.
    /// Without Number, the text properties stay without a size, and a dedicated warning is
    /// submitted.
    /// </summary>
    private void SetSwTextProps(ICharacteristic characteristic, IApplicationDataType applicationDataType)
    {
        ISwTextProps swTextProps = applicationDataType.CreateOrGetSwDataDefProps().SwTextProps.SetNew(false);
        swTextProps.ArraySizeSemantics.Set(ArraySizeSemanticsEnum.FIXED_SIZE);
        IIntegerValueVariationPoint swMaxTextSize = swTextProps.SwMaxTextSize.SetNew(false);
        if (characteristic.Number.HasValue)
        {
            // System.Convert must be qualified because inside this class Convert names the
            // override. ToInt32 throws for a number outside the Int32 range instead of warning.
            var elementCheckResult = swMaxTextSize.TrySetValue(System.Convert.ToInt32(characteristic.Number.Value));
            if (!elementCheckResult)
            {
                var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(characteristic.Name, characteristic.Number.Value.ToString(), applicationDataType, "SwMaxTextSize");
                message.AddChild(elementCheckResult.Message);
                message.Submit();
            }
        }
        else
        {
            var message = VariableDescriptionServicesMessages.WarningNumberNotExistInASCIICharacteristicMessage(characteristic.Name, applicationDataType);
            message.Submit();
        }
    }

    /// <summary>
    /// One dimension fills the single SwValueBlockSize: MatrixDim [4] gives "4". Several dimensions
    /// add one SwValueBlockSizeMults entry each, in order: [2, 3] gives "2" then "3". A null or
    /// empty MatrixDim only submits a warning owned by the current prototype.
    /// </summary>
    private void SetValueBlockSize(ICharacteristic characteristic, IApplicationDataType applicationDataType)
    {
        ISwDataDefPropsConditional swDataDefProps = applicationDataType.CreateOrGetSwDataDefProps();
        if (characteristic.MatrixDim != null && characteristic.MatrixDim.Count != 0)
        {
            if (characteristic.MatrixDim.Count == 1)
            {
                var swValueBlockSizeMult = swDataDefProps.SwValueBlockSize.SetNew(false);
                swValueBlockSizeMult.MixedContent.AddStringContent(characteristic.MatrixDim.ElementAt(0).ToString());
            }
            else
            {
                foreach (var matrixDim in characteristic.MatrixDim)
                {
                    var swValueBlockSizeMult = swDataDefProps.SwValueBlockSizeMults.AddNew(false);
                    swValueBlockSizeMult.MixedContent.AddStringContent(matrixDim.ToString());
                }
            }
        }
        else
        {
            VariableDescriptionServicesMessages.WarningSetMatrixDimMessage(characteristic.Name, constMemory).Submit();
        }
    }

    /// <summary>
    /// The base overload builds the constraint from the lower and upper limits. MaxDiff is then
    /// written into the first rule only: internal constraints for a TEXTTABLE conversion, physical
    /// constraints otherwise. If there is no rule or that part is empty, MaxDiff is not set and no
    /// warning is given.
    /// </summary>
    private IDataConstr CreateDataConstr(ICharacteristic characteristic, ICompuMethod compuMethod)
    {
        var dataConstr = CreateDataConstr(characteristic.Name, characteristic.LowerLimit, characteristic.UpperLimit, compuMethod);
        if (dataConstr != null)
        {
            if (compuMethod != null && compuMethod.Category.Value == "TEXTTABLE")
            {
                IInternalConstrs internalConstrs = dataConstr.DataConstrRules.FirstOrDefault()?.InternalConstrs.Value;
                if (internalConstrs != null)
                {
                    var elementCheckResult = internalConstrs.MaxDiff.TrySet(characteristic.Maxdiff);
                    if (!elementCheckResult)
                    {
                        // The "R" round-trip format keeps the full double value in the warning
                        // text.
                        var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(characteristic.Name, characteristic.Maxdiff.ToString("R"), internalConstrs, internalConstrs.MaxDiff.GetGuiPropertyName);

                        message.AddChild(elementCheckResult.Message);
                        message.Submit();
                    }
                }
            }
            else
            {
                IPhysConstrs physConstrs = dataConstr.DataConstrRules.FirstOrDefault()?.PhysConstrs.Value;
                if (physConstrs != null)
                {
                    var elementCheckResult = physConstrs.MaxDiff.TrySet(characteristic.Maxdiff);
                    if (!elementCheckResult)
                    {
                        var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(characteristic.Name, characteristic.Maxdiff.ToString("R"), physConstrs, physConstrs.MaxDiff.GetGuiPropertyName);

                        message.AddChild(elementCheckResult.Message);
                        message.Submit();
                    }
                }
            }
        }

        return dataConstr;
    }
}
