using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// Warning message indicating that a variable in a Variable Description contains neither a valid
    /// object key nor address information.
    /// </summary>
    public class WarAddressInformationUncompletedMessage : RawMessage
    {
        /// <summary>
        /// Constructs a warning message indicating that a variable contains neither a valid object key nor address information.
        /// </summary>
        public WarAddressInformationUncompletedMessage(string variableName, string symbolName) :
            base(Severity.Warning)
        {
            this.Initialize(); 
            // The variable name is added before the symbol name; keep this order.
            this.AddParameter(variableName);
            this.AddParameter(symbolName);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1013; 
			// EntityHyperLink, shared with the A2L template warning 1010 and the parser start
			// message 1006.
			this.DialogFormat = DialogFormat.EntityHyperLink;
		}
    }
}
