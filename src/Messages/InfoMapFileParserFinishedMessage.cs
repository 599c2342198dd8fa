/*
 * Builds an Information message with module 95/600 and code 1007 that carries one symbol count
 * given as a string.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    /// <summary>
    /// Information message about finishing map file parsing
    /// </summary>
    public class InfoMapFileParserFinishedMessage : RawMessage
    {
        /// <summary>
        /// Constructs the message
        /// </summary>
        public InfoMapFileParserFinishedMessage(string numSymbols) :
            base(Severity.Information) 
        {
           	Initialize();
            // The count is already text, so the caller formats the number.
            this.AddParameter(numSymbols);
        }

        protected void Initialize() 
		{ 
			this.ModuleName = "VariableDescriptionServices"; 
			this.MainModuleNumber = 95; 
			this.SubModuleNumber = 600; 
			this.MessageCode = 1007; 
			// DialogFormat.None is used here, unlike the plain format of most Information messages
			// shown.
			this.DialogFormat = DialogFormat.None; 
		}    
    }
}
