namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import
{
    using System;

    /// <summary>
    /// Defines different element types when converting A2l.
    /// </summary>
    public enum ElementType
    {
        /// <summary>
        /// Unit.
        /// </summary>
        Unit,

        /// <summary>
        /// Compu method.
        /// </summary>
        CompuMethod,

        /// <summary>
        /// Data constraint.
        /// </summary>
        DataConstraint,

        /// <summary>
        /// Record layout.
        /// </summary>
        RecordLayout,

        /// <summary>
        /// Primitive data type.
        /// </summary>
        ApplicationPrimitiveDataType,

        /// <summary>
        /// Array data type.
        /// </summary>
        ApplicationArrayDataType,

        /// <summary>
        /// Implementation data type.
        /// </summary>
        ImplementationDataType,

        /// <summary>
        /// Function.
        /// </summary>
        Function,

        /// <summary>
        /// Group.
        /// </summary>
        Group,

        /// <summary>
        /// DataTypeMappingSet.
        /// </summary>
        DataTypeMappingSet,

        /// <summary>
        /// SwAxisType.
        /// </summary>
        SwAxisType,

        /// <summary>
        /// AliasNameSet.
        /// </summary>
        AliasNameSet,

        /// <summary>
        /// Flat map.
        /// </summary>
        FlatMap,

        /// <summary>
        /// Physical Dimension.
        /// </summary>
        PhysicalDimension
    }
}
