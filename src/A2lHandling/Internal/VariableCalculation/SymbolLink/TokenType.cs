namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.VariableCalculation.SymbolLink
{
    /// <summary>
    /// A2L Parser token types.
    /// </summary>
    internal enum TokenType
    {
        /// <summary>
        /// None
        /// </summary>
        _NONE_,

        /// <summary>
        /// Undetermined
        /// </summary>
        _UNDETERMINED_,

        /// <summary>
        /// Start symbol
        /// </summary>
        Start,

        /// <summary>
        /// Expression
        /// </summary>
        Expr,

        /// <summary>
        /// Structure
        /// </summary>
        Struct,

        /// <summary>
        /// Symbol
        /// </summary>
        SYMBOL,

        /// <summary>
        /// Array size
        /// </summary>
        ARRAYSIZE,

        /// <summary>
        /// Selection
        /// </summary>
        SELECTION,

        /// <summary>
        /// Structure
        /// </summary>
        STRUCT,

        /// <summary>
        /// Opening bracket
        /// </summary>
        OPENING,

        /// <summary>
        /// Closing bracket
        /// </summary>
        CLOSING,

        /// <summary>
        /// Base type
        /// </summary>
        BASETYPE,

        /// <summary>
        /// Plus
        /// </summary>
        PLUS,

        /// <summary>
        /// Whitespace
        /// </summary>
        WHITESPACE,

        /// <summary>
        /// End of file
        /// </summary>
        EOF
    }
}
