using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// An Error message indicating that the map file parser does not match.
    /// </summary>
    public class ErrMapFileParserNotMatchMessage : RawMessage
    {
        /// <summary>
        /// Constructs an error message indicating that the map file parser does not match.
        /// </summary>
        public ErrMapFileParserNotMatchMessage() :
            base(Severity.Error) 
        {
           	// Takes no parameters; code 1008 alone identifies the parser mismatch.
           	this.Initialize(); 
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1008; 
			// None, shared with the parser messages 1005 and 1007.
			this.DialogFormat = DialogFormat.None; 
		}    
    }
}
