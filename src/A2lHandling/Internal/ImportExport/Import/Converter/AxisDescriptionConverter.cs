/*
 * Converts the AXIS_DESCR entries of one A2L characteristic into AUTOSAR calibration axis elements
 * on the application data type behind the characteristic's const memory. Convert walks the entries
 * in order, numbering them from 1. It dispatches on the attribute: standard and fixed axes get an
 * individual axis through ConvertAxis, and common axes get a grouped axis that points at the axis
 * points' data type plus an instance-level axis in the internal behavior. Curve and rescale axes
 * only produce an unsupported-keyword warning. Fixed axes also get a generic axis whose parameter
 * values are typed by a shared SwAxisType, built on first use for the FIX_AXIS_PAR, _DIST or _LIST
 * variant. A failed TrySet is reported as a warning and conversion continues.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.EntityFoundation.EntityDescriptors;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using A2LModel = torneTec.Common.VariableFramework.A2LParser.Model;
using CommonAsamHdo = torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo;
using CommonInternalBehavior = torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using DataDictionary = torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using GenericStructureVariantHandling = torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.VariantHandling;
using SwcInternalBehavior = torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using SWComponentTemplateDatatype = torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
#nullable enable
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
  internal class AxisDescriptionConverter : ConverterBase
  {
    /// <summary>
    /// Short names of generic axis parameter types. CreateSwGenericAxisParam and
    /// ConvertFixAxisParList look types up by these exact strings, so they must match what the
    /// Configure methods pass to CreateSwGenericAxisParamType.
    /// </summary>
    private const string Offset = "Offset";
    private const string Shift = "Shift";
    private const string Distance = "Distance";
    private const string List = "List";
    /// <summary>
    /// Category values written onto a newly created SwAxisType, one per fixed-axis variant.
    /// </summary>
    private const string FixAxisPar = "FIX_AXIS_PAR";
    private const string FixAxisParList = "FIX_AXIS_PAR_LIST";
    private const string FixAxisParDist = "FIX_AXIS_PAR_DIST";
    /// <summary>
    /// Its Name keys the const memory and internal behavior lookups, the data constraint names and
    /// every warning text.
    /// </summary>
    private A2LModel.ICharacteristic Characteristic { get ; }
    public AxisDescriptionConverter(A2LModel.ICharacteristic characteristic, A2LModel.IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(a2LDocument, autosarAccess)
    {
      this.Characteristic = characteristic;
    }

    internal override void Convert()
    {
      // The const memory is looked up or created by the characteristic name, and its type
      // reference supplies the application data type that receives the axes. The direct cast
      // throws on a non-application type. Only a null value skips conversion.
      SWComponentTemplateDatatype.IParameterDataPrototype constMemory = this.AutosarAccess.CreateOrGetConstMemory(this.Characteristic.Name);
      SWComponentTemplateDatatype.IApplicationDataType applicationDataType = (SWComponentTemplateDatatype.IApplicationDataType) constMemory.TypeTref.Value;
      if (applicationDataType == null)
        return;
      // Counts every entry, including unsupported ones. A CURVE_AXIS in first place still makes
      // the next entry axis 2.
      uint axisNumber = 1;
      // -1 means no instantiation props entry has been created yet for this characteristic. The
      // first COM_AXIS adds one and stores its index, so later COM_AXIS entries reuse that same
      // entry instead of adding more.
      int instantiationDataDefPropsIndex = -1;
      foreach (A2LModel.IAxisDescr axisDescr in this.Characteristic.AxisDescr)
      {
        switch (axisDescr.Attribute)
        {
          case A2LModel.AxisDescrEnum.CurveAxis:
            VariableDescriptionServicesMessages.WarningA2LKeywordIsNotSupportedMessage("CURVE_AXIS", "AXIS_DESCR of " + this.Characteristic.Name).Submit();
            break;
          case A2LModel.AxisDescrEnum.ComAxis:
            CommonInternalBehavior.IInternalBehavior internalBehavior = this.AutosarAccess.GetInternalBehavior(this.Characteristic.Name);
            SwcInternalBehavior.IInstantiationDataDefProps instantiationDataDefProps = null;
            // If the internal behavior is not an SwcInternalBehavior, instantiationDataDefProps
            // stays null. No parameter instance is written, and ConvertComAxis stops after the
            // type-level axis.
            if (internalBehavior is SwcInternalBehavior.ISwcInternalBehavior swcInternalBehavior)
            {
              if (instantiationDataDefPropsIndex == -1)
              {
                instantiationDataDefProps = swcInternalBehavior.InstantiationDataDefPropss.AddNew();
                instantiationDataDefPropsIndex = swcInternalBehavior.InstantiationDataDefPropss.IndexOf(instantiationDataDefProps);
              }
              else
                instantiationDataDefProps = swcInternalBehavior.InstantiationDataDefPropss.ElementAt(instantiationDataDefPropsIndex);
            }
            // Each COM_AXIS sets ParameterInstance on the shared props entry to a new reference to
            // the characteristic's const memory.
            SwcInternalBehavior.IAutosarParameterRef arParameter = instantiationDataDefProps?.ParameterInstance.SetNew();
            if (arParameter != null)
              arParameter.LocalParameterRef.Set(constMemory);
            this.ConvertComAxis(applicationDataType, axisNumber, axisDescr, instantiationDataDefProps, internalBehavior);
            break;
          case A2LModel.AxisDescrEnum.FixAxis:
            this.ConvertFixAxis(applicationDataType, axisNumber, axisDescr);
            break;
          case A2LModel.AxisDescrEnum.ResAxis:
            VariableDescriptionServicesMessages.WarningA2LKeywordIsNotSupportedMessage("RES_AXIS", "AXIS_DESCR of " + this.Characteristic.Name).Submit();
            break;
          case A2LModel.AxisDescrEnum.StdAxis:
            this.ConvertStdAxis(applicationDataType, axisNumber, axisDescr);
            break;
          default:
            // An unknown attribute throws and ends conversion of the remaining axes.
            throw new ArgumentOutOfRangeException();
        }
        ++axisNumber;
      }
    }

    /// <summary>
    /// Standard axes need nothing beyond the common individual-axis setup, so the returned axis is
    /// discarded.
    /// </summary>
    private void ConvertStdAxis(SWComponentTemplateDatatype.IApplicationDataType adt, uint axisNumber, A2LModel.IAxisDescr axisDescr)
    {
      this.ConvertAxis(adt, axisNumber, axisDescr);
    }

    /// <summary>
    /// Writes the common axis at two levels. On the data type it writes a grouped axis that shares
    /// the type of the AXIS_PTS object. On the instantiation props, when present, it writes an axis
    /// of the same index that references the axis points' const memory.
    /// </summary>
    private void ConvertComAxis(
      SWComponentTemplateDatatype.IApplicationDataType adt,
      uint axisNumber,
      A2LModel.IAxisDescr axisDescr,
      SwcInternalBehavior.IInstantiationDataDefProps instantiationDataDefProps,
      CommonInternalBehavior.IInternalBehavior internalBehavior)
    {
      DataDictionary.ISwCalprmAxis swCalprmAxis = this.CreateAxis(adt, axisNumber, axisDescr);
      // The axis points object is identified by AxisPtsRef. Its const memory is created here even
      // when swCalprmAxis is null, because the instance-level reference below still needs it.
      SWComponentTemplateDatatype.IParameterDataPrototype constMemory = this.AutosarAccess.CreateOrGetConstMemory(axisDescr.AxisPtsRef);
      if (swCalprmAxis != null)
      {
        // Unlike ConvertAxis, no compu method, limits or point counts are set here. The grouped
        // axis only names the shared axis type.
        DataDictionary.ISwAxisGrouped swAxisGrouped = swCalprmAxis.SwAxisGrouped.SetNewSwAxisGrouped();
        SWComponentTemplateDatatype.IApplicationPrimitiveDataType dataType = this.AutosarAccess.CreateOrGetApplicationDataType(axisDescr.AxisPtsRef);
        swAxisGrouped.SharedAxisTypeRef.Set(dataType);
        if (axisDescr.Format != null)
          this.SetDisplayFormat(swCalprmAxis, swCalprmAxis.DisplayFormat, axisDescr.Format, this.Characteristic.Name);
      }
      if (instantiationDataDefProps == null)
        return;
      DataDictionary.ISwDataDefPropsConditional dataDefPropsConditional = instantiationDataDefProps.CreateOrGetSwDataDefProps();
      // An existing axis set is reused, so several COM_AXIS entries of one characteristic collect
      // in one set on the shared props entry.
      DataDictionary.ISwCalprmAxisSet swCalprmAxisSet = dataDefPropsConditional.SwCalprmAxisSet.Value != null ? dataDefPropsConditional.SwCalprmAxisSet.Value : dataDefPropsConditional.SwCalprmAxisSet.SetNew();
      DataDictionary.ISwCalprmAxis axis = swCalprmAxisSet.SwCalprmAxis.AddNew();
      // Uses the same index as the type-level axis, so both levels describe the same dimension.
      // For example, axis 2 is index 2 in both places.
      ElementCheckResult elementCheckResult = axis.SwAxisIndex.TrySet(axisNumber);
      if (!elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, axisNumber.ToString(), axis, axis.SwAxisIndex.GetGuiPropertyName);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
      DataDictionary.ISwAxisGrouped instanceSwAxisGrouped = axis.SwAxisGrouped.SetNewSwAxisGrouped();
      SwcInternalBehavior.IAutosarParameterRef autosarParameterRef = instanceSwAxisGrouped.ArParameter.SetNew();
      autosarParameterRef?.LocalParameterRef.Set(constMemory);
    }

    private void ConvertFixAxis(SWComponentTemplateDatatype.IApplicationDataType adt, uint axisNumber, A2LModel.IAxisDescr axisDescr)
    {
      // Builds the individual axis first. The cast below relies on ConvertAxis having put an
      // SwAxisIndividual into SwAxisGrouped.
      DataDictionary.ISwCalprmAxis swCalprmAxis = this.ConvertAxis(adt, axisNumber, axisDescr);
      if (swCalprmAxis == null)
        return;
      DataDictionary.ISwAxisGeneric swAxisGeneric = ((DataDictionary.ISwAxisIndividual) swCalprmAxis.SwAxisGrouped.Value).SwAxisGeneric.SetNew();
      DataDictionary.ISwAxisType swAxisType = this.CreateOrGetSwAxisType(axisDescr);
      // The precedence FixAxisPar, then Dist, then List matches CreateOrGetSwAxisType and
      // GetSwAxisTypeName. The parameters written therefore match the parameter types the axis
      // type was configured with.
      if (axisDescr.FixAxisPar != null)
        this.ConvertFixAxisPar(swAxisGeneric, swAxisType, axisDescr);
      else if (axisDescr.FixAxisParDist != null)
        this.ConvertFixAxisParDist(swAxisGeneric, swAxisType, axisDescr);
      else if (axisDescr.FixAxisParList != null)
        this.ConvertFixAxisParList(swAxisGeneric, swAxisType, axisDescr);
      // The type reference is set even when no variant branch ran and the generic axis has no
      // parameters.
      swAxisGeneric.SwAxisTypeRef.Set(swAxisType);
    }

    /// <summary>
    /// Writes one generic parameter typed as List, holding one numeric value per axis point in A2L
    /// order.
    /// </summary>
    private void ConvertFixAxisParList(
      DataDictionary.ISwAxisGeneric swAxisGeneric,
      DataDictionary.ISwAxisType axisType,
      A2LModel.IAxisDescr axisDescr)
    {
      if (swAxisGeneric == null || axisType == null || axisDescr?.FixAxisParList == null)
        return;
      DataDictionary.ISwGenericAxisParam swGenericAxisParam = swAxisGeneric.SwGenericAxisParams.AddNew();
      if (swGenericAxisParam == null)
        return;
      // If the axis type has no parameter type named List, null is passed to TrySet, and any
      // failure is reported as a warning.
      DataDictionary.ISwGenericAxisParamType swGenericAxisParamType = axisType.SwGenericAxisParamTypes.FirstOrDefault(param => param.ShortName.Value == List);
      ElementCheckResult elementCheckResult = swGenericAxisParam.SwGenericAxisParamTypeRef.TrySet(swGenericAxisParamType);
      if (!elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingSwGenericAxisParameterMessage(swGenericAxisParamType, swGenericAxisParam);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
      // For example, axis points 0, 10, 20 produce three numerical value entries under the single
      // List parameter.
      foreach (double axisPointValue in axisDescr.FixAxisParList.AxisPtsValue)
      {
        GenericStructureVariantHandling.INumericalValueVariationPoint numericalValueVariationPoint = swGenericAxisParam.Vf.AddNew();
        elementCheckResult = numericalValueVariationPoint.TrySetValue(axisPointValue);
        if (!elementCheckResult)
        {
          // The "R" round-trip format keeps full double precision in the warning text.
          RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, axisPointValue.ToString("R"), numericalValueVariationPoint, numericalValueVariationPoint.MixedContent.GetGuiPropertyName);
          message.AddChild(elementCheckResult.Message);
          message.Submit();
        }
      }
    }

    /// <summary>
    /// A FIX_AXIS_PAR_DIST axis becomes two parameters, written in order: Offset, then Distance.
    /// </summary>
    private void ConvertFixAxisParDist(
      DataDictionary.ISwAxisGeneric swAxisGeneric,
      DataDictionary.ISwAxisType axisType,
      A2LModel.IAxisDescr axisDescr)
    {
      if (axisDescr?.FixAxisParDist == null)
        return;
      this.CreateSwGenericAxisParam(swAxisGeneric, axisType, Offset, axisDescr.FixAxisParDist.Offset);
      this.CreateSwGenericAxisParam(swAxisGeneric, axisType, Distance, axisDescr.FixAxisParDist.Distance);
    }

    /// <summary>
    /// A FIX_AXIS_PAR axis becomes two parameters, written in order: Offset, then Shift. For
    /// example, offset 0 and shift 2 give Offset=0 and Shift=2.
    /// </summary>
    private void ConvertFixAxisPar(
      DataDictionary.ISwAxisGeneric swAxisGeneric,
      DataDictionary.ISwAxisType axisType,
      A2LModel.IAxisDescr axisDescr)
    {
      if (axisDescr?.FixAxisPar == null)
        return;
      this.CreateSwGenericAxisParam(swAxisGeneric, axisType, Offset, axisDescr.FixAxisPar.Offset);
      this.CreateSwGenericAxisParam(swAxisGeneric, axisType, Shift, axisDescr.FixAxisPar.Shift);
    }

    /// <summary>
    /// Adds one generic parameter, types it by looking up swGenericAxisParamTypeName among the axis
    /// type's parameter types, and stores the single value.
    /// </summary>
    private void CreateSwGenericAxisParam(
      DataDictionary.ISwAxisGeneric swAxisGeneric,
      DataDictionary.ISwAxisType axisType,
      string swGenericAxisParamTypeName,
      double value)
    {
      if (swAxisGeneric == null || axisType == null)
        return;
      DataDictionary.ISwGenericAxisParam swGenericAxisParam = swAxisGeneric.SwGenericAxisParams.AddNew();
      if (swGenericAxisParam == null)
        return;
      // A missing name yields null. The failure then surfaces through the TrySet check below, not
      // an exception.
      DataDictionary.ISwGenericAxisParamType swGenericAxisParamType = axisType.SwGenericAxisParamTypes.FirstOrDefault(p => p.ShortName.Value == swGenericAxisParamTypeName);
      ElementCheckResult elementCheckResult = swGenericAxisParam.SwGenericAxisParamTypeRef.TrySet(swGenericAxisParamType);
      if (!elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingSwGenericAxisParameterMessage(swGenericAxisParamType, swGenericAxisParam);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
      GenericStructureVariantHandling.INumericalValueVariationPoint numericalValueVariationPoint = swGenericAxisParam.Vf.AddNew();
      elementCheckResult = numericalValueVariationPoint.TrySetValue(value);
      if (!elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, value.ToString("R"), numericalValueVariationPoint, numericalValueVariationPoint.MixedContent.GetGuiPropertyName);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
    }

    /// <summary>
    /// The axis type is looked up by variant name and configured only when created. All fixed axes
    /// of the same variant share one type, and an existing type is returned without changes.
    /// </summary>
    private DataDictionary.ISwAxisType CreateOrGetSwAxisType(A2LModel.IAxisDescr axisDescr)
    {
      string swAxisTypeName = this.GetSwAxisTypeName(axisDescr);
      DataDictionary.ISwAxisType swAxisType = this.AutosarAccess.GetSwAxisType(swAxisTypeName);
      if (swAxisType == null)
      {
        swAxisType = this.AutosarAccess.CreateSwAxisType(swAxisTypeName);
        if (axisDescr.FixAxisPar != null)
          this.ConfigureFixAxisPar(swAxisType);
        else if (axisDescr.FixAxisParDist != null)
          this.ConfigureFixAxisParDist(swAxisType);
        else if (axisDescr.FixAxisParList != null)
          this.ConfigureFixAxisParList(swAxisType);
      }
      return swAxisType;
    }

    /// <summary>
    /// Configures a LIST-variant axis type: sets its category and adds the single List parameter
    /// type.
    /// </summary>
    private void ConfigureFixAxisParList(DataDictionary.ISwAxisType axisType)
    {
      axisType.Category.Set(FixAxisParList);
      this.CreateSwGenericAxisParamType(axisType, List, "LIST");
    }

    /// <summary>
    /// Configures a DIST-variant axis type: sets its category and adds the Offset and Distance
    /// parameter types.
    /// </summary>
    private void ConfigureFixAxisParDist(DataDictionary.ISwAxisType axisType)
    {
      axisType.Category.Set(FixAxisParDist);
      this.CreateSwGenericAxisParamType(axisType, Offset, "OFFSET");
      this.CreateSwGenericAxisParamType(axisType, Distance, "DISTANCE");
    }

    /// <summary>
    /// Configures a FIX_AXIS_PAR-variant axis type: sets its category and adds the Offset and Shift
    /// parameter types.
    /// </summary>
    private void ConfigureFixAxisPar(DataDictionary.ISwAxisType axisType)
    {
      axisType.Category.Set(FixAxisPar);
      this.CreateSwGenericAxisParamType(axisType, Offset, "OFFSET");
      this.CreateSwGenericAxisParamType(axisType, Shift, "SHIFT");
    }

    /// <summary>
    /// Adds one parameter type. Its short name must equal the lookup strings used by
    /// CreateSwGenericAxisParam and ConvertFixAxisParList.
    /// </summary>
    private void CreateSwGenericAxisParamType(
      DataDictionary.ISwAxisType axisType,
      string shortName,
      string category)
    {
      DataDictionary.ISwGenericAxisParamType genericAxisParamType = axisType.SwGenericAxisParamTypes.AddNew();
      // If AddNew yields null, nothing is named, and later lookups by that short name find
      // nothing.
      if (genericAxisParamType == null)
        return;
      genericAxisParamType.ShortName.Set(shortName);
      genericAxisParamType.Category.Set(category);
    }

    /// <summary>
    /// Chooses the shared SwAxisType name from the fixed-axis variant, with the same precedence as
    /// ConvertFixAxis.
    /// </summary>
    private string GetSwAxisTypeName(A2LModel.IAxisDescr axisDescr)
    {
      if (axisDescr.FixAxisPar != null)
        return "FixAxisPar";
      if (axisDescr.FixAxisParDist != null)
        return "FixAxisParDist";
      return axisDescr.FixAxisParList != null ? "FixAxisParList" : string.Empty;
    }

    /// <summary>
    /// Common setup for standard and fixed axes. It creates the indexed axis, then fills an
    /// individual axis with input quantity, compu method, point-count bounds and a data constraint.
    /// </summary>
    private DataDictionary.ISwCalprmAxis ConvertAxis(
      SWComponentTemplateDatatype.IApplicationDataType adt,
      uint axisNumber,
      A2LModel.IAxisDescr axisDescr)
    {
      DataDictionary.ISwCalprmAxis swCalprmAxis = this.CreateAxis(adt, axisNumber, axisDescr);
      if (swCalprmAxis != null)
      {
        if (axisDescr.Format != null)
          this.SetDisplayFormat(swCalprmAxis, swCalprmAxis.DisplayFormat, axisDescr.Format, this.Characteristic.Name);
        // Only when this individual axis exists are input quantity, compu method, point counts and
        // limits written. Otherwise the returned axis has only index, category and display format.
        DataDictionary.ISwAxisIndividual individual = swCalprmAxis.SwAxisGrouped.SetNewSwAxisIndividual();
        if (individual != null)
        {
          this.SetInputQuantity(axisDescr.InputQuantity, individual);
          // The compu method is found by the A2L conversion name.
          CommonAsamHdo.ComputationMethod.ICompuMethod compuMethod = this.AutosarAccess.GetCompuMethod(axisDescr.Conversion);
          individual.CompuMethodRef.Set(compuMethod);
          // The maximum point count comes from MAX_AXIS_POINTS, and the minimum is always written
          // as 0.
          GenericStructureVariantHandling.IIntegerValueVariationPoint swMaxAxisPoints = individual.SwMaxAxisPoints.SetNew();
          swMaxAxisPoints.MixedContent.AddStringContent(axisDescr.MaxAxisPoints.ToString());
          GenericStructureVariantHandling.IIntegerValueVariationPoint swMinAxisPoints = individual.SwMinAxisPoints.SetNew();
          swMinAxisPoints.MixedContent.AddStringContent("0");
          CommonAsamHdo.Constraints.IDataConstr dataConstraint = this.CreateDataConstr(axisDescr, this.Characteristic.Name, axisNumber);
          individual.DataConstrRef.Set(dataConstraint);
        }
      }
      return swCalprmAxis;
    }

    /// <summary>
    /// Appends an indexed, categorized axis to the application data type's axis set and returns it.
    /// </summary>
    private DataDictionary.ISwCalprmAxis CreateAxis(
      SWComponentTemplateDatatype.IApplicationDataType adt,
      uint axisNumber,
      A2LModel.IAxisDescr axisDescr)
    {
      var axisSet = adt.CreateOrGetSwDataDefProps().SwCalprmAxisSet;
      // Axis 1 always starts a new set through SetNew. Later axes append to the existing set, or
      // create one if none exists. For example, a map with two axes ends up with indices 1 and 2
      // in the same set.
      DataDictionary.ISwCalprmAxisSet swCalprmAxisSet = axisNumber == 1U ? axisSet.SetNew() : axisSet.Value ?? axisSet.SetNew();
      DataDictionary.ISwCalprmAxis axis = swCalprmAxisSet.SwCalprmAxis.AddNew();
      ElementCheckResult elementCheckResult = axis.SwAxisIndex.TrySet(axisNumber);
      if (!elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, axisNumber.ToString(), axis, axis.SwAxisIndex.GetGuiPropertyName);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
      // Category follows the A2L attribute. Convert never sends CURVE_AXIS or RES_AXIS here.
      DataDictionary.CalprmAxisCategoryEnum axisCategory = this.GetSwCalprmAxisCategory(axisDescr.Attribute);
      axis.Category.Set(axisCategory);
      return axis;
    }

    private CommonAsamHdo.Constraints.IDataConstr CreateDataConstr(
      A2LModel.IAxisDescr axisDescr,
      string characteristicName,
      uint axisNumber)
    {
      // The constraint name is built from the characteristic and axis number, for example
      // MyMap_SwCalprmAxis2. The same axis therefore reuses its constraint on another import.
      CommonAsamHdo.Constraints.IDataConstr dataConstraint = this.AutosarAccess.CreateOrGetDataConstr($"{characteristicName}_SwCalprmAxis{axisNumber}");
      if (dataConstraint != null)
      {
        // Limits are written with invariant culture and round-trip format, so the decimal
        // separator does not depend on locale and no precision is lost.
        ElementCheckResult elementCheckResult = dataConstraint.TrySetStrongestPhysMin(axisDescr.LowerLimit.ToString("R", CultureInfo.InvariantCulture));
        if (!elementCheckResult)
        {
          RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, axisDescr.LowerLimit.ToString("R"), dataConstraint, dataConstraint.StrongestPhysMin.MixedContent.GetGuiPropertyName);
          message.AddChild(elementCheckResult.Message);
          message.Submit();
        }
        elementCheckResult = dataConstraint.TrySetStrongestPhysMax(axisDescr.UpperLimit.ToString("R", CultureInfo.InvariantCulture));
        if (!elementCheckResult)
        {
          RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, axisDescr.UpperLimit.ToString("R"), dataConstraint, dataConstraint.StrongestPhysMax.MixedContent.GetGuiPropertyName);
          message.AddChild(elementCheckResult.Message);
          message.Submit();
        }
      }
      return dataConstraint;
    }

    /// <summary>
    /// Maps each A2L axis attribute one-to-one to the AUTOSAR calibration axis category. Any other
    /// value throws.
    /// </summary>
    private DataDictionary.CalprmAxisCategoryEnum GetSwCalprmAxisCategory(
      A2LModel.AxisDescrEnum attribute)
    {
      switch (attribute)
      {
        case A2LModel.AxisDescrEnum.ComAxis:
          return DataDictionary.CalprmAxisCategoryEnum.COM_AXIS;
        case A2LModel.AxisDescrEnum.StdAxis:
          return DataDictionary.CalprmAxisCategoryEnum.STD_AXIS;
        case A2LModel.AxisDescrEnum.FixAxis:
          return DataDictionary.CalprmAxisCategoryEnum.FIX_AXIS;
        case A2LModel.AxisDescrEnum.ResAxis:
          return DataDictionary.CalprmAxisCategoryEnum.RES_AXIS;
        case A2LModel.AxisDescrEnum.CurveAxis:
          return DataDictionary.CalprmAxisCategoryEnum.CURVE_AXIS;
        default:
          throw new ArgumentOutOfRangeException(nameof (attribute), attribute, null);
      }
    }
  }
}
