/*
 * Builds an Error message with module 95/600, code 1027 and plain dialog format, holding a map
 * file name and a URL.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    public class ErrMapFileParsingFailedMessage : RawMessage
    {
        public ErrMapFileParsingFailedMessage(string mapFileName, string url) :
            base(Severity.Error)
        {
            this.Initialize();
            // Name and URL are given together in one two-argument AddParameter call.
            this.AddParameter(mapFileName, url);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices";
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1027; 
			this.DialogFormat = DialogFormat.Plain; 
		}
    }
}
