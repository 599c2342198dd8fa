/*
 * Runs one import of variable descriptions from a file through a COM import converter and keeps
 * the descriptions the converter returns in ImportedVariableDescriptions. Import follows the same
 * sequence as the export wrapper: it picks progress and text targets, advises the progress and
 * user-error connection points, switches TORNETEC_ROOT to the application's Bin folder, calls the
 * converter, then restores the variable and unadvises in the finally block. Error reporting
 * differs: a failure is recorded as a message string and handled inside the finally block. There,
 * user error info from the converter goes to the error sink, and a generic message is submitted
 * only if the message context holds no error yet.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices.ComTypes;

using torneTec.Common.BasicVarDesc;
using torneTec.Common.VDConverterManager;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using System.Runtime.InteropServices;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
	/// <summary>
	/// ImportConverterWrapper wrappes the import functionality of the Import Converter,
	/// </summary>
	public class ImportConverterWrapper :IProgressBar, ITextStrip, IStatusBarItem
	{
		#region Private Fields

		private IVDImportConverter importer = null;
		private torneTec.Common.VDConverterManager.IVDImportExportOptions options = null;
        /// <summary>
        /// The target collection that is passed to the converter's Import call.
        /// </summary>
        private VariableDescriptions varDescriptions;
        internal UserErrorMessagesEventSink Messages
        {
            get { return this.errorMessagesEventSink; }
        }
        /// <summary>
        /// Set only when the converter's Import returns; if the import throws, it keeps its value
        /// from any earlier call.
        /// </summary>
        private IVDVariableDescriptions importedVariableDescriptions;
        public IVDVariableDescriptions ImportedVariableDescriptions
        {
            get { return this.importedVariableDescriptions; }
        }

        private string file = "";

        /// <summary>
        /// Replaced on every Import call; the finally block forwards the converter's user error
        /// info to it.
        /// </summary>
        private UserErrorMessagesEventSink errorMessagesEventSink;
        private int result; 

        private IProgressBar progressbar = null;
        private ITextStrip statusText = null;
        /// <summary>
        /// The TORNETEC_ROOT value saved by SwitchTornetecRoot(true) and written back by
        /// SwitchTornetecRoot(false).
        /// </summary>
        private string torneTec_ROOT = null;
        
		#endregion

		/// <summary>
        /// Gets the wrapped importer's result.
		/// </summary>
		public int Result
		{
			get { return this.result; }
		}

        /// <summary>
        /// Backing fields that let this instance take the place of a missing progress bar or status
        /// text by recording the values set on it.
        /// </summary>
        private string progressBarName = string.Empty;
        private string text = string.Empty;
        private int position;
        private int maximum;
        private int minimum;
        private int progressValue;
        private int stepSize;
        private bool visible;
        private int width;
        private ProgressBarTextMode progressBarTextMode;
        private bool enable;
        private Color foreColor;
		#region Constructing

		public ImportConverterWrapper (VariableDescriptions varDescriptions,
			IVDImportConverter importer, IVDImportExportOptions options, string file, IProgressBar progressbar, ITextStrip statusText)
		{
            this.varDescriptions = varDescriptions;
			this.importer = importer;
            this.options = options;
            this.file = file;
            this.progressbar = progressbar;
            this.statusText = statusText;
        }

		#endregion

		#region Converter Facade

        /// <summary>
        /// Passing true saves TORNETEC_ROOT and sets it to the application root followed by \Bin.
        /// Passing false writes the saved value back; because SetEnvironmentVariable deletes a
        /// variable when given null, this removes the variable if it was unset before.
        /// </summary>
        private void SwitchTornetecRoot(bool toUseTheDsDDImportExport)
        {
            if (toUseTheDsDDImportExport)
            {
                torneTec_ROOT = System.Environment.GetEnvironmentVariable("TORNETEC_ROOT");
                System.Environment.SetEnvironmentVariable("TORNETEC_ROOT", EnvironmentManager.ApplicationRoot + "\\Bin");
            }
            else
            {
                System.Environment.SetEnvironmentVariable("TORNETEC_ROOT", torneTec_ROOT);                
            }
        }
		/// <summary>
		/// Returns false whenever a step in the try block throws; submitMessages is only passed to
		/// the user-error sink. On success, ImportedVariableDescriptions holds the converter's
		/// result.
		/// </summary>
		public bool Import (bool submitMessages)
		{
			bool retVal = true;
			IConnectionPoint progressBarConnectionPoint = null;
            IConnectionPoint errorConnectionPoint = null;
			ImportExportEventSink importExportEvents = null;
			int errorCookie = -1;
            int progressBarEventSinkCookie = -1;
		    // Keeps the exception text so the finally block can decide, after the catch has run,
		    // what to report.
		    string exceptionMessage = null;
		    bool rootSwitched = false;
			try
			{
				// When both UI targets are given, they are used as is. When only the status text
				// is given, this instance takes the progress role. Otherwise this instance takes
				// the text role and, if no progress bar was given, the progress role too, so both
				// missing gives (this, this).
				if ( this.progressbar != null && this.statusText != null )
				{
                    importExportEvents = new ImportExportEventSink(this.progressbar, this.statusText);
				}
                else if (this.progressbar == null && this.statusText != null)
                {
                    importExportEvents = new ImportExportEventSink(this, this.statusText);
                }
                else
                {
                    importExportEvents = new ImportExportEventSink(this.progressbar ?? this, this);
                }
                this.errorMessagesEventSink = new UserErrorMessagesEventSink(submitMessages);
				// The importer must be a COM connection point container; otherwise cpc is null and
				// FindConnectionPoint throws into the catch.
				IConnectionPointContainer cpc = 
					this.importer as IConnectionPointContainer;

				Guid eventGuid;
				if ( importExportEvents != null )
				{
					System.Attribute guidAttribute = 
						System.Attribute.GetCustomAttribute(typeof(_IVDImportExportEvents), typeof(GuidAttribute));
					eventGuid = new Guid(((GuidAttribute)guidAttribute).Value);
					cpc.FindConnectionPoint(ref eventGuid, out progressBarConnectionPoint);
					progressBarConnectionPoint.Advise(importExportEvents, out progressBarEventSinkCookie);
				}
				System.Attribute guidAttributeValue = 
				System.Attribute.GetCustomAttribute(typeof(CmnDSErrorServicesInterfacesLib._IDsUserErrorMessageEvents), typeof(GuidAttribute));
				eventGuid = new Guid(((GuidAttribute)guidAttributeValue).Value);
				cpc.FindConnectionPoint(ref eventGuid, out errorConnectionPoint);
				errorConnectionPoint.Advise(this.errorMessagesEventSink, out errorCookie);

                // TORNETEC_ROOT is switched only after event wiring succeeds, and the switch is
                // flagged at once so the restore in the finally block matches it.
                SwitchTornetecRoot(true);
                rootSwitched = true;

				// Only the converter call runs with the switched root, and its return value
				// becomes ImportedVariableDescriptions.
				this.importedVariableDescriptions = 
						this.importer.Import(this.varDescriptions, Helpers.GetAbsoluteFileName(this.file),
                        this.options);                
			}
			catch (Exception err)
			{
				// No message is submitted here; reporting waits until the finally block.
				exceptionMessage = err.Message;
				retVal = false;
			}
			finally
			{
                // Reporting runs before the environment is restored and the connection points are
                // unadvised. If the importer supports ISupportErrorInfo, the current COM error
                // object is fetched, and a user error info is passed to the sink's OnMessage.
                if (this.result != 0 || !string.IsNullOrEmpty(exceptionMessage))
                {
                    if (this.importer is ISupportErrorInfo)
                    {
                        IErrorInfo errorInfo = null;
                        PInvokeHelper.GetErrorInfo(out errorInfo);
                        CmnDSErrorServicesInterfacesLib.IDsUserErrorInfo userErrorInfo = errorInfo as
                            CmnDSErrorServicesInterfacesLib.IDsUserErrorInfo;
                        if (userErrorInfo != null)
                        {
                            retVal = false;
                            this.errorMessagesEventSink.OnMessage(userErrorInfo);
                        }
                    }
                    // A generic message with the exception text is submitted only when the message
                    // context from MessageForwarder.GetContextMessage has no error yet, so the
                    // text is added only when nothing else was reported as an error.
                    bool anyError = MessageForwarder.GetContextMessage().AnyError;
                    if (!string.IsNullOrEmpty(exceptionMessage) && !anyError)
                    {
                        new ErrConverterUnknownMessage(exceptionMessage).Submit();
                    }
                }

				// The environment is restored first, then the progress sink is closed and each
				// connection point is unadvised, but only for the steps whose cookie or flag shows
				// they completed.
				if (rootSwitched)
				{
					SwitchTornetecRoot(false);
				}
				
                if (importExportEvents != null)
                {
                    importExportEvents.Close();
                }
                if (errorConnectionPoint != null && errorCookie != -1)
                {
                    errorConnectionPoint.Unadvise(errorCookie);
                }
                if (progressBarConnectionPoint != null && progressBarEventSinkCookie != -1)
                {
                    progressBarConnectionPoint.Unadvise(progressBarEventSinkCookie);
                }
			}
			return retVal;
		}
		#endregion
        #region IProgressBar Members

        public int Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                this.maximum = value;
            }
        }

        public int Minimum
        {
            get
            {
                return this.minimum;
            }
            set
            {
                this.minimum = value;
            }
        }

        public int ProgressValue
        {
            get
            {
                return this.progressValue;
            }
            set
            {
                this.progressValue = value;
            }
        }

        /// <summary>
        /// Restores a 0 to 100 range with progress at the start.
        /// </summary>
        public void Reset()
        {
            this.maximum = 100;
            this.minimum = 0;
            this.progressValue = 0;
        }


        public void Step()
        {
        }

        public int StepSize
        {
            get
            {
                return this.stepSize;
            }
            set
            {
                this.stepSize = value;
            }
        }

        public ProgressBarTextMode TextMode
        {
            get
            {
                return this.progressBarTextMode;
            }
            set
            {
                this.progressBarTextMode = value;
            }
        }

        #endregion

        #region IStatusBarItem Members

        public string Name
        {
            get
            {
                return this.progressBarName;
            }
            set
            {
                this.progressBarName = value;
            }
        }

        public int Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                this.visible = value;
            }
        }

        public int Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.enable;
            }
            set
            {
                this.enable = value;
            }
        }

        #endregion

        #region ITextStrip Members

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        public Color ForeColor
        {
            get
            {
                return this.foreColor;
            }
            set
            {
                this.foreColor = value;
            }
        }

        #endregion

        #region IStatusBarItem Members


        public event EventHandler ItemDoubleClick;

        #endregion
    }
}
