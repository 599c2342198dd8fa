namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import
{
    using System.Collections.Generic;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.ComputationMethod;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Constraints;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.AsamHdo.Units;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.FlatMap;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.InternalBehavior;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.MeasurementCalibrationSupport;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.McGroups;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.DataDictionary;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses.AnyInstanceRefSubtypes;
    using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.Datatype;

    /// <summary>
    /// Interfaces all functions to access autosar elements during a2l import.
    /// </summary>
    public interface IAutosarAccess
    {
        /// <summary>
        /// Create or return an <see cref="IApplicationPrimitiveDataType"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IApplicationPrimitiveDataType CreateOrGetApplicationDataType(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IApplicationArrayDataType"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IApplicationArrayDataType CreateOrGetApplicationArrayDataType(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="ICompuMethod"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        ICompuMethod CreateCompuMethod(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="ICompuMethod"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        ICompuMethod GetCompuMethod(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IDataPrototype"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IParameterDataPrototype CreateOrGetConstMemory(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IDataConstr"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IDataConstr CreateOrGetDataConstr(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IImplementationDataType"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IImplementationDataType CreateOrGetImplementationDataType(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="ISwRecordLayout"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        ISwRecordLayout CreateOrGetRecordLayout(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IVariableDataPrototype"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IVariableDataPrototype CreateOrGetStaticMemory(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IUnit"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IUnit CreateUnit(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IUnit"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IUnit GetUnit(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IDataTypeMappingSet"/>.
        /// </summary>
        /// <returns>New or corresponding element.</returns>
        IDataTypeMappingSet CreateOrGetDataTypeMappingSet();

        /// <summary>
        /// Gets the <see cref="ISwAxisType"/> with the given name.
        /// Returns null if no axis type with this name exists.
        /// </summary>
        /// <param name="name">Name of the axis.</param>
        /// <returns><see cref="ISwAxisType"/> with the given name.</returns>
        ISwAxisType GetSwAxisType(string name);

        /// <summary>
        /// Create an <see cref="ISwAxisType"/>.
        /// </summary>
        /// <param name="name">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        ISwAxisType CreateSwAxisType(string name);

        /// <summary>
        /// Create or return an <see cref="IAliasNameSet"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IAliasNameSet CreateOrGetAliasNameSet(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IFlatMap"/>.
        /// </summary>
        /// <returns>New or corresponding element.</returns>
        IFlatMap CreateOrGetFlatMap();

        /// <summary>
        /// Create an <see cref="IFlatInstanceDescriptor"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <param name="targetRef">The <see cref="ITargetRef"/>.</param>
        /// <param name="contextElements">The <see cref="IEnumerable{IContextElementRef}"/>.</param>
        void CreateFlatInstanceDescriptor(string a2LShortName, ITargetRef targetRef, IEnumerable<IContextElementRef> contextElements);

        /// <summary>
        /// Get corresponding <see cref="IFlatInstanceDescriptor"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>Corresponding element.</returns>
        IFlatInstanceDescriptor GetFlatInstanceDescriptor(string a2LShortName);

        /// <summary>
        /// Create an <see cref="IPhysicalDimension"/>.
        /// </summary>
        /// <param name="name">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IPhysicalDimension CreatePhysicalDimension(string name);

        /// <summary>
        /// Get an <see cref="IPhysicalDimension"/>.
        /// </summary>
        /// <param name="name">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IPhysicalDimension GetPhysicalDimension(string name);

        /// <summary>
        /// Get corresponding elements for a given short name.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>List of corresponding elements.</returns>
        IEnumerable<IContextElementRef> GetElementFlatMapContext(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IMcGroup"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IMcGroup CreateOrGetMcGroup(string a2LShortName);

        /// <summary>
        /// Create or return an <see cref="IMcFunction"/>.
        /// </summary>
        /// <param name="a2LShortName">Short name of the element.</param>
        /// <returns>New or corresponding element.</returns>
        IMcFunction CreateOrGetMcFunction(string a2LShortName);

        /// <summary>
        /// Get <see cref="IInternalBehavior"/> of a swc or a mcGroup.
        /// </summary>
        /// <param name="a2LShortName">Short name of the mcFunction.</param>
        /// <returns>The <see cref="IInternalBehavior"/>.</returns>
        IInternalBehavior GetInternalBehavior(string a2LShortName);
    }
}
