using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// Error message indicating that no variable description with the given name exists.
    /// </summary>
    public class ErrVariableDescriptionActivateMessage : RawMessage
    {
        /// <summary>
        /// Constructs an error message indicating that no variable description with the given name exists.
        /// </summary>
        /// <param name="VariableDescription">The name of the variable description</param>
        public ErrVariableDescriptionActivateMessage(string VariableDescription) : 
            base(Severity.Error)
        {
            this.Initialize(); 
            // The variable description name is the only parameter, added after Initialize has run.
            this.AddParameter(VariableDescription);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			// Code 1012 under 95/600 identifies this error.
			this.MessageCode = 1012; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
