/*
 * Generates measurement and calibration support data for one implementation from the static and
 * constant memories of its internal behavior. Instances made by an earlier run carry a generator
 * attribute and are deleted first. Instances without that attribute are kept, and their data
 * prototypes are skipped. Memories that no flat instance descriptor references get one in a
 * per-behavior flat map. Each new instance is built by GenerateDataElement, which reads an
 * optional symbol-link attribute and then recurses through ConfigureDataInstance over the type's
 * sub-elements. A final pass links COM_AXIS axes of curve-like parameters to the COM_AXIS
 * parameter instances recorded along the way.
 */
using System.Xml;
using torneTec.SystemDesk.BSWPluginBase;
using torneTec.SystemDesk.BSWPluginBase.DataTypeHelper;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal;
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation;
using torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Generation.Services;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Helper;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.Extensions.EntityFoundation.EntityFoundation.Core;
using torneTec.SystemDesk.DomainModel.SoftwareSystemHelper.CommonStructure.ImplementationDataType;
using torneTec.SystemDesk.DomainModel.SoftwareSystemHelper.SwDataDefProps;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Generation.Internal
{
    internal class McSupportDataGenerationService : IMcSupportDataGenerationService
    {
        /// <summary>
        /// CurveLikeAdtCategories selects the parameter instances whose calprm axes are resolved in
        /// the last pass. AxisCarryingAdtCategories is the same set plus COM_AXIS; a type with one
        /// of those categories is treated as a single value with axes, not as a structure or array.
        /// </summary>
        internal static readonly ISet<string> CurveLikeAdtCategories = new ReadOnlySet<string>(new HashSet<string> { "CURVE", "MAP", "CUBOID", "CUBE_4", "CUBE_5" });
        internal static readonly ISet<string> ArrayLikeAdtCategories = new ReadOnlySet<string>(new HashSet<string> { "ARRAY", "VAL_BLK" });
        internal static readonly ISet<string> AxisCarryingAdtCategories = new ReadOnlySet<string>(new HashSet<string> { "CURVE", "MAP", "CUBOID", "CUBE_4", "CUBE_5", "COM_AXIS" });

        /// <summary>
        /// Each instance created here gets this attribute with GeneratorIdentifier as its value. On
        /// the next run the first loop deletes exactly the instances that have this value and keeps
        /// all others.
        /// </summary>
        private const string GeneratorAttributeName = "Generator";

        private const string GeneratorIdentifier = "SystemDesk";

        /// <summary>
        /// Holds the decimal offset from the symbol link on instances whose symbol was given as
        /// name plus offset.
        /// </summary>
        private const string SymbolLinkOffsetAttributeName = "SymbolOffset";

        public SubmittedMessageAdapter GenerateMcSupportData(IImplementation implementation)
        {
            // The info message is made the context before any work starts, so messages submitted
            // during generation fall under it. The finally block removes the context on every exit
            // path, including the early return and any exception.
            SubmittedMessageAdapter messageAdapter = VariableDescriptionServicesMessages.InfoGeneratingMcSupportDataMessage(implementation).Submit();
            messageAdapter.SetAsContext();
            try
            {
                IInternalBehavior internalBehavior = implementation.GetInternalBehavior();
                if (internalBehavior == null)
                {
                    VariableDescriptionServicesMessages.MissingInternalBehaviorForMcSupportDataGenerationMessage(implementation).Submit();
                    return messageAdapter;
                }
                // Target resolution and unique-name creation are both delayed for the whole
                // generation run, because it creates and renames many elements.
                using (implementation.GetProject().DelayTargetResolve())
                using (ElementNameHelper.DelayUniqueNameCreation())
                    GenerateMcSupportData(implementation, internalBehavior);
                return messageAdapter;
            }
            finally
            {
                messageAdapter.RemoveContext();
            }
        }

        // private methods

        private void GenerateMcSupportData(IImplementation implementation, IInternalBehavior internalBehavior)
        {   
            // The support data is reused if it is already present; otherwise it is created.
            IMcSupportData mcSupportData = implementation.McSupport.Value ?? implementation.McSupport.SetNew(false);
            IDictionary<IIdentifiable, IMcDataInstance> dataMappingTargetToCalprmAxisLocalParameterRefs = new Dictionary<IIdentifiable, IMcDataInstance>();
            ISet<IIdentifiable> flatMapUpstreamReferenceTargets = new HashSet<IIdentifiable>();
            IFlatInstanceDescriptor? flatInstanceDescriptor = null;
            IAnyInstanceRef? anyInstanceRef = null;
            ITargetRef? upstreamReferenceTarget = null;
            // remove previously generated mc data instances and collect the upstream reference targets of the remaining ones
            foreach (IMcDataInstance dataInstance in mcSupportData.McVariableInstances.Concat(mcSupportData.McParameterInstances).ToList())
            {
                if (dataInstance.GetCustomStringAttributeValue(GeneratorAttributeName) == GeneratorIdentifier)
                {
                    dataInstance.Delete();
                }
                else
                {
                    // The target is recorded only when the whole chain exists: flat map entry,
                    // then upstream instance ref, then its target. A kept instance with a broken
                    // chain does not stop a new instance from being generated for its data
                    // prototype.
                    if (dataInstance.FlatMapEntryRef.TryGet(ref flatInstanceDescriptor) && flatInstanceDescriptor != null && flatInstanceDescriptor.UpstreamReferenceIref.TryGet(ref anyInstanceRef) && anyInstanceRef != null && anyInstanceRef.TargetRef.TryGet(ref upstreamReferenceTarget))
                    {
                        flatMapUpstreamReferenceTargets.Add(upstreamReferenceTarget);
                        if (dataInstance.Category.Value == "COM_AXIS")
                        {
                            // Kept COM_AXIS instances are recorded so that curve-like parameters
                            // can also point to shared axes that were defined by hand.
                            dataMappingTargetToCalprmAxisLocalParameterRefs[upstreamReferenceTarget] = dataInstance;
                        }
                    }
                }
            }
            // gather flat instance descriptors
            IDictionary<IAutosarDataPrototype, IFlatInstanceDescriptor> dataElementToFlatInstanceDescriptors = new Dictionary<IAutosarDataPrototype, IFlatInstanceDescriptor>();
            ISet<IAutosarDataPrototype> orphanedDataPrototypes = new HashSet<IAutosarDataPrototype>();
            // This loop gives every static and constant memory an entry in
            // dataElementToFlatInstanceDescriptors, either an existing descriptor or a new one
            // created below. That is why the indexer lookups in the generation loops cannot miss.
            foreach (IAutosarDataPrototype dataElement in internalBehavior.StaticMemorys.Cast<IAutosarDataPrototype>().Concat(internalBehavior.ConstantMemorys))
            {
                IList<IFlatInstanceDescriptor> flatInstanceDescriptors = new List<IFlatInstanceDescriptor>();
                foreach (ElementReference elementReference in dataElement.GetReferencingElements())
                {
                    if (elementReference.Element is IFlatInstanceDescriptor fid)
                        flatInstanceDescriptors.Add(fid);
                }
                if (flatInstanceDescriptors.Count == 0)
                {
                    orphanedDataPrototypes.Add(dataElement);
                }
                else
                {
                    // If a memory is referenced by several descriptors, the first one found is
                    // used and a message names it.
                    dataElementToFlatInstanceDescriptors[dataElement] = flatInstanceDescriptors[0];
                    if (flatInstanceDescriptors.Count > 1)
                    {
                        VariableDescriptionServicesMessages.MultipleFlatInstanceDescriptorsForDataElement(dataElement, flatInstanceDescriptors[0]).Submit();
                    }
                }
            }
            // create flatmap with entries for all into the swc used variables and parameters that are not already in it
            if (orphanedDataPrototypes.Count > 0)
            { 
                // The owner of the internal behavior is taken as the software component whose
                // short name goes into the generated names.
                IIdentifiable swc = (IIdentifiable)((IBaseElement)internalBehavior).Owner;
                string flatMapName = $"FlatMap_{swc.ShortName.Value}_{internalBehavior.ShortName.Value}";
                IARPackage package = internalBehavior.OwningPackage;
                // The flat map is found by its generated name, so repeated runs add to one map
                // instead of creating new ones. SingleOrDefault throws if the package holds more
                // than one element with that name.
                IFlatMap? flatMap = package.Elements.SingleOrDefault(e => e.ShortName.Value == flatMapName) as IFlatMap;
                if (flatMap == null)
                {
                    flatMap = package.Elements.AddNewFlatMap(false);
                    flatMap.ShortName.Set(flatMapName); 
                }       
                foreach (IAutosarDataPrototype dataPrototype in orphanedDataPrototypes)
                {
                    IFlatInstanceDescriptor newFlatInstanceDescriptor = flatMap.Instances.AddNew(false);
                    string memoryType = dataPrototype is IVariableDataPrototype ? "StaticMemory" : "ConstantMemory";
                    newFlatInstanceDescriptor.ShortName.Set($"{swc.ShortName.Value}_{internalBehavior.ShortName.Value}_{memoryType}_{dataPrototype.ShortName.Value}");
                    // Each new descriptor points to its data prototype through an instance ref
                    // whose context is the internal behavior. The short name has the same form as
                    // the McDataInstance short name built in GenerateDataElement.
                    newFlatInstanceDescriptor.UpstreamReferenceIref.SetNew(false).TargetRef.Set(dataPrototype);
                    newFlatInstanceDescriptor.UpstreamReferenceIref.Value.ContextElementRef.Add(internalBehavior);
                    dataElementToFlatInstanceDescriptors[dataPrototype] = newFlatInstanceDescriptor;
                }
            }
            // create mc data instances for variables not in flatMapUpstreamReferenceTargets
            foreach (IVariableDataPrototype dataElement in internalBehavior.StaticMemorys)
            {
                if (dataElement.IsCalibratableOrMeasurable())
                {
                    // A memory that is already the upstream target of a kept instance is skipped,
                    // so the hand-made instance is not duplicated.
                    if (!flatMapUpstreamReferenceTargets.Contains(dataElement))
                    {
                        var dataInstance = mcSupportData.McVariableInstances.AddNew(foldOutShortNameSchema: false);
                        // If GenerateDataElement fails, it deletes the instance that was just
                        // added, so no empty instance is left.
                        GenerateDataElement(dataElement, dataInstance, internalBehavior, dataElementToFlatInstanceDescriptors[dataElement]);
                    }
                }
            }
            // create mc data instances for parameters not in flatMapUpstreamReferenceTargets
            // also collect dataMappingTargetToCalprmAxisLocalParameterRefs
            foreach (IParameterDataPrototype dataElement in internalBehavior.ConstantMemorys)
            {
                if (dataElement.IsCalibratableOrMeasurable())
                {
                    if (!flatMapUpstreamReferenceTargets.Contains(dataElement))
                    {
                        var dataInstance = mcSupportData.McParameterInstances.AddNew(foldOutShortNameSchema: false);
                        var generated = GenerateDataElement(dataElement, dataInstance, internalBehavior, dataElementToFlatInstanceDescriptors[dataElement]);
                        if (generated && dataInstance.Category.Value == "COM_AXIS")
                        {
                            // Add cannot hit a duplicate key. The keys stored from kept instances
                            // are all in flatMapUpstreamReferenceTargets, and this element is not
                            // in that set.
                            dataMappingTargetToCalprmAxisLocalParameterRefs.Add(dataElement, dataInstance);
                        }
                    }
                }
            }
            // for curve like parameter instances, resolve calprm axis set references to values just generated 
            foreach (IMcDataInstance parameterInstance in mcSupportData.McParameterInstances)
            {
                if (CurveLikeAdtCategories.Contains(parameterInstance.Category.Value))
                {
                    // Single throws unless the copied resulting properties hold exactly one
                    // conditional variant.
                    ISwDataDefPropsConditional props = parameterInstance.ResultingProperties.Value.SwDataDefPropsVariants.Single();
                    ISwCalprmAxisSet? swCalprmAxisSet = props.SwCalprmAxisSet.Value;
                    if (swCalprmAxisSet != null)
                    {
                        foreach (ISwCalprmAxis calprmAxis in swCalprmAxisSet.SwCalprmAxis)
                        {
                            if (calprmAxis.Category.Value == CalprmAxisCategoryEnum.COM_AXIS)
                            {
                                if (calprmAxis.SwAxisGrouped.Value is ISwAxisGrouped swAxisGrouped)
                                {
                                    // The reference is resolved at once, because target resolution
                                    // is delayed for the whole run and the instances it may point
                                    // to were only just created.
                                    swAxisGrouped.ArParameter.Value?.LocalParameterRef.ForceResolve();
                                    var target = swAxisGrouped.ArParameter.Value?.LocalParameterRef.Value;
                                    if (target == null)
                                    {
                                        VariableDescriptionServicesMessages.CalprmAxisLocalParameterRefMissing(parameterInstance).Submit();
                                    }
                                    else
                                    {
                                        // The same message is given whether the axis names no
                                        // parameter or names a parameter that has no COM_AXIS
                                        // instance.
                                        if (!dataMappingTargetToCalprmAxisLocalParameterRefs.TryGetValue(target, out var instance))
                                        {
                                            VariableDescriptionServicesMessages.CalprmAxisLocalParameterRefMissing(parameterInstance).Submit();
                                        }
                                        else
                                        {
                                            swAxisGrouped.McDataInstanceRef.Set(instance);                                            
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the symbol name, an optional symbol name pattern and an offset. They are taken
        /// from the A2L_SYMBOL_LINK custom string attribute, split at spaces, and the last token
        /// must be an integer offset. "sym 4" gives ("sym", null, 4). "sym x 0" gives ("sym", "sym
        /// x", 0), where the pattern is every token except the last. "sym x 4" gives ("sym", null,
        /// 0) and a message, because a pattern and an offset are not allowed together. If the
        /// attribute is missing or invalid, the result is the short name, null and 0.
        /// </summary>
        private (string, string?, int) GetSymbolName(IAutosarDataPrototype dataElement)
        {
            string symbolName = dataElement.ShortName.Value;
            string? symbolNamePattern = null;
            int symbolOffset = 0;

            var symbolLinkValue = dataElement.GetCustomStringAttributeValue("A2L_SYMBOL_LINK");
            if (symbolLinkValue != null)
            {
                string[] parts = symbolLinkValue.Split(' ');
                // When parsing fails, TryParse sets symbolOffset to 0. When there are fewer than
                // two parts, the parse is skipped and the offset keeps its initial value of 0.
                if (parts.Length < 2 || !int.TryParse(parts.Last(), out symbolOffset))
                {
                    VariableDescriptionServicesMessages.InvalidA2lSymbolLinkCustomStringAttribute(dataElement).Submit();
                }
                else
                {
                    symbolName = parts[0];
                    if (parts.Length > 2)
                    {
                        if (symbolOffset != 0)
                        {
                            symbolOffset = 0;
                            VariableDescriptionServicesMessages.A2lSymbolLinkCustomPatternAndOffsetNotSupported(dataElement).Submit();
                        } 
                        else
                        {
                            symbolNamePattern = string.Join(" ", parts, 0, parts.Length - 1);
                        }
                    }
                }
            }

            return (symbolName, symbolNamePattern, symbolOffset);
        }

        /// <summary>
        /// Follows TYPE_REFERENCE links until a type with any other category is reached, and
        /// returns that category, for example VALUE behind two levels of reference.
        /// </summary>
        private string GetResultingIdtCategory(IImplementationDataTypeContent idt)
        {
            while (idt.Category.Value == "TYPE_REFERENCE")
            {
                idt = idt.GetTypeReference();
            }
            return idt.Category.Value;
        }

        /// <summary>
        /// Fills one instance from its type helper, then recurses into its sub-elements. The
        /// hierarchy lists the component names from the root down and is empty only for the root
        /// call. For any element other than the root, the symbol name pattern is derived by marking
        /// that path in the root's type description.
        /// </summary>
        private void ConfigureDataInstance(IMcDataInstance elementInstance, DataTypeHelper elementHelper, DataTypeHelper rootElementHelper, XmlDocument rootTypeInfo, string[] hierarchy, string? shortName = null, string? symbolName = null, string? symbolNamePattern = null, bool isArrayElement = false)
        {
            string elementName = elementHelper.ImplementationDataType.ShortName.Value;

            elementInstance.ShortName.Set(ElementNameHelper.ShortenBswName(shortName ?? elementName));

            ISwDataDefPropsHelper resultingProps = elementHelper.GetResultingSwDataDefProps();

            elementInstance.SetResultingPropertiesCopy(resultingProps);
            // The category comes from the implementation type after type references are resolved.
            // Axis-carrying application types overwrite it further down.
            elementInstance.Category.Set(GetResultingIdtCategory(elementHelper.ImplementationDataType));
            elementInstance.Symbol.Set(symbolName ?? (isArrayElement ? "[0]" : elementName));

            // an array element is marked by the index part of all dimensions of its array ("[0][0]"), which the type description
            // holds in one typedef; the elements of its inner dimensions add nothing
            string part = isArrayElement ? string.Concat(Enumerable.Repeat("[0]", 1 + elementHelper.ArraySizes.Count())) : elementName;
            // Recursive calls always receive a non-empty hierarchy, because the root call appends
            // its own part. So Last is only reached with at least one entry. For example, the
            // element of an int[3][4] is marked once as "[0][0]", and its inner elements reuse
            // that same path.
            var elementHierarchy = isArrayElement && hierarchy.Last().StartsWith("[") ? hierarchy : hierarchy.Concat(Enumerable.Repeat(part, 1)).ToArray();

            // At the root the hierarchy is empty, so only a pattern that came from the symbol link
            // is set there.
            if (symbolNamePattern == null && hierarchy.Length > 0)
            {
                var typeInfoClone = ComponentMarkingUtilities.MarkComponent(rootTypeInfo, elementHierarchy, 0);
                symbolNamePattern = VariableCalculation.GenerateAdressFormula(typeInfoClone);
            }

            if (symbolNamePattern != null)
            {
                elementInstance.SymbolNamePattern.Set(symbolNamePattern);
            }

            // Categories such as CURVE or MAP take the application type's category. Recursion
            // stops here: these instances get no array size and no sub-elements.
            bool isCompositeWithAxes = AxisCarryingAdtCategories.Contains(elementHelper.ApplicationDataType?.Category?.Value);
            if (isCompositeWithAxes && elementHelper.ApplicationDataType != null)
            {
                if (elementHelper.ApplicationDataType.Category != null)
                {
                    elementInstance.Category.Set(elementHelper.ApplicationDataType.Category.Value);
                }
                
                return;
            }

            bool isArray = elementHelper.Category == "ARRAY";

            if (isArray)
            {
                // Only the outer dimension's size is stored on this instance. Inner dimensions
                // show up in the sub-element instances.
                uint arraySize = elementHelper.ArraySizes.First().ArraySize;
                elementInstance.ArraySize.Set(arraySize);
            }

            foreach (DataTypeHelper subElementHelper in elementHelper.SubElements)
            {
                // A sub-element without an implementation type is skipped with a message that
                // names both it and the root data prototype. Its siblings are still generated.
                if (subElementHelper.ImplementationDataType == null)
                {
                    VariableDescriptionServicesMessages.McDataGenerationMissingIdtAtSubElement(subElementHelper.AutosarDataPrototype, rootElementHelper.AutosarDataPrototype).Submit();
                    continue;
                }

                IMcDataInstance subElementInstance = elementInstance.SubElements.AddNew(foldOutShortNameSchema: false);
                // isArray is passed down so that the direct children of an array are configured as
                // array elements, with "[0]" symbols and an index path.
                ConfigureDataInstance(elementInstance: subElementInstance, elementHelper: subElementHelper, rootElementHelper: rootElementHelper, rootTypeInfo: rootTypeInfo, hierarchy: elementHierarchy, shortName: null, symbolName: null, symbolNamePattern: null, isArrayElement: isArray);
            }
        }

        /// <summary>
        /// Returns false, after deleting the instance the caller just added, when no implementation
        /// data type can be found. Otherwise it configures the instance tree and returns true. A
        /// true result is what allows the caller to record COM_AXIS parameter instances.
        /// </summary>
        private bool GenerateDataElement(IAutosarDataPrototype dataPrototype, IMcDataInstance mcDataInstance, IInternalBehavior internalBehavior, IFlatInstanceDescriptor flatInstanceDescriptor)
        {
            IIdentifiable swc = (IIdentifiable)((IBaseElement)internalBehavior).Owner;
            string memoryType = dataPrototype is IVariableDataPrototype ? "StaticMemory" : "ConstantMemory";
            string shortName = $"{swc.ShortName.Value}_{internalBehavior.ShortName.Value}_{memoryType}_{dataPrototype.ShortName.Value}";
            // for A2L generation data types of the SwDataDefPropsVariants must be set, which they usually are for variable or parameter but not for the DataPrototypes of PerInstanceMemories which may be referenced by the flat instance descriptors
            var dataTypeHelper = new DataTypeHelper(dataPrototype, internalBehavior, true);
            if (dataTypeHelper.ImplementationDataType == null)
            {
                VariableDescriptionServicesMessages.McDataGenerationMissingIdt(dataPrototype).Submit();
                mcDataInstance.Delete();
                return false;
            }
            var (symbolName, symbolNamePattern, symbolOffset) = GetSymbolName(dataPrototype);
            
            bool isComposite = IsDataTypeComposite(dataTypeHelper);

            // A custom pattern and an offset from the symbol link both apply only to non-composite
            // types. For structures they are dropped with a message, and the generated hierarchy
            // patterns are used instead.
            if (symbolNamePattern != null && isComposite)
            {
                VariableDescriptionServicesMessages.A2lSymbolLinkCustomPatternForCompositeNotSupported(dataPrototype).Submit();
                symbolNamePattern = null;
            }

            if (symbolOffset != 0 && isComposite)
            {
                VariableDescriptionServicesMessages.A2lSymbolLinkOffsetForCompositeNotSupported(dataPrototype).Submit();
                symbolOffset = 0;
            }

            // The type description gives the root typedef the resolved symbol name, so the address
            // formulas for sub-elements start from that symbol.
            XmlDocument typeInfo = VariableDescriptionCreator.GenerateTypeInfo((IImplementationDataType)dataTypeHelper.ImplementationDataType);
            ((XmlElement?)typeInfo.SelectSingleNode("/Typedef"))?.SetAttribute("SymbolName", symbolName);

            ConfigureDataInstance(elementInstance: mcDataInstance, elementHelper: dataTypeHelper, rootElementHelper: dataTypeHelper, rootTypeInfo: typeInfo, hierarchy: [], shortName: shortName, symbolName: symbolName, symbolNamePattern: symbolNamePattern);
            mcDataInstance.FlatMapEntryRef.Set(flatInstanceDescriptor);

            // This marker is what allows the next run to find this instance and delete it.
            mcDataInstance.AddCustomStringAttribute(GeneratorAttributeName, GeneratorIdentifier);

            // Set after ConfigureDataInstance, so it replaces any pattern set there. Symbol "sym"
            // with offset 4 gives the pattern "sym + OFFSET{4}" and the attribute value "4".
            if (symbolOffset != 0)
            {
                mcDataInstance.SymbolNamePattern.Set($"{symbolName} + OFFSET{{{symbolOffset}}}");
                mcDataInstance.AddCustomStringAttribute(SymbolLinkOffsetAttributeName, symbolOffset.ToString());
            }
            return true;
        }

        /// <summary>
        /// A type counts as composite only if its implementation type is composite and it is
        /// neither array-like nor axis-carrying. This test reads the direct implementation category
        /// without following type references.
        /// </summary>
        private bool IsDataTypeComposite(DataTypeHelper dataTypeHelper)
        {
            bool isCurveLike = AxisCarryingAdtCategories.Contains(dataTypeHelper.ApplicationDataType?.Category?.Value);
            bool isArrayLike = ArrayLikeAdtCategories.Contains(dataTypeHelper.ApplicationDataType?.Category?.Value) || dataTypeHelper.ImplementationDataType.Category.Value == "ARRAY";
            bool isComposite = !isArrayLike && !isCurveLike && dataTypeHelper.ImplementationDataType.IsComposite();

            return isComposite;
        }
    }
}
