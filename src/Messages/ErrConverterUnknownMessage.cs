using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// An Error message indicating that the converter for the desired conversion is unknown.
    /// </summary>
    public class ErrConverterUnknownMessage : RawMessage
    {
        /// <summary>
        /// Constructs an error message indicating that the converter for the desired conversion is unknown.
        /// </summary>
        /// <param name="ImportExportType">The file format type.</param>
        public ErrConverterUnknownMessage(string ImportExportType) :
            base(Severity.Error) 
        {
           	// Runs before the import/export type is added as the only parameter.
           	Initialize(); 
            this.AddParameter(ImportExportType);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			// Code 1004 under 95/600 identifies the unknown-converter case.
			this.MessageCode = 1004; 
			// Plain format, as for the not-unique error 1003.
			this.DialogFormat = DialogFormat.Plain; 
		}    
    }
}
