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
    private const string Offset = "Offset";
    private const string Shift = "Shift";
    private const string Distance = "Distance";
    private const string List = "List";
    private const string FixAxisPar = "FIX_AXIS_PAR";
    private const string FixAxisParList = "FIX_AXIS_PAR_LIST";
    private const string FixAxisParDist = "FIX_AXIS_PAR_DIST";
    private A2LModel.ICharacteristic Characteristic { get ; }
    public AxisDescriptionConverter(A2LModel.ICharacteristic characteristic, A2LModel.IA2LDocument a2LDocument, IAutosarAccess autosarAccess) : base(a2LDocument, autosarAccess)
    {
      this.Characteristic = characteristic;
    }

    internal override void Convert()
    {
      SWComponentTemplateDatatype.IParameterDataPrototype ConstMemory = this.AutosarAccess.CreateOrGetConstMemory(this.Characteristic.Name);
      SWComponentTemplateDatatype.IApplicationDataType value = (SWComponentTemplateDatatype.IApplicationDataType) ConstMemory.TypeTref.Value;
      if (value == null)
        return;
      uint num = 1;
      int num2 = -1;
      foreach (A2LModel.IAxisDescr axisDescr in this.Characteristic.AxisDescr)
      {
        switch (axisDescr.Attribute)
        {
          case A2LModel.AxisDescrEnum.CurveAxis:
            VariableDescriptionServicesMessages.WarningA2LKeywordIsNotSupportedMessage("CURVE_AXIS", "AXIS_DESCR of " + this.Characteristic.Name).Submit();
            break;
          case A2LModel.AxisDescrEnum.ComAxis:
            CommonInternalBehavior.IInternalBehavior InternalBehavior = this.AutosarAccess.GetInternalBehavior(this.Characteristic.Name);
            SwcInternalBehavior.IInstantiationDataDefProps instantiationDataDefProps = (SwcInternalBehavior.IInstantiationDataDefProps) null;
            if (InternalBehavior is SwcInternalBehavior.ISwcInternalBehavior internalBehavior)
            {
              if (num2 == -1)
              {
                instantiationDataDefProps = internalBehavior.InstantiationDataDefPropss.AddNew();
                num2 = internalBehavior.InstantiationDataDefPropss.IndexOf(instantiationDataDefProps);
              }
              else
                instantiationDataDefProps = internalBehavior.InstantiationDataDefPropss.ElementAt(num2);
            }
            SwcInternalBehavior.IAutosarParameterRef arParameter = instantiationDataDefProps?.ParameterInstance.SetNew();
            if (arParameter != null)
              arParameter.LocalParameterRef.Set((SwcInternalBehavior.AutosarParameterRefSubtypes.ILocalParameterRef) ConstMemory);
            this.ConvertComAxis(value, num, axisDescr, instantiationDataDefProps, InternalBehavior);
            break;
          case A2LModel.AxisDescrEnum.FixAxis:
            this.ConvertFixAxis(value, num, axisDescr);
            break;
          case A2LModel.AxisDescrEnum.ResAxis:
            VariableDescriptionServicesMessages.WarningA2LKeywordIsNotSupportedMessage("RES_AXIS", "AXIS_DESCR of " + this.Characteristic.Name).Submit();
            break;
          case A2LModel.AxisDescrEnum.StdAxis:
            this.ConvertStdAxis(value, num, axisDescr);
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
        ++num;
      }
    }

    private void ConvertStdAxis(SWComponentTemplateDatatype.IApplicationDataType adt, uint axisNumber, A2LModel.IAxisDescr axisDescr)
    {
      this.ConvertAxis(adt, axisNumber, axisDescr);
    }

    private void ConvertComAxis(
      SWComponentTemplateDatatype.IApplicationDataType adt,
      uint axisNumber,
      A2LModel.IAxisDescr axisDescr,
      SwcInternalBehavior.IInstantiationDataDefProps instantiationDataDefProps,
      CommonInternalBehavior.IInternalBehavior internalBehavior)
    {
      DataDictionary.ISwCalprmAxis swCalprmAxis = this.CreateAxis(adt, axisNumber, axisDescr);
      SWComponentTemplateDatatype.IParameterDataPrototype ConstMemory = this.AutosarAccess.CreateOrGetConstMemory(axisDescr.AxisPtsRef);
      if (swCalprmAxis != null)
      {
        DataDictionary.ISwAxisGrouped swAxisGrouped = swCalprmAxis.SwAxisGrouped.SetNewSwAxisGrouped();
        SWComponentTemplateDatatype.IApplicationPrimitiveDataType dataType = this.AutosarAccess.CreateOrGetApplicationDataType(axisDescr.AxisPtsRef);
        swAxisGrouped.SharedAxisTypeRef.Set(dataType);
        if (axisDescr.Format != null)
          this.SetDisplayFormat(swCalprmAxis, swCalprmAxis.DisplayFormat, axisDescr.Format, this.Characteristic.Name);
      }
      if (instantiationDataDefProps == null)
        return;
      DataDictionary.ISwDataDefPropsConditional dataDefPropsConditional = instantiationDataDefProps.CreateOrGetSwDataDefProps();
      DataDictionary.ISwCalprmAxisSet property = dataDefPropsConditional.SwCalprmAxisSet.Value != null ? dataDefPropsConditional.SwCalprmAxisSet.Value : dataDefPropsConditional.SwCalprmAxisSet.SetNew();
      DataDictionary.ISwCalprmAxis axis = property.SwCalprmAxis.AddNew();
      ElementCheckResult elementCheckResult = axis.SwAxisIndex.TrySet(new uint?(axisNumber));
      if (!(bool) elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, axisNumber.ToString(), axis, ((IBaseDescriptor) axis.SwAxisIndex).GetGuiPropertyName);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
      DataDictionary.ISwAxisGrouped swAxisGrouped1 = axis.SwAxisGrouped.SetNewSwAxisGrouped();
      SwcInternalBehavior.IAutosarParameterRef autosarParameterRef = swAxisGrouped1.ArParameter.SetNew();
      autosarParameterRef?.LocalParameterRef.Set((SwcInternalBehavior.AutosarParameterRefSubtypes.ILocalParameterRef) ConstMemory);
    }

    private void ConvertFixAxis(SWComponentTemplateDatatype.IApplicationDataType adt, uint axisNumber, A2LModel.IAxisDescr axisDescr)
    {
      DataDictionary.ISwCalprmAxis swCalprmAxis = this.ConvertAxis(adt, axisNumber, axisDescr);
      if (swCalprmAxis == null)
        return;
      DataDictionary.ISwAxisGeneric swAxisGeneric = ((DataDictionary.ISwAxisIndividual) swCalprmAxis.SwAxisGrouped.Value).SwAxisGeneric.SetNew();
      DataDictionary.ISwAxisType swAxisType = this.CreateOrGetSwAxisType(axisDescr);
      if (axisDescr.FixAxisPar != null)
        this.ConvertFixAxisPar(swAxisGeneric, swAxisType, axisDescr);
      else if (axisDescr.FixAxisParDist != null)
        this.ConvertFixAxisParDist(swAxisGeneric, swAxisType, axisDescr);
      else if (axisDescr.FixAxisParList != null)
        this.ConvertFixAxisParList(swAxisGeneric, swAxisType, axisDescr);
      swAxisGeneric.SwAxisTypeRef.Set(swAxisType);
    }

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
      DataDictionary.ISwGenericAxisParamType swGenericAxisParamType = axisType.SwGenericAxisParamTypes.FirstOrDefault<DataDictionary.ISwGenericAxisParamType>((Func<DataDictionary.ISwGenericAxisParamType, bool>) (param => param.ShortName.Value == "List"));
      ElementCheckResult elementCheckResult = swGenericAxisParam.SwGenericAxisParamTypeRef.TrySet(swGenericAxisParamType);
      if (!(bool) elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingSwGenericAxisParameterMessage(swGenericAxisParamType, swGenericAxisParam);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
      foreach (double num in (IEnumerable<double>) axisDescr.FixAxisParList.AxisPtsValue)
      {
        GenericStructureVariantHandling.INumericalValueVariationPoint numericalValueVariationPoint = swGenericAxisParam.Vf.AddNew();
        elementCheckResult = numericalValueVariationPoint.TrySetValue(num);
        if (!(bool) elementCheckResult)
        {
          RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, num.ToString("R"), numericalValueVariationPoint, ((IBaseDescriptor) numericalValueVariationPoint.MixedContent).GetGuiPropertyName);
          message.AddChild(elementCheckResult.Message);
          message.Submit();
        }
      }
    }

    private void ConvertFixAxisParDist(
      DataDictionary.ISwAxisGeneric swAxisGeneric,
      DataDictionary.ISwAxisType axisType,
      A2LModel.IAxisDescr axisDescr)
    {
      if (axisDescr?.FixAxisParDist == null)
        return;
      this.CreateSwGenericAxisParam(swAxisGeneric, axisType, "Offset", axisDescr.FixAxisParDist.Offset);
      this.CreateSwGenericAxisParam(swAxisGeneric, axisType, "Distance", axisDescr.FixAxisParDist.Distance);
    }

    private void ConvertFixAxisPar(
      DataDictionary.ISwAxisGeneric swAxisGeneric,
      DataDictionary.ISwAxisType axisType,
      A2LModel.IAxisDescr axisDescr)
    {
      if (axisDescr?.FixAxisPar == null)
        return;
      this.CreateSwGenericAxisParam(swAxisGeneric, axisType, "Offset", axisDescr.FixAxisPar.Offset);
      this.CreateSwGenericAxisParam(swAxisGeneric, axisType, "Shift", axisDescr.FixAxisPar.Shift);
    }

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
      DataDictionary.ISwGenericAxisParamType swGenericAxisParamType = axisType.SwGenericAxisParamTypes.FirstOrDefault<DataDictionary.ISwGenericAxisParamType>((Func<DataDictionary.ISwGenericAxisParamType, bool>) (p => p.ShortName.Value == swGenericAxisParamTypeName));
      ElementCheckResult elementCheckResult = swGenericAxisParam.SwGenericAxisParamTypeRef.TrySet(swGenericAxisParamType);
      if (!(bool) elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingSwGenericAxisParameterMessage(swGenericAxisParamType, swGenericAxisParam);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
      GenericStructureVariantHandling.INumericalValueVariationPoint numericalValueVariationPoint = swGenericAxisParam.Vf.AddNew();
      elementCheckResult = numericalValueVariationPoint.TrySetValue(value);
      if (!(bool) elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, value.ToString("R"), numericalValueVariationPoint, ((IBaseDescriptor) numericalValueVariationPoint.MixedContent).GetGuiPropertyName);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
    }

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

    private void ConfigureFixAxisParList(DataDictionary.ISwAxisType axisType)
    {
      axisType.Category.Set("FIX_AXIS_PAR_LIST");
      this.CreateSwGenericAxisParamType(axisType, "List", "LIST");
    }

    private void ConfigureFixAxisParDist(DataDictionary.ISwAxisType axisType)
    {
      axisType.Category.Set("FIX_AXIS_PAR_DIST");
      this.CreateSwGenericAxisParamType(axisType, "Offset", "OFFSET");
      this.CreateSwGenericAxisParamType(axisType, "Distance", "DISTANCE");
    }

    private void ConfigureFixAxisPar(DataDictionary.ISwAxisType axisType)
    {
      axisType.Category.Set("FIX_AXIS_PAR");
      this.CreateSwGenericAxisParamType(axisType, "Offset", "OFFSET");
      this.CreateSwGenericAxisParamType(axisType, "Shift", "SHIFT");
    }

    private void CreateSwGenericAxisParamType(
      DataDictionary.ISwAxisType axisType,
      string shortName,
      string category)
    {
      DataDictionary.ISwGenericAxisParamType genericAxisParamType = axisType.SwGenericAxisParamTypes.AddNew();
      if (genericAxisParamType == null)
        return;
      genericAxisParamType.ShortName.Set(shortName);
      genericAxisParamType.Category.Set(category);
    }

    private string GetSwAxisTypeName(A2LModel.IAxisDescr axisDescr)
    {
      if (axisDescr.FixAxisPar != null)
        return "FixAxisPar";
      if (axisDescr.FixAxisParDist != null)
        return "FixAxisParDist";
      return axisDescr.FixAxisParList != null ? "FixAxisParList" : string.Empty;
    }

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
        DataDictionary.ISwAxisIndividual individual = swCalprmAxis.SwAxisGrouped.SetNewSwAxisIndividual();
        if (individual != null)
        {
          this.SetInputQuantity(axisDescr.InputQuantity, individual);
          CommonAsamHdo.ComputationMethod.ICompuMethod compuMethod = this.AutosarAccess.GetCompuMethod(axisDescr.Conversion);
          individual.CompuMethodRef.Set(compuMethod);
          GenericStructureVariantHandling.IIntegerValueVariationPoint integerValueVariationPoint1 = individual.SwMaxAxisPoints.SetNew();
          integerValueVariationPoint1.MixedContent.AddStringContent(axisDescr.MaxAxisPoints.ToString());
          GenericStructureVariantHandling.IIntegerValueVariationPoint integerValueVariationPoint2 = individual.SwMinAxisPoints.SetNew();
          integerValueVariationPoint2.MixedContent.AddStringContent("0");
          CommonAsamHdo.Constraints.IDataConstr dataConstraint = this.CreateDataConstr(axisDescr, this.Characteristic.Name, axisNumber);
          individual.DataConstrRef.Set(dataConstraint);
        }
      }
      return swCalprmAxis;
    }

    private DataDictionary.ISwCalprmAxis CreateAxis(
      SWComponentTemplateDatatype.IApplicationDataType adt,
      uint axisNumber,
      A2LModel.IAxisDescr axisDescr)
    {
      var axisSet = ((DataDictionary.IHasSwDataDefProps) adt).CreateOrGetSwDataDefProps().SwCalprmAxisSet;
      DataDictionary.ISwCalprmAxisSet property = axisNumber == 1U ? axisSet.SetNew() : axisSet.Value ?? axisSet.SetNew();
      DataDictionary.ISwCalprmAxis axis = property.SwCalprmAxis.AddNew();
      ElementCheckResult elementCheckResult = axis.SwAxisIndex.TrySet(new uint?(axisNumber));
      if (!(bool) elementCheckResult)
      {
        RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, axisNumber.ToString(), axis, ((IBaseDescriptor) axis.SwAxisIndex).GetGuiPropertyName);
        message.AddChild(elementCheckResult.Message);
        message.Submit();
      }
      DataDictionary.CalprmAxisCategoryEnum axisCalisCategory = this.GetSwCalprmAxisCategory(axisDescr.Attribute);
      axis.Category.Set(axisCalisCategory);
      return axis;
    }

    private CommonAsamHdo.Constraints.IDataConstr CreateDataConstr(
      A2LModel.IAxisDescr axisDescr,
      string characteristicName,
      uint axisNumber)
    {
      CommonAsamHdo.Constraints.IDataConstr dataConstraint = this.AutosarAccess.CreateOrGetDataConstr($"{characteristicName}_SwCalprmAxis{axisNumber}");
      if (dataConstraint != null)
      {
        ElementCheckResult elementCheckResult = dataConstraint.TrySetStrongestPhysMin(axisDescr.LowerLimit.ToString("R", CultureInfo.InvariantCulture));
        if (!(bool) elementCheckResult)
        {
          RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, axisDescr.LowerLimit.ToString("R"), dataConstraint, ((IBaseDescriptor) dataConstraint.StrongestPhysMin.MixedContent).GetGuiPropertyName);
          message.AddChild(elementCheckResult.Message);
          message.Submit();
        }
        elementCheckResult = dataConstraint.TrySetStrongestPhysMax(axisDescr.UpperLimit.ToString("R", CultureInfo.InvariantCulture));
        if (!(bool) elementCheckResult)
        {
          RawMessage message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(this.Characteristic.Name, axisDescr.UpperLimit.ToString("R"), dataConstraint, ((IBaseDescriptor) dataConstraint.StrongestPhysMax.MixedContent).GetGuiPropertyName);
          message.AddChild(elementCheckResult.Message);
          message.Submit();
        }
      }
      return dataConstraint;
    }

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
          throw new ArgumentOutOfRangeException(nameof (attribute), (object) attribute, (string) null);
      }
    }
  }
}
