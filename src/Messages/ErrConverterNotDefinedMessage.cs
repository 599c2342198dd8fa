using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// An Error message indicating that no converter is defined for the desired conversion.
    /// </summary>
    public class ErrConverterNotDefinedMessage : RawMessage
    {
        /// <summary>
        /// Constructs an error message indicating that no converter is defined for the desired conversion.
        /// </summary>
        /// <param name="ImportExportType">The file format type.</param>
        public ErrConverterNotDefinedMessage(string ImportExportType):
            base(Severity.Error) 
        {
           	// Called first, so module numbers 95/600 and code 1002 are set before the type
           	// parameter is added.
           	Initialize(); 
            this.AddParameter(ImportExportType);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1002; 
			// Same two link flags as the no-filter error 1001, which also carries the type as its
			// one parameter.
			this.DialogFormat = DialogFormat.EntityLink | DialogFormat.EntityCommandLink; 
		}    
    }
}
