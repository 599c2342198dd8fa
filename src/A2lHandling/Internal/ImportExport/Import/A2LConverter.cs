/*
 * Builds AUTOSAR model elements from a parsed A2L document by running a fixed sequence of
 * converters, each of which is handed this object and calls back into it to create or look up
 * target elements. Created elements are cached in CreatedElements under their A2L short name. A
 * converter can therefore find only the units, compu methods, layouts and data types that an
 * earlier converter has already registered, which is why the order in Convert matters. Each new
 * element is renamed to a type prefix plus the A2L name, made AUTOSAR-conform and cut to 128
 * characters. Flat instance descriptors are kept in a separate map keyed by A2L name.
 */
using torneTec.Common.VariableFramework.A2LParser.Model.Axis;
using torneTec.Common.VariableFramework.A2LParser.Model.Axis.Enums;
using A2LElement = torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Common;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Exceptions;
using torneTec.SystemDesk.Core.Helper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import
{
    /// <summary>
    /// Holds the shared state of one import run, so each A2L document needs its own instance.
    /// </summary>
    internal class A2LConverter : IAutosarAccess
    {
        protected A2LElement.IA2LDocument A2LDocument { get; }
        /// <summary>
        /// Decides which package or internal behavior receives each created element; several
        /// methods cast it to SimpleA2LConverterConfig and throw InvalidCastException for any other
        /// implementation.
        /// </summary>
        protected IA2LConverterConfig ConverterConfig { get; }

        /// <summary>
        /// Sentinel A2L name for which GetCompuMethod returns null without consulting the cache.
        /// </summary>
        internal static string NoCompuMethod = "NO_COMPU_METHOD";
        /// <summary>
        /// Each A2L short name maps to a list, so elements of different kinds created for the same
        /// name can coexist; every lookup filters the list by the requested type and takes the
        /// first match.
        /// </summary>
        internal readonly Dictionary<string, IList<IReferrable>> CreatedElements = new Dictionary<string, IList<IReferrable>>();
        /// <summary>
        /// Written with the indexer, so a repeated A2L name replaces the earlier descriptor here,
        /// although that descriptor stays in the flat map.
        /// </summary>
        internal readonly Dictionary<string, IFlatInstanceDescriptor> A2LNameInstanceDescriptorMapping = new Dictionary<string, IFlatInstanceDescriptor>();

        internal A2LConverter(A2LElement.IA2LDocument a2LDocument, IA2LConverterConfig converterConfig)
        {
            A2LDocument = a2LDocument;
            ConverterConfig = converterConfig;
        }

        /// <summary>
        /// Later converters resolve references only through the Get methods, which see nothing that
        /// an earlier converter has not yet created. Reordering these calls can therefore turn
        /// references into nulls or warnings.
        /// </summary>
        public void Convert()
        {
            new Converter.UnitConverter(A2LDocument, this).Convert();
            new Converter.CompuMethodConverter(A2LDocument, this).Convert();

            new Converter.RecordLayoutConverter(A2LDocument, this).Convert();

            new Converter.ImplementationDataTypeAxisPointsCreator(A2LDocument, this).Convert();
            new Converter.ImplementationDataTypeCharacteristicCreator(A2LDocument, this).Convert();

            new Converter.AxisPointsConverter(A2LDocument, this).Convert();
            new Converter.MeasurementConverter(A2LDocument, this).Convert();
            new Converter.CharacteristicConverter(A2LDocument, this).Convert();
            new Converter.FunctionConverter(A2LDocument, this).Convert();
            new Converter.GroupConverter(A2LDocument, this).Convert();
        }

        /// <summary>
        /// Returns the cached element of type T for the name, or creates one with createMethod,
        /// renames it and caches it. The callers' lambdas ignore their parameter and capture
        /// a2LShortName, which is the same value. If createMethod returns null, a warning is
        /// submitted, nothing is cached and null is returned, so a later call tries to create the
        /// element again.
        /// </summary>
        public T CreateOrGet<T>(string a2LShortName, string prefix, Func<string, T> createMethod)
            where T : class, IReferrable
        {
            CreatedElements.TryGetValue(a2LShortName, out var elements);
            var element = elements?.OfType<T>().FirstOrDefault();

            if (element == null)
            {
                element = createMethod(a2LShortName);

                if (element != null)
                {
                    // Example: prefix "SM" and A2L name "Eng.Speed[2]" give "SM_Eng_Speed_2_",
                    // then shortened to at most 128 characters.
                    var correctBswName = this.GetValidAutosarName(prefix + "_" + a2LShortName);

                    var checkResult = element.ShortName.TrySet(correctBswName);

                    // A rejected name only produces a warning; the element is still cached and
                    // returned, keeping whatever short name it already had.
                    if (!checkResult)
                    {
                        var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(a2LShortName, correctBswName, element, element.ShortName.GetGuiPropertyName);
                        message.AddChild(checkResult.Message);
                        message.Submit();
                    }

                    CreatedElements.Add(a2LShortName, element);
                }
                else
                {
                    VariableDescriptionServicesMessages.WarningCreatingElementMessage(a2LShortName).Submit();
                }
            }

            return element;
        }

        public IApplicationPrimitiveDataType CreateOrGetApplicationDataType(string a2LShortName)
        {
            // Primitive and array data types both use the "ADT" prefix; their cache entries stay
            // apart only because lookups filter by type.
            return CreateOrGet(a2LShortName, "ADT",
               name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.ApplicationPrimitiveDataType).Elements.AddNewApplicationPrimitiveDataType());
        }

        public IApplicationArrayDataType CreateOrGetApplicationArrayDataType(string a2LShortName)
        {
             return CreateOrGet(a2LShortName, "ADT",
               name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.ApplicationArrayDataType).Elements.AddNewApplicationArrayDataType());
        }

        /// <summary>
        /// Unlike CreateOrGet, finding an existing compu method counts as a duplicate definition: a
        /// warning is submitted and the existing element is returned instead of creating a second
        /// one.
        /// </summary>
        public ICompuMethod CreateCompuMethod(string a2LShortName)
        {
            CreatedElements.TryGetValue(a2LShortName, out var elements);
            var element = elements?.OfType<ICompuMethod>().FirstOrDefault();

            if (element != null)
            {
                VariableDescriptionServicesMessages.WarningCreatingElementAlreadyExistMessage(a2LShortName).Submit();
            }
            else
            {
                element = CreateOrGet(a2LShortName, "CM",
                    name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.CompuMethod).Elements.AddNewCompuMethod());
            }

            return element;
        }

        /// <summary>
        /// Returns null both for the sentinel name and for names for which no compu method has been
        /// created yet.
        /// </summary>
        public ICompuMethod GetCompuMethod(string a2LShortName)
        {
            if (a2LShortName == NoCompuMethod)
            {
                return null;
            }

            CreatedElements.TryGetValue(a2LShortName, out var elements);
            return elements?.OfType<ICompuMethod>().FirstOrDefault();
        }

        /// <summary>
        /// The parameter prototype is added to the constant memories of the internal behavior that
        /// the config picks for this data instance, not to a package.
        /// </summary>
        public IParameterDataPrototype CreateOrGetConstMemory(string a2LShortName)
        {
            return CreateOrGet(a2LShortName, "CM",
                name =>
                {
                    var ib = ConverterConfig.GetDestinationInternalBehaviorForDataInstance(a2LShortName);
                    return ib.ConstantMemorys.AddNew();
                });
        }

        public IDataConstr CreateOrGetDataConstr(string a2LShortName)
        {
            return CreateOrGet(a2LShortName, "DC",
                name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.DataConstraint).Elements.AddNewDataConstr());
        }

        public IImplementationDataType CreateOrGetImplementationDataType(string a2LShortName)
        {
            return CreateOrGet(a2LShortName, "IDT",
                name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.ImplementationDataType).Elements.AddNewImplementationDataType());
        }

        public ISwRecordLayout CreateOrGetRecordLayout(string a2LShortName)
        {
            return CreateOrGet(a2LShortName, "RL",
                name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.RecordLayout).Elements.AddNewSwRecordLayout());
        }

        /// <summary>
        /// Works like CreateOrGetConstMemory, but adds to the static memories of the chosen
        /// internal behavior.
        /// </summary>
        public IVariableDataPrototype CreateOrGetStaticMemory(string a2LShortName)
        {
            return CreateOrGet(a2LShortName, "SM",
                name =>
                {
                    return ConverterConfig.GetDestinationInternalBehaviorForDataInstance(a2LShortName).StaticMemorys.AddNew();
                });
        }

        /// <summary>
        /// Submits a duplicate warning and reuses the existing unit when the name was already
        /// created; CreateSwAxisType and CreatePhysicalDimension follow the same pattern.
        /// </summary>
        public IUnit CreateUnit(string a2LShortName)
        {
            var unit = GetUnit(a2LShortName);
            if (unit != null)
            {
                VariableDescriptionServicesMessages.WarningCreatingElementAlreadyExistMessage(a2LShortName).Submit();
            }
            else
            {
                unit = CreateOrGet(a2LShortName, "U",
                    name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.Unit).Elements.AddNewUnit());
            }

            return unit;
        }

        public IUnit GetUnit(string a2LShortName)
        {
            CreatedElements.TryGetValue(a2LShortName, out var elements);
            return elements?.OfType<IUnit>().FirstOrDefault();
        }

        public ISwAxisType CreateSwAxisType(string a2LShortName)
        {
            var swAxisType = GetSwAxisType(a2LShortName);
            if (swAxisType != null)
            {
                VariableDescriptionServicesMessages.WarningCreatingElementAlreadyExistMessage(a2LShortName).Submit();
            }
            else
            {
                swAxisType = CreateOrGet(a2LShortName, "SAT",
                    name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.SwAxisType).Elements.AddNewSwAxisType());
            }

            return swAxisType;
        }

        public ISwAxisType GetSwAxisType(string a2LShortName)
        {
            CreatedElements.TryGetValue(a2LShortName, out var elements);
            return elements?.OfType<ISwAxisType>().FirstOrDefault();
        }

        /// <summary>
        /// Names the mapping set "DTMS_" plus the internal behavior's short name, for example
        /// "DTMS_Ctrl". This name is neither sanitized nor cached in CreatedElements. Reuse instead
        /// comes from searching the internal behavior's own DataTypeMappingRefs.
        /// </summary>
        public IDataTypeMappingSet CreateOrGetDataTypeMappingSet()
        {
            var ib = ((SimpleA2LConverterConfig)ConverterConfig).InternalBehavior;
            string dataTypeMappingSetName = "DTMS_" + ib.ShortName.Value;

            var dataTypeMappingSet = ib.DataTypeMappingRefs.FirstOrDefault(dtmr => dtmr.ShortName.Value == dataTypeMappingSetName);

            if (dataTypeMappingSet == null)
            {
                dataTypeMappingSet = ConverterConfig.GetDestinationPackageForElement(dataTypeMappingSetName, ElementType.DataTypeMappingSet).Elements.AddNewDataTypeMappingSet();

                if (dataTypeMappingSet != null)
                {
                    var checkResult = dataTypeMappingSet.ShortName.TrySet(dataTypeMappingSetName);

                    // The warning passes the same name as both the A2L name and the attempted
                    // name, because no A2L name is involved here.
                    if (!checkResult)
                    {
                        var message = VariableDescriptionServicesMessages.WarningSettingPropertyMessage(dataTypeMappingSetName, dataTypeMappingSetName, dataTypeMappingSet, dataTypeMappingSet.ShortName.GetGuiPropertyName);
                        message.AddChild(checkResult.Message);
                        message.Submit();
                    }

                    // Registering the reference is what lets the lookup above find this set on the
                    // next call; if creation returned null, nothing is added and null is returned.
                    ib.DataTypeMappingRefs.Add(dataTypeMappingSet);
                }
            }

            return dataTypeMappingSet;
        }

        public IAliasNameSet CreateOrGetAliasNameSet(string a2LShortName)
        {
            return CreateOrGet(a2LShortName, "ANS",
                name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.AliasNameSet).Elements.AddNewAliasNameSet());
        }

        /// <summary>
        /// One flat map per internal behavior, cached under the behavior's short name with prefix
        /// "FM", for example "FM_Ctrl" for behavior "Ctrl".
        /// </summary>
        public IFlatMap CreateOrGetFlatMap()
        {
            var ib = ((SimpleA2LConverterConfig)ConverterConfig).InternalBehavior;
            string internalBehaviorName = ib.ShortName.Value;

            return CreateOrGet(internalBehaviorName, "FM",
                name => ConverterConfig.GetDestinationPackageForElement(internalBehaviorName, ElementType.FlatMap).Elements.AddNewFlatMap());
        }

        /// <summary>
        /// Every call adds a new descriptor to the shared flat map, even for an A2L name that was
        /// seen before.
        /// </summary>
        public void CreateFlatInstanceDescriptor(string a2LShortName,ITargetRef targetRef, IEnumerable<IContextElementRef> contextElements) {


            var flatMap = this.CreateOrGetFlatMap();

            var flatInstanceDescriptor = flatMap.Instances.AddNew();
            // The descriptor takes the target's short name rather than the A2L name; the A2L name
            // is used only as the key of the lookup map.
            flatInstanceDescriptor.ShortName.Set(targetRef.ShortName.Value);

            var upstreamReference = flatInstanceDescriptor.UpstreamReferenceIref.SetNew();
            upstreamReference.TargetRef.Set(targetRef);

            // Context references are appended in the order the sequence yields them.
            foreach (var contextElementRef in contextElements)
            {
                upstreamReference.ContextElementRef.Add(contextElementRef);
            }

            this.A2LNameInstanceDescriptorMapping[a2LShortName] = flatInstanceDescriptor;
        }

        /// <summary>
        /// Returns null when no descriptor was created for the name.
        /// </summary>
        public IFlatInstanceDescriptor GetFlatInstanceDescriptor(string a2LShortName) {
            return this.A2LNameInstanceDescriptorMapping.GetValueOrDefault(a2LShortName);
        }

        public IPhysicalDimension CreatePhysicalDimension(string a2LShortName)
        {
            var physicalDimension = GetPhysicalDimension(a2LShortName);
            if (physicalDimension != null)
            {
                VariableDescriptionServicesMessages.WarningCreatingElementAlreadyExistMessage(a2LShortName).Submit();
            }
            else
            {
                physicalDimension = CreateOrGet(a2LShortName, "PD",
                    name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.PhysicalDimension).Elements.AddNewPhysicalDimension());
            }

            return physicalDimension;
        }

        public IPhysicalDimension GetPhysicalDimension(string a2LShortName)
        {
            CreatedElements.TryGetValue(a2LShortName, out var elements);
            return elements?.OfType<IPhysicalDimension>().FirstOrDefault();
        }

        /// <summary>
        /// An iterator: the cast and the read of the internal behavior happen only when the caller
        /// enumerates. The context it yields consists of exactly one element, the configured
        /// internal behavior.
        /// </summary>
        public IEnumerable<IContextElementRef> GetElementFlatMapContext(string a2LShortName)
        {
            var internalBehavior = ((SimpleA2LConverterConfig)ConverterConfig).InternalBehavior;
            yield return internalBehavior;
        }

        public IMcGroup CreateOrGetMcGroup(string a2LShortName)
        {
            return CreateOrGet(a2LShortName, "GR",
                name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.Group).Elements.AddNewMcGroup());
        }

        public IMcFunction CreateOrGetMcFunction(string a2LShortName)
        {
            return CreateOrGet(a2LShortName, "FN",
                name => ConverterConfig.GetDestinationPackageForElement(a2LShortName, ElementType.Function).Elements.AddNewMcFunction());
        }

        /// <summary>
        /// Delegates to the config, so the result follows the same rule that places const and
        /// static memories.
        /// </summary>
        public IInternalBehavior GetInternalBehavior(string a2LShortName)
        {
            return ConverterConfig.GetDestinationInternalBehaviorForDataInstance(a2LShortName);
        }

        /// <summary>
        /// Only '.', '[' and ']' are replaced with '_' here; for example "a.b[3]" becomes "a_b_3_"
        /// before ElementNameHelper shortens it to 128 characters.
        /// </summary>
        protected string GetValidAutosarName(string elementName)
        {
            elementName = elementName.Replace(".", "_").Replace("[", "_").Replace("]", "_");
            return ElementNameHelper.ShortenBswName(elementName, 128);
        }
    }
}
