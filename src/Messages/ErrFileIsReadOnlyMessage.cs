using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// Error message indicating that the file is read-only.
    /// </summary>
    public class ErrFileIsReadOnlyMessage : RawMessage
    {
        /// <summary>
        /// Constructs an error message indicating that the file is read-only. 
        /// </summary>
        /// <param name="fileName">The name of the read-only file</param>
        public ErrFileIsReadOnlyMessage(string fileName) : 
            base(Severity.Error)
        {
           	Initialize(); 
            // The file name is the only parameter, added after Initialize has set the module
            // numbers.
            this.AddParameter(fileName); 
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			// Code 1011 under 95/600.
			this.MessageCode = 1011; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
