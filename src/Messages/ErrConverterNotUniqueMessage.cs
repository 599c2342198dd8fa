using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// An Error message indicating that the converter for the desired conversion is not unique.
    /// </summary>
    public class ErrConverterNotUniqueMessage : RawMessage
    {
        /// <summary>
        /// Constructs an error message indicating that the converter for the desired conversion is not unique.
        /// </summary>
        /// <param name="ImportExportType">The file format type.</param>
        public ErrConverterNotUniqueMessage(string ImportExportType):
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
			// Code 1003 under 95/600 identifies the not-unique case.
			this.MessageCode = 1003; 
			// Plain, unlike the not-defined and no-filter errors, which combine the link flags.
			this.DialogFormat = DialogFormat.Plain; 
		}    
    }
}
