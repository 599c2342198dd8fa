namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation
{
    /// <summary>
    /// Defines the target byte order.
    /// </summary>
    public enum TargetByteOrder : byte
    {
        /// <summary>
        /// Most significant byte first.
        /// </summary>
        MsbFirst = 0,

        /// <summary>
        /// Most significant byte last.
        /// </summary>
        MsbLast = 1,

        /// <summary>
        /// Most significant word first, most significant byte last.
        /// </summary>
        MswFirstMsbLast = 2,

        /// <summary>
        /// Most significant word last, most significant byte first.
        /// </summary>
        MswLastMsbFirst = 3
    }
}
