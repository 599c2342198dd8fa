namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation
{
    /// <summary>
    /// Defines the target alignment.
    /// </summary>
    public enum TargetAlignment : byte
    {
        /// <summary>
        /// Value driven by the <see cref="TargetTypes"/>.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// One byte align.
        /// </summary>
        OneByte = 1,

        /// <summary>
        /// Two bytes align.
        /// </summary>
        TwoBytes = 2,

        /// <summary>
        /// Four bytes align.
        /// </summary>
        FourBytes = 4,

        /// <summary>
        /// Eight bytes align.
        /// </summary>
        EightBytes = 8,

        /// <summary>
        /// Sixteen bytes align.
        /// </summary>
        SixteenBytes = 16
    }
}
