/*
 * Builds an Information message with module 95/600 and code 1006 that carries a path and a type
 * string.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// Information message about starting map file parsing
    /// </summary>
    public class InfoMapFileParserStartedMessage : RawMessage
    {
        /// <summary>
        /// Constructs the message
        /// </summary>
        public InfoMapFileParserStartedMessage(string path, string type) :
            base(Severity.Information) 
        {
           	Initialize(); 
            // Path and type go in through two separate calls, so the path is the first parameter
            // and the type the second.
            this.AddParameter(path);
            this.AddParameter(type);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1006; 
			// This is the only Information message shown that uses EntityHyperLink.
			this.DialogFormat = DialogFormat.EntityHyperLink; 
		}    
    }
}
