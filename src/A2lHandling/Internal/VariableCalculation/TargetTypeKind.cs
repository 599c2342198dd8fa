namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation
{
    /// <summary>
    /// Defines the target type kind.
    /// <remarks>Do not change the values. They may be persisted.</remarks>
    /// </summary>
    public enum TargetTypeKind
    {
        /// <summary>
        /// A 8 bit integer.
        /// </summary>
        Int8 = 0,

        /// <summary>
        /// A 8 bit unsigned integer.
        /// </summary>
        UInt8 = 1,

        /// <summary>
        /// A 16 bit integer.
        /// </summary>
        Int16 = 2,

        /// <summary>
        /// A 16 bit unsigned integer.
        /// </summary>
        UInt16 = 3,

        /// <summary>
        /// A 32 bit integer.
        /// </summary>
        Int32 = 4,

        /// <summary>
        /// A 32 bit unsigned integer.
        /// </summary>
        UInt32 = 5,

        /// <summary>
        /// A 32 bit float.
        /// </summary>
        Float32 = 6,

        /// <summary>
        /// A 64 bit float.
        /// </summary>
        Float64 = 7,

        /// <summary>
        /// A boolean type.
        /// </summary>
        Bool = 8,

        /// <summary>
        /// A structural type.
        /// </summary>
        Struct = 9
    }
}
