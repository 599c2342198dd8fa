using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// Error message indicating that the license is not available for the variable description services components.
    /// </summary>
    public class ErrLicenseNotAvailableMessage : RawMessage
    {
        /// <summary>
        /// Constructs an error message indicating that the license is not available for the variable description services components.
        /// </summary>
        public ErrLicenseNotAvailableMessage() : 
            base(Severity.Error)
        {
           	// Adds no parameters. The message is fully described by severity Error and code 1009
           	// under 95/600.
           	Initialize(); 
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1009; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
