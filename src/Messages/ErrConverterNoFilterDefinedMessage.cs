using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// An Error message indicating that no filter is defined for the desired conversion.
    /// </summary>
    public class ErrConverterNoFilterDefinedMessage : RawMessage
    {
        /// <summary>
        /// Constructs an error message indicating that no filter is defined for the desired conversion.
        /// </summary>
        /// <param name="ImportExportType">The file format type.</param>
        public ErrConverterNoFilterDefinedMessage(string ImportExportType):
            base(Severity.Error) 
        {
           	// Initialize sets the module and code first. The import/export type is then the single
           	// parameter.
           	Initialize(); 
            this.AddParameter(ImportExportType);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1001; 
			// DialogFormat is a flag set; this message combines EntityLink and EntityCommandLink.
			this.DialogFormat = DialogFormat.EntityLink |  DialogFormat.EntityCommandLink; 
		}    
    }
}
