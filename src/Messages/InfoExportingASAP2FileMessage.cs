/*
 * Builds an Information message with module 95/600, code 1021 and plain dialog format, holding a
 * file name and a URI.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class InfoExportingASAP2FileMessage : RawMessage
    {
        public InfoExportingASAP2FileMessage(string fileName, string uri) :
            base(Severity.Information)
        {
            this.Initialize();
            // File name and URI are passed together in one two-argument call.
            this.AddParameter(fileName, uri);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices";
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1021; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
