using System.Linq;
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.BaseTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter;

/// <summary>
/// Class representing the converter for the RecordLayouts
/// </summary>
internal class RecordLayoutConverter : ConverterBase
{
    /// <summary>
    /// "VAL" is the short label of function values groups. "VALUE" is the property of every value
    /// entry.
    /// </summary>
    private const string Val = "VAL";
    private const string Value = "VALUE";

    /// <summary>
    /// These strings are used as group and entry indices. "X Y" indexes the values of a map.
    /// </summary>
    private const string LayoutVIndexX = "X";
    private const string LayoutVIndexY = "Y";
    private const string LayoutVIndexZ = "Z";
    private const string LayoutVIndexZ4 = "Z4";
    private const string LayoutVIndexZ5 = "Z5";
    private const string LayoutVIndexXY = "X Y";

    private const string RowDir = "ROW_DIR";
    private const string ColumnDir = "COLUMN_DIR";

    private const string IndexDecr = "INDEX_DECR";
    private const string IndexIncr = "INDEX_INCR";

    /// <summary>
    /// Custom attribute names for the fixed axis point counts. Axes 4 and 5 use the Z4 and Z5
    /// suffixes.
    /// </summary>
    private const string FixNoAxisPtsX = "FIX_NO_AXIS_PTS_X";
    private const string FixNoAxisPtsY = "FIX_NO_AXIS_PTS_Y";
    private const string FixNoAxisPtsZ = "FIX_NO_AXIS_PTS_Z";
    private const string FixNoAxisPtsZ4 = "FIX_NO_AXIS_PTS_Z4";
    private const string FixNoAxisPtsZ5 = "FIX_NO_AXIS_PTS_Z5";

    private const string Count = "COUNT";

    private const string Offset = "OFFSET";

    private const string Shift = "SHIFT";

    private const string Dist = "DIST";

    private const string Identifier = "IDENTIFIER";

    private const string Reserved = "RESERVED";

    private const string Address = "ADDRESS";

    private const string ResultAdr = "RESULT-ADR";
    private const string SourceAdr = "SOURCE-ADR";
    /// <summary>
    /// Axis numbers: 0 for function values and result address, 1 to 5 for X, Y, Z, 4 and 5.
    /// </summary>
    private readonly uint? functionIndex = 0;
    private readonly uint? indexX = 1;
    private readonly uint? indexY = 2;

    private readonly uint? indexZ = 3;
    private readonly uint? indexZ4 = 4;
    private readonly uint? indexZ5 = 5;
    /// <summary>
    /// The from and to pair written on groups. A decreasing index order writes them swapped.
    /// </summary>
    private readonly int? firstValue = 1;
    private readonly int? lastValue = -1;
    /// <summary>
    /// Holds the layout currently being converted. It is set per iteration in Convert and read by
    /// SetRecordLayoutGroupFunctionValues for its warnings.
    /// </summary>
    private ISwRecordLayout recordLayout;

    /// <summary>
    /// Initializes a new instance of the <see cref="RecordLayoutConverter"/> class.
    /// </summary>
    /// <param name="a2LDocument">The source model as domain specific model</param>
    /// <param name="autosarAccess">The SystemDesk autosar API object on which the target model data will be
    /// created.</param>
    public RecordLayoutConverter(IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(
        a2LDocument, autosarAccess)
    {
    }

    /// <inheritdoc />
    internal override void Convert()
    {
        // Returns without creating anything when the document or its project is null.
        if (A2LDocument?.Project == null)
        {
            return;
        }

        foreach (IModule module in A2LDocument.Project.Modules)
        {
            foreach (IRecordLayout a2LRecordLayout in module.RecordLayouts)
            {
                recordLayout = AutosarAccess.CreateOrGetRecordLayout(a2LRecordLayout.Name);
                if (recordLayout == null)
                {
                    continue;
                }

                // The alias keeps the original A2L name of the layout.
                IAliasNameSet aliasNameSet = AutosarAccess.CreateOrGetAliasNameSet("RecordLayouts");
                CreateAliasName(aliasNameSet, null, recordLayout, a2LRecordLayout.Name);
                // All elements go into this single top-level group. A null group or content skips
                // the elements, but the layout and its alias already exist at that point.
                ISwRecordLayoutGroup firstRecordLayoutGroup = recordLayout.SwRecordLayoutGroup.SetNew();
                if (firstRecordLayoutGroup == null)
                {
                    continue;
                }

                ISwRecordLayoutGroupContent content = firstRecordLayoutGroup.SwRecordLayoutGroupContent.SetNew();
                if (content == null)
                {
                    continue;
                }

                // Fixed axis point counts are stored as attributes, independent of the element
                // list.
                SavingFixNoAxisAsCustomString(a2LRecordLayout, recordLayout);
                // Elements are converted in A2L order, and the created entries and groups follow
                // that order.
                foreach (IRecordLayoutElementBase recordLayoutElementBase in a2LRecordLayout.RecordLayoutElements)
                {
                    // Typed elements are dispatched by type. A typed element of an unlisted type
                    // adds nothing.
                    if (recordLayoutElementBase is IRecordLayoutElementTyped elementTyped)
                    {
                        if (recordLayoutElementBase.Type ==
                            RecordLayoutElementTypeEnum.NoAxisPtsX ||
                            recordLayoutElementBase.Type ==
                            RecordLayoutElementTypeEnum.NoAxisPtsY ||
                            recordLayoutElementBase.Type ==
                            RecordLayoutElementTypeEnum.NoAxisPtsZ ||
                            recordLayoutElementBase.Type ==
                            RecordLayoutElementTypeEnum.NoAxisPts4 ||
                            recordLayoutElementBase.Type ==
                            RecordLayoutElementTypeEnum.NoAxisPts5)
                        {
                            CreateSwRecordLayoutV(content, Count, elementTyped);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.OffsetX ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.OffsetY ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.OffsetZ ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.Offset4 ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.Offset5)
                        {
                            CreateSwRecordLayoutV(content, Offset, elementTyped);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.ShiftOpX ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.ShiftOpY ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.ShiftOpZ ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.ShiftOp4 ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.ShiftOp5)
                        {
                            CreateSwRecordLayoutV(content, Shift, elementTyped);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.DistOpX ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.DistOpY ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.DistOpZ ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.DistOp4 ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.DistOp5)
                        {
                            CreateSwRecordLayoutV(content, Dist, elementTyped);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.AxisPtsX)
                        {
                            CreateSwRecordLayoutGroupForAxis(content, recordLayoutElementBase,
                                elementTyped, LayoutVIndexX, indexX);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.AxisPtsY)
                        {
                            CreateSwRecordLayoutGroupForAxis(content, recordLayoutElementBase,
                                elementTyped, LayoutVIndexY, indexY);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.AxisPtsZ)
                        {
                            CreateSwRecordLayoutGroupForAxis(content, recordLayoutElementBase,
                                elementTyped, LayoutVIndexZ, indexZ);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.AxisPts4)
                        {
                            CreateSwRecordLayoutGroupForAxis(content, recordLayoutElementBase,
                                elementTyped, LayoutVIndexZ4, indexZ4);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.AxisPts5)
                        {
                            CreateSwRecordLayoutGroupForAxis(content, recordLayoutElementBase,
                                elementTyped, LayoutVIndexZ5, indexZ5);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.FncValues)
                        {
                            // The function values shape depends on the characteristic that uses
                            // this layout, not on the layout itself.
                            CreateSwRecordLayoutGroupForFunctionValues(recordLayoutElementBase, module,
                                a2LRecordLayout, content);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.Identification)
                        {
                            CreateSwRecordLayoutV(content, Identifier, elementTyped);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.AddressX ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.AddressY ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.AddressZ ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.Address4 ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.Address5)
                        {
                            CreateSwRecordLayoutV(content, Address, elementTyped);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.ResultAddress)
                        {
                            CreateSwRecordLayoutV(content, ResultAdr, elementTyped);
                        }
                        else if (recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.SourceAddressX ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.SourceAddressY ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.SourceAddressZ ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.SourceAddress4 ||
                                 recordLayoutElementBase.Type ==
                                 RecordLayoutElementTypeEnum.SourceAddress5)
                        {
                            CreateSwRecordLayoutV(content, SourceAdr, elementTyped);
                        }
                    }
                    else
                    {
                        // Untyped elements are converted only when they are reserved elements of
                        // type Reserved.
                        if (recordLayoutElementBase is IRecordLayoutElementReserved elementReserved)
                        {
                            if (recordLayoutElementBase.Type ==
                                RecordLayoutElementTypeEnum.Reserved)
                            {
                                CreateSwRecordLayoutVReserved(content, Reserved, elementReserved);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// add Custom String attribute to savingFixNoAxis with FixNumberAxis as value
    /// </summary>
    /// <param name="a2LRecordLayout">IRecordLayout from which we will take FixNumberAxis</param>
    /// <param name="recordLayout">The record layout to which the swRecordLayoutG corresponds.</param>
    private void SavingFixNoAxisAsCustomString(IRecordLayout a2LRecordLayout,
        ISwRecordLayout recordLayout)
    {
        // Each fixed count is written as decimal text and only when present.
        if (a2LRecordLayout.FixNumberOfAxisPointsX.HasValue)
        {
            recordLayout.AddCustomStringAttribute(FixNoAxisPtsX,
                $"{a2LRecordLayout.FixNumberOfAxisPointsX}");
        }
        if (a2LRecordLayout.FixNumberOfAxisPointsY.HasValue)
        {
            recordLayout.AddCustomStringAttribute(FixNoAxisPtsY,
                $"{a2LRecordLayout.FixNumberOfAxisPointsY}");
        }
        if (a2LRecordLayout.FixNumberOfAxisPointsZ.HasValue)
        {
            recordLayout.AddCustomStringAttribute(FixNoAxisPtsZ,
                $"{a2LRecordLayout.FixNumberOfAxisPointsZ}");
        }
        if (a2LRecordLayout.FixNumberOfAxisPoints4.HasValue)
        {
            recordLayout.AddCustomStringAttribute(FixNoAxisPtsZ4,
                $"{a2LRecordLayout.FixNumberOfAxisPoints4}");
        }
        if (a2LRecordLayout.FixNumberOfAxisPoints5.HasValue)
        {
            recordLayout.AddCustomStringAttribute(FixNoAxisPtsZ5,
                $"{a2LRecordLayout.FixNumberOfAxisPoints5}");
        }
    }

    /// <summary>
    /// This method create a swRecordLayoutGroup for
    /// function values in the given content element of the swRecordLayoutGroup
    /// </summary>
    /// <param name="recordLayoutElementBase">The recordlayout element base which should be
    /// converted.</param>
    /// <param name="module">Model A2LParser, module from which we will take a Characteristic.</param>
    /// <param name="content">The content element of parent swRecordLayout element in which the new
    /// swRecordLayout element should be added.</param>
    /// <param name="a2LRecordLayout">IRecordLayout needed for the deposit attribute of the
    /// Characteristic.</param>
    private void CreateSwRecordLayoutGroupForFunctionValues(IRecordLayoutElementBase
            recordLayoutElementBase,
        IModule module, IRecordLayout a2LRecordLayout, ISwRecordLayoutGroupContent content)
    {
        IRecordLayoutElementFunctionValues recordLayoutElementFunctionValues =
            (IRecordLayoutElementFunctionValues)recordLayoutElementBase;
        if (recordLayoutElementFunctionValues != null)
        {
            // The first characteristic of this module whose deposit is this layout decides the
            // shape. Other characteristics sharing the layout have no effect.
            ICharacteristic moduleCharacteristic =
                module.Characteristics.FirstOrDefault(x =>
                    x.Deposit.Equals(a2LRecordLayout.Name));
            // No characteristic, zero axes or one axis give a curve. The exception is zero axes
            // with more than one matrix dimension, which gives a value block. Two axes give a map.
            // Three or more axes add nothing.
            if (moduleCharacteristic == null || moduleCharacteristic.AxisDescr.Count == 0 ||
                moduleCharacteristic.AxisDescr.Count == 1)
            {
                if (moduleCharacteristic != null && moduleCharacteristic.AxisDescr.Count == 0 &&
                    moduleCharacteristic.MatrixDim.Count > 1)
                {
                    CreateSwRecordLayoutGroupForFunctionValuesOfValBlk(moduleCharacteristic,
                        recordLayoutElementFunctionValues, content);
                }
                else
                {
                    CreateSwRecordLayoutGroupForFunctionValuesOfCurve(
                        recordLayoutElementFunctionValues, content);
                }
            }
            else if (moduleCharacteristic.AxisDescr.Count == 2)
            {
                CreateSwRecordLayoutGroupForFunctionValuesOfMap(
                    recordLayoutElementFunctionValues, content);
            }
        }
    }

    /// <summary>
    /// This method create function values data of ValBlk
    /// and add to given content.
    /// </summary>
    /// <param name="moduleCharacteristic">The characteristic element
    /// which provide matrix info</param>
    /// <param name="recordLayoutElementFunctionValues">The ValBlk element
    /// which should be converted.</param>
    /// <param name="content">the given content swRecordLayoutGroup</param>
    private void CreateSwRecordLayoutGroupForFunctionValuesOfValBlk(ICharacteristic
            moduleCharacteristic,
        IRecordLayoutElementFunctionValues recordLayoutElementFunctionValues,
        ISwRecordLayoutGroupContent content)
    {
        ISwRecordLayoutGroup functionValuesFirstLayoutGroup =
            content?.SwRecordLayoutGroup.AddNew();
        if (functionValuesFirstLayoutGroup != null)
        {
            SetRecordLayoutGroupFunctionValues(recordLayoutElementFunctionValues,
                functionValuesFirstLayoutGroup);
            // Nesting starts at level 2 because the outer group already carries axis 1. With three
            // matrix dimensions, the groups get axes 1, 2 and 3, and the innermost one holds the
            // VALUE entry.
            CreateSwRecordLayoutGroupForFunctionValuesOfValBlkRecursive(moduleCharacteristic,
                functionValuesFirstLayoutGroup, 2, recordLayoutElementFunctionValues);
        }
    }

    /// <summary>
    /// This method is more recursive because we need write all internals swRecordLayoutGroup
    /// </summary>
    private void CreateSwRecordLayoutGroupForFunctionValuesOfValBlkRecursive(ICharacteristic
            moduleCharacteristic,
        ISwRecordLayoutGroup functionValuesFirstLayoutGroup, uint matrixDimLevel,
        IRecordLayoutElementFunctionValues recordLayoutElementFunctionValues)
    {
        ISwRecordLayoutGroupContent content =
            functionValuesFirstLayoutGroup.SwRecordLayoutGroupContent.SetNew();
        if (content != null)
        {
            ISwRecordLayoutGroup functionValuesLayoutGroup = content.SwRecordLayoutGroup.AddNew();

            if (functionValuesLayoutGroup != null)
            {
                SetRecordLayoutGroupFunctionValuesShortLabelAndIndex(functionValuesLayoutGroup,
                    (matrixDimLevel), "", "");
                SetSwRecordLayoutGroupFromAndTo(functionValuesLayoutGroup, firstValue, lastValue);
                if (moduleCharacteristic.MatrixDim.Count > matrixDimLevel)
                {
                    CreateSwRecordLayoutGroupForFunctionValuesOfValBlkRecursive(
                        moduleCharacteristic, functionValuesLayoutGroup, (matrixDimLevel + 1),
                        recordLayoutElementFunctionValues);
                }
                else
                {
                    ISwRecordLayoutGroupContent groupContent =
                        functionValuesLayoutGroup.SwRecordLayoutGroupContent.SetNew();
                    if (groupContent != null)
                    {
                        CreateSwRecordLayoutV(groupContent, Value,
                            recordLayoutElementFunctionValues);
                    }
                }
            }
        }
    }

    /// <summary>
    /// This method write data of AxisPts in the given content element of the swRecordLayoutG.
    /// </summary>
    /// <param name="content">The content element of parent swRecordLayout element in which the new
    /// swRecordLayout element should be added.</param>
    /// <param name="recordLayoutElementBase">The recordlayout element base which should be
    /// converted.</param>
    /// <param name="elementTyped">The recordlayout element typed which should be converted.</param>
    /// <param name="shortLabel">The shortLabel which we should count for the attribute
    /// shortLabel in swRecordLayoutGroup.</param>
    /// <param name="index">Index which we add as number in attribute swRecordLayoutVIndex in
    /// swRecordLayoutGroup, and the same name for SwRecordLayoutVAxis in swRecordLayoutV.</param>
    private void CreateSwRecordLayoutGroupForAxis(ISwRecordLayoutGroupContent content,
        IRecordLayoutElementBase recordLayoutElementBase, IRecordLayoutElementTyped elementTyped,
        string shortLabel,
        uint? index)
    {
        // Each axis gets its own group holding one VALUE entry.
        ISwRecordLayoutGroup swRecordLayoutGroupAxis = content.SwRecordLayoutGroup.AddNew();
        ISwRecordLayoutGroupContent groupContent =
            swRecordLayoutGroupAxis?.SwRecordLayoutGroupContent.SetNew();
        if (groupContent != null)
        {
            ISwRecordLayoutV swRecordLayoutV = groupContent.SwRecordLayoutV.AddNew();
            swRecordLayoutV.SwRecordLayoutVProp.Set(Value);
            IRecordLayoutElementAxis a2LRecordLayoutElementAxis =
                (IRecordLayoutElementAxis)recordLayoutElementBase;
            if (a2LRecordLayoutElementAxis != null)
            {
                this.SetSwRecordLayoutGroupProperties(a2LRecordLayoutElementAxis,
                    swRecordLayoutGroupAxis,
                    swRecordLayoutV, shortLabel, index);
            }

            elementTyped = (IRecordLayoutElementTyped)recordLayoutElementBase;
            if (elementTyped != null)
            {
                BaseTypeConverter baseTypeConverter = new BaseTypeConverter();
                IImplementationDataType implementationDataType =
                    baseTypeConverter.GetImplementationDataType(elementTyped.DataType);
                // The entry's base type comes from the axis element's data type.
                ISwBaseType swBaseType = implementationDataType.GetBaseType();
                swRecordLayoutV.BaseTypeRef.Set(swBaseType);
            }
        }
    }

    /// <summary>
    /// This method write swRecordLayoutGroupAxis properties: category, from, to, shortLabel, index
    /// </summary>
    /// <param name="a2LRecordLayoutElementAxis">The recordlayout element axis which should be
    /// converted.</param>
    /// <param name="swRecordLayoutGroupAxis">The axis swRecordLayoutGroup element in which
    /// properties should be created.</param>
    /// <param name="layoutV">The swRecordLayoutV, soon to be created, index should be set in
    /// this.</param>
    /// <param name="shortLabel">The shortLabel which is used for naming the swRecordLayoutG.</param>
    /// <param name="index">Index which is seted as swRecordLayoutGroupIndex and for
    /// SwRecordLayoutVAxis in swRecordLayoutV.</param>
    private void SetSwRecordLayoutGroupProperties(IRecordLayoutElementAxis a2LRecordLayoutElementAxis,
        ISwRecordLayoutGroup swRecordLayoutGroupAxis, ISwRecordLayoutV layoutV,
        string shortLabel, uint? index)
    {
        // The category also sets from and to, following the index order. The label and index are
        // set afterwards.
        SetSwRecordLayoutGroupCategory(a2LRecordLayoutElementAxis, swRecordLayoutGroupAxis);
        SetRecordLayoutGroupShortLabelAndIndex(swRecordLayoutGroupAxis, index,
            shortLabel);
        // The entry uses the same axis number as its group.
        layoutV.SwRecordLayoutVAxis.Set(index);
    }


    /// <summary>
    /// This method write recordLayoutElementFunctionValues data of curve
    /// and add to given content.
    /// </summary>
    /// <param name="recordLayoutElementFunctionValues">The FncValues element from the curve
    /// swRecordLayoutGroup.</param>
    /// <param name="content">The content element, which provide the curve swRecordLayoutGroup.</param>
    private void CreateSwRecordLayoutGroupForFunctionValuesOfCurve(IRecordLayoutElementFunctionValues
            recordLayoutElementFunctionValues,
        ISwRecordLayoutGroupContent content)
    {
        // A curve gives one group labelled VAL with axis 1 and index X, holding a VALUE entry
        // indexed X.
        ISwRecordLayoutGroup functionValuesLayoutGroup = content?.SwRecordLayoutGroup.AddNew();
        if (functionValuesLayoutGroup != null)
        {
            SetRecordLayoutGroupFunctionValues(recordLayoutElementFunctionValues,
                functionValuesLayoutGroup);

            ISwRecordLayoutGroupContent groupContent =
                functionValuesLayoutGroup.SwRecordLayoutGroupContent.SetNew();
            if (groupContent != null)
            {
                ISwRecordLayoutV layoutV = CreateSwRecordLayoutV(groupContent, Value,
                    recordLayoutElementFunctionValues);
                if (layoutV != null)
                {
                    layoutV.SwRecordLayoutVIndex.Set(LayoutVIndexX);
                }
            }
        }
    }


    /// <summary>
    /// This method write recordLayoutElementFunctionValues data of map
    /// and add to given content.
    /// </summary>
    /// <param name="recordLayoutElementFunctionValues">The FncValues element from the map
    /// swRecordLayoutGroup.</param>
    /// <param name="content">The content element, which provide the map swRecordLayoutGroup.</param>
    private void CreateSwRecordLayoutGroupForFunctionValuesOfMap(IRecordLayoutElementFunctionValues
            recordLayoutElementFunctionValues,
        ISwRecordLayoutGroupContent content)
    {
        // A map nests a group with axis 2, empty label and index Y inside the VAL group. The
        // innermost VALUE entry is indexed "X Y".
        ISwRecordLayoutGroup functionValuesLayoutGroup = content?.SwRecordLayoutGroup.AddNew();
        if (functionValuesLayoutGroup != null)
        {
            SetRecordLayoutGroupFunctionValues(recordLayoutElementFunctionValues,
                functionValuesLayoutGroup);
            ISwRecordLayoutGroupContent groupContent =
                functionValuesLayoutGroup.SwRecordLayoutGroupContent.SetNew();
            if (groupContent != null)
            {
                ISwRecordLayoutGroup swRecordLayoutGroup =
                    groupContent.SwRecordLayoutGroup.AddNew();
                if (swRecordLayoutGroup != null)
                {
                    SetRecordLayoutGroupFunctionValuesShortLabelAndIndex(swRecordLayoutGroup,
                        (indexY), "", "Y");
                    SetSwRecordLayoutGroupFromAndTo(swRecordLayoutGroup, firstValue, lastValue);
                    ISwRecordLayoutGroupContent swRecordLayoutGroupContent =
                        swRecordLayoutGroup.SwRecordLayoutGroupContent.SetNew();
                    if (swRecordLayoutGroupContent != null)
                    {
                        ISwRecordLayoutV layoutV = CreateSwRecordLayoutV(swRecordLayoutGroupContent, Value,
                            recordLayoutElementFunctionValues);
                        if (layoutV != null)
                        {
                            layoutV.SwRecordLayoutVIndex.Set(LayoutVIndexXY);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// This method set shortLabel, axisIndex, IndexMode, From and To for FunctionValues
    /// Layout Group element.
    /// </summary>
    /// <param name="recordLayoutElementFunctionValues">The FncValues element from the characteristic
    /// module swRecordLayoutGroup.</param>
    /// <param name="functionValuesLayoutGroup">The FncValues swRecordLayoutGroup provides
    /// shortLabel, axisIndex, IndexMode</param>
    private void SetRecordLayoutGroupFunctionValues(IRecordLayoutElementFunctionValues
            recordLayoutElementFunctionValues,
        ISwRecordLayoutGroup functionValuesLayoutGroup)
    {
        // The alternate-with modes only warn and leave the category unset; the group is still
        // completed below. AlternateColumnsRows gives ROW_DIR and AlternateRowsColumns gives
        // COLUMN_DIR. Other modes set no category.
        IndexModeEnum indexModeEnum = recordLayoutElementFunctionValues.IndexMode;
        switch (indexModeEnum)
        {
            case IndexModeEnum.AlternateWithX:
                RawMessage alternateWithXMessage = VariableDescriptionServicesMessages
                    .WarningUnsupportedRecordLayoutIndexModeMessage(
                        recordLayoutElementFunctionValues.Name,
                        IndexModeEnum.AlternateWithX.ToString(), recordLayout);
                alternateWithXMessage.Submit();
                break;
            case IndexModeEnum.AlternateWithY:
                RawMessage alternateWithYMessage = VariableDescriptionServicesMessages
                    .WarningUnsupportedRecordLayoutIndexModeMessage(
                        recordLayoutElementFunctionValues.Name,
                        IndexModeEnum.AlternateWithY.ToString(), recordLayout);
                alternateWithYMessage.Submit();
                break;
            case IndexModeEnum.AlternateWithZ:
                RawMessage alternateWithZMessage = VariableDescriptionServicesMessages
                    .WarningUnsupportedRecordLayoutIndexModeMessage(
                        recordLayoutElementFunctionValues.Name,
                        IndexModeEnum.AlternateWithZ.ToString(), recordLayout);
                alternateWithZMessage.Submit();
                break;
            case IndexModeEnum.AlternateColumnsRows:
                SetSwRecordLayoutGroupCategory(functionValuesLayoutGroup, RowDir);
                break;
            case IndexModeEnum.AlternateRowsColumns:
                SetSwRecordLayoutGroupCategory(functionValuesLayoutGroup, ColumnDir);
                break;
        }

        // Every function values group gets label VAL, axis 1, index X and the from/to pair,
        // whatever the index mode.
        SetRecordLayoutGroupFunctionValuesShortLabelAndIndex(functionValuesLayoutGroup,
            (indexX), Val, $"{LayoutVIndexX}");
        SetSwRecordLayoutGroupFromAndTo(functionValuesLayoutGroup, firstValue,
            lastValue);
    }

    /// <summary>
    /// This method set shortLabel, axisIndex and index in swRecordLayoutGroup.
    /// </summary>
    /// <param name="functionValuesLayoutGroup">The swRecordLayoutGroup in which we set
    /// axisIndex and shortLabel</param>
    /// <param name="groupAxisIndex">The index which is count from a2L element, this value is
    /// set as swRecordLayoutGroupAxis.</param>
    /// <param name="shortLabel">The shortLabel which is seted in attribute shortLabel in
    /// swRecordLayoutGroup.</param>
    /// <param name="groupIndex">The value which is set as swRecordLayoutGroupIndex.</param>
    private void SetRecordLayoutGroupFunctionValuesShortLabelAndIndex(
        ISwRecordLayoutGroup functionValuesLayoutGroup, uint? groupAxisIndex, string shortLabel,
        string groupIndex)
    {
        // Unlike SetRecordLayoutGroupShortLabelAndIndex, the group index here is given separately
        // from the label.
        SetRecordLayoutGroupShortLabelAndAxisIndex(functionValuesLayoutGroup, groupAxisIndex,
            shortLabel);
        functionValuesLayoutGroup.SwRecordLayoutGroupIndex.Set(groupIndex);
    }

    /// <summary>
    /// This method write data of "ValueBlock" in the given content element of the swRecordLayout.
    /// </summary>
    /// <param name="content">The content element of parent swRecordLayout element in which the new
    /// swRecordLayout element should be added.</param>
    /// <param name="elementTyped">The recordlayout element typed which should be
    /// converted.</param>
    /// <param name="layoutVProp">The property element which should be created.</param>
    /// <returns>The created swRecordLayout V element</returns>
    private ISwRecordLayoutV CreateSwRecordLayoutV(ISwRecordLayoutGroupContent content,
        string layoutVProp, IRecordLayoutElementTyped elementTyped)
    {
        // The base type is resolved before the content is checked. A null content returns null.
        BaseTypeConverter baseTypeConverter = new BaseTypeConverter();
        IImplementationDataType implementationDataType =
            baseTypeConverter.GetImplementationDataType(elementTyped.DataType);
        ISwRecordLayoutV swRecordLayoutV = content?.SwRecordLayoutV.AddNew();
        if (swRecordLayoutV != null)
        {
            swRecordLayoutV.SwRecordLayoutVProp.Set(layoutVProp);
            SetBaseTypeAndIndex(swRecordLayoutV, implementationDataType, elementTyped);
        }

        return swRecordLayoutV;
    }


    /// <summary>
    /// This method creates a swRecordLayoutV for the value RESERVED
    /// and adds it to the given content.
    /// </summary>
    /// <param name="content">The content element of the parent swRecordLayout element in which
    /// the new swRecordLayout element should be added.</param>
    /// <param name="elementReserved">The recordlayout element which should be converted.</param>
    /// <param name="layoutVProp">The property element which should be created.</param>
    /// <returns>The created swRecordLayout V element</returns>
    private ISwRecordLayoutV CreateSwRecordLayoutVReserved(ISwRecordLayoutGroupContent content,
        string layoutVProp, IRecordLayoutElementReserved elementReserved)
    {
        // Reserved entries take their base type from DataSize and never get an axis number.
        BaseTypeConverter baseTypeConverter = new BaseTypeConverter();
        IImplementationDataType implementationDataType =
            baseTypeConverter.GetImplementationDataType(elementReserved.DataSize);
        ISwRecordLayoutV swRecordLayoutV = content?.SwRecordLayoutV.AddNew();
        if (swRecordLayoutV != null)
        {
            swRecordLayoutV.SwRecordLayoutVProp.Set(layoutVProp);
            ISwBaseType swBaseType = implementationDataType.GetBaseType();
            swRecordLayoutV.BaseTypeRef.Set(swBaseType);
        }

        return swRecordLayoutV;
    }

    /// <summary>
    /// This method set baseType and axis index in swRecordLayoutV, the axis index depends on
    /// the kind of the record layout element.
    /// </summary>
    /// <param name="swRecordLayoutV">The swRecordLayoutV in which we set baseType and axisIndex</param>
    /// <param name="implementationDataType">The implementation data type which provide the
    /// baseType past in swRecordLayoutV</param>
    /// <param name="recordLayoutElementBase">The recordlayout element whose type decides the
    /// axis index.</param>
    private void SetBaseTypeAndIndex(ISwRecordLayoutV swRecordLayoutV,
        IImplementationDataType implementationDataType, IRecordLayoutElementBase recordLayoutElementBase)
    {
        // The axis number follows the element type's suffix. Identification gets no axis number.
        ISwBaseType swBaseType = implementationDataType.GetBaseType();
        swRecordLayoutV.BaseTypeRef.Set(swBaseType);
        if (recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.NoAxisPtsX
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.OffsetX
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.ShiftOpX
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.DistOpX
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.AddressX
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.SourceAddressX)
        {
            swRecordLayoutV.SwRecordLayoutVAxis.Set(indexX);
        }

        if (recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.NoAxisPtsY
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.OffsetY
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.ShiftOpY
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.DistOpY
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.AddressY
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.SourceAddressY)
        {
            swRecordLayoutV.SwRecordLayoutVAxis.Set(indexY);
        }

        if (recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.NoAxisPtsZ
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.OffsetZ
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.ShiftOpZ
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.DistOpZ
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.AddressZ
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.SourceAddressZ)
        {
            swRecordLayoutV.SwRecordLayoutVAxis.Set(indexZ);
        }

        if (recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.NoAxisPts4
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.Offset4
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.ShiftOp4
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.DistOp4
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.Address4
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.SourceAddress4)
        {
            swRecordLayoutV.SwRecordLayoutVAxis.Set(indexZ4);
        }

        if (recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.NoAxisPts5
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.Offset5
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.ShiftOp5
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.DistOp5
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.Address5
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.SourceAddress5)
        {
            swRecordLayoutV.SwRecordLayoutVAxis.Set(indexZ5);
        }

        // Function values and result address share axis 0.
        if (recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.FncValues
            || recordLayoutElementBase.Type == RecordLayoutElementTypeEnum.ResultAddress)
        {
            swRecordLayoutV.SwRecordLayoutVAxis.Set(functionIndex);
        }
    }

    /// <summary>
    /// This method write swRecordLayoutGroupAxis category.
    /// </summary>
    /// <param name="a2LRecordLayoutElementAxis">The axis recordlayout element which provide the
    /// value for swRecordLayoutGroupAxis attributes</param>
    /// <param name="swRecordLayoutGroupAxis">The axis swRecordLayout element, in which the
    /// category should be created.</param>
    private void SetSwRecordLayoutGroupCategory(
        IRecordLayoutElementAxis a2LRecordLayoutElementAxis,
        ISwRecordLayoutGroup swRecordLayoutGroupAxis)
    {
        // Index orders other than these two leave the category, from and to unset.
        IndexOrderEnum indexOrderEnum = a2LRecordLayoutElementAxis.IndexOrder;
        switch (indexOrderEnum)
        {
            case IndexOrderEnum.NormalIndexOrder:
                SetSwRecordLayoutGroupCategory(swRecordLayoutGroupAxis, IndexIncr);
                SetSwRecordLayoutGroupFromAndTo(swRecordLayoutGroupAxis, firstValue,
                    lastValue);
                break;
            case IndexOrderEnum.IndividualIndexOrder:
                SetSwRecordLayoutGroupCategory(swRecordLayoutGroupAxis, IndexDecr);
                // A decreasing order writes the from/to pair swapped.
                SetSwRecordLayoutGroupFromAndTo(swRecordLayoutGroupAxis, lastValue,
                    firstValue);
                break;
        }
    }

    /// <summary>
    /// This method write swRecordLayouts Axis category.
    /// </summary>
    /// <param name="swRecordLayoutGroupAxis">The swRecordLayoutGroup element in which the
    /// category is created.</param>
    /// <param name="category">The category, e.g. INDEX_INCR or INDEX_DECR.</param>
    private void SetSwRecordLayoutGroupCategory(ISwRecordLayoutGroup swRecordLayoutGroupAxis,
        string category)
    {
        swRecordLayoutGroupAxis.Category.Set(category);
    }

    /// <summary>
    /// This method write swRecordLayoutGroup From and To.
    /// </summary>
    /// <param name="swRecordLayoutGroupAxis">The swRecordLayoutGroup element in which
    /// From and To are set.</param>
    /// <param name="from">The value set as swRecordLayoutGroupFrom.</param>
    /// <param name="to">The value set as swRecordLayoutGroupTo.</param>
    private void SetSwRecordLayoutGroupFromAndTo(ISwRecordLayoutGroup swRecordLayoutGroupAxis,
        int? from, int? to)
    {
        swRecordLayoutGroupAxis.SwRecordLayoutGroupFrom.Set(from);
        swRecordLayoutGroupAxis.SwRecordLayoutGroupTo.Set(to);
    }

    /// <summary>
    /// This method write swRecordLayouts Index.
    /// </summary>
    /// <param name="swRecordLayoutGroupAxis">The swRecordLayoutGroup element in which
    ///parameter is created.</param>
    /// <param name="groupAxisIndex">This index is count from a2L element and is used for axis
    /// in swRecordLayoutGroup.</param>
    /// <param name="shortLabel">The shortLabel which is used for naming the swRecordLayoutGroup.</param>
    private void SetRecordLayoutGroupShortLabelAndIndex(ISwRecordLayoutGroup swRecordLayoutGroupAxis,
        uint? groupAxisIndex, string shortLabel)
    {
        SetRecordLayoutGroupShortLabelAndAxisIndex(swRecordLayoutGroupAxis,
            groupAxisIndex, shortLabel);
        // The group index repeats the short label, so AXIS_PTS_X gets label and index "X".
        swRecordLayoutGroupAxis.SwRecordLayoutGroupIndex.Set(shortLabel);
    }

    /// <summary>
    /// This method sets the shortlabel and axis index.
    /// </summary>
    /// <param name="functionValuesLayoutGroup">The swRecordLayoutGroup element in which
    /// axisIndex and shortLabel parameters are sets.</param>
    /// <param name="groupAxisIndex">This index is count from a2L element and is used for axis
    /// in variable functionValuesLayoutGroup.</param>
    /// <param name="shortLabel">The shortLabel which is used for naming the swRecordLayoutGroup.</param>
    private void SetRecordLayoutGroupShortLabelAndAxisIndex(
        ISwRecordLayoutGroup functionValuesLayoutGroup, uint? groupAxisIndex, string shortLabel)
    {
        functionValuesLayoutGroup.ShortLabel.Set(shortLabel);
        functionValuesLayoutGroup.SwRecordLayoutGroupAxis.Set(groupAxisIndex);
    }
}
