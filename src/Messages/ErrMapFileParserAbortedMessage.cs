using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// An Error message indicating that map file parsing was aborted.
    /// </summary>
    public class ErrMapFileParserAbortedMessage : RawMessage
    {
        /// <summary>
        /// Constructs an error message indicating that map file parsing was aborted.
        /// </summary>
        public ErrMapFileParserAbortedMessage() :
            base(Severity.Error) 
        {
           	// Takes no parameters; severity and code 1005 are all it carries.
           	Initialize(); 
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1005; 
			// None rather than Plain, as with the parser messages 1007 and 1008.
			this.DialogFormat = DialogFormat.None; 
		}    
    }
}
