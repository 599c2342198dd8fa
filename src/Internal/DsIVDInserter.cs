/*
 * Inserts one variable description into a file through a COM insert converter and connects the
 * converter's events only for the length of that call. Insert creates a progress sink only when
 * both a progress bar and status text were given, always advises a local user-error sink, and
 * switches TORNETEC_ROOT to the application's Bin folder around the converter call. Its finally
 * block undoes each of these steps. Unlike the import and export wrappers, this class does not
 * implement the UI interfaces and does not keep the error sink after the call.
 */
using System;
using System.Windows.Forms;

using torneTec.SystemDesk.Core;
using System.Runtime.InteropServices.ComTypes;
using ComTypes = System.Runtime.InteropServices.ComTypes;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VDConverterManager;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
	/// <summary>
	/// InsertConverterWrapper wrappes the insert functionality of the Insert Converter,
	/// </summary>
	public class InsertConverterWrapper
	{
		#region Private Fields

		private IVDInsertConverter inserter = null;
		private torneTec.Common.VDConverterManager.IVDImportExportOptions options = null;
        private VariableDescription varDescription;

        private string file = "";

        private int result;

        /// <summary>
        /// Both must be non-null for progress events to be connected; if either is missing, Insert
        /// runs without a progress connection point.
        /// </summary>
        private IProgressBar progressbar = null;
        private ITextStrip statusText = null;
        /// <summary>
        /// The TORNETEC_ROOT value saved before the converter call and written back afterwards.
        /// </summary>
        private string torneTec_ROOT = null;
        
		#endregion

		/// <summary>
        /// Gets the wrapped inserter's result.
		/// </summary>
		public int Result
		{
            get { return this.result; }
		}

		#region Constructing

        public InsertConverterWrapper(VariableDescription varDescription,
            IVDInsertConverter inserter, IVDImportExportOptions options, string file, IProgressBar progressbar, ITextStrip statusText)
		{
            this.varDescription = varDescription;
			this.inserter = inserter;
            this.options = options;
            this.file = file;
            this.progressbar = progressbar;
            this.statusText = statusText;
		}

		#endregion

		#region Converter Facade
        /// <summary>
        /// Passing true saves TORNETEC_ROOT and sets it to the application root followed by \Bin.
        /// Passing false writes the saved value back, which deletes the variable if it was unset
        /// before, because SetEnvironmentVariable removes a variable when given null.
        /// </summary>
        private void SwitchTornetecRoot(bool toUseTheDsDDImportExport)
        {
            if (toUseTheDsDDImportExport)
            {
                torneTec_ROOT = System.Environment.GetEnvironmentVariable("TORNETEC_ROOT");
                System.Environment.SetEnvironmentVariable("TORNETEC_ROOT", torneTec.SystemDesk.Core.EnvironmentManager.ApplicationRoot + "\\Bin");
            }
            else
            {
                System.Environment.SetEnvironmentVariable("TORNETEC_ROOT", torneTec_ROOT);
            }
        }
		/// <summary>
		/// Returns true only when the converter's Insert completes without throwing. With
		/// submitMessages true, a converter failure becomes submitted messages: user error info
		/// from the converter goes through ConverterWrapperMessage.CreateMessages. Any other case,
		/// including a converter without ISupportErrorInfo, yields a generic message with the
		/// exception text. Failures while wiring events are submitted whether or not submitMessages
		/// is set.
		/// </summary>
		public bool Insert (bool submitMessages)
		{
            ComTypes.IConnectionPoint progressBarConnectionPoint = null;
            ComTypes.IConnectionPoint errorConnectionPoint = null;
            ImportExportEventSink importExportEvents = null;
            // The -1 cookies and rootSwitched record how far setup got, so the finally block
            // undoes only the steps that completed.
            int errorCookie = -1;
            int progressBarEventSinkCookie = -1;
            bool rootSwitched = false;

            bool retVal = true;

            try
            {
                if (this.progressbar != null && this.statusText != null)
                {
                    importExportEvents = new ImportExportEventSink(this.progressbar, this.statusText);
                }
                // The error sink exists only for this call, so its messages are not available to
                // callers afterwards.
                UserErrorMessagesEventSink userErrorMessagesEventSink = new UserErrorMessagesEventSink(submitMessages);
                // The inserter must be a COM connection point container; otherwise cpc is null and
                // the error FindConnectionPoint call throws into the outer catch.
                ComTypes.IConnectionPointContainer cpc =
                            inserter as ComTypes.IConnectionPointContainer;

                Guid eventGuid;
                // This is skipped when a progress target is missing, which leaves
                // progressBarConnectionPoint null so the finally block does not unadvise it.
                if (importExportEvents != null)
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
                errorConnectionPoint.Advise(userErrorMessagesEventSink, out errorCookie);

                // The root is switched only after event wiring succeeds and is flagged at once, so
                // the finally block restores it only if it changed.
                SwitchTornetecRoot(true);
                rootSwitched = true;
                try
                {
                    inserter.Insert(varDescription, Helpers.GetAbsoluteFileName(this.file), this.options);
                }
                catch (Exception insertException)
                {
                    retVal = false;
                    // With submitMessages false, a converter failure is reported only through the
                    // return value.
                    if (submitMessages)
                    {
                        if (this.inserter is ISupportErrorInfo)
                        {
                            IErrorInfo errorInfo = null;
                            PInvokeHelper.GetErrorInfo(out errorInfo);
                            if (errorInfo is CmnDSErrorServicesInterfacesLib.IDsUserErrorInfo)
                            {
                                List<CmnDSErrorServicesInterfacesLib.IDsUserErrorInfo> userErrorInfos = new List<CmnDSErrorServicesInterfacesLib.IDsUserErrorInfo>();
                                userErrorInfos.Add(errorInfo as CmnDSErrorServicesInterfacesLib.IDsUserErrorInfo);
                                List<RawMessage> messages = ConverterWrapperMessage.CreateMessages(userErrorInfos);
                                foreach (RawMessage message in messages)
                                {
                                    message.Submit();
                                }
                            }
                            else
                            {
                                new ErrConverterUnknownMessage(insertException.Message).Submit();
                            }
                        }
                        else
                        {
                            new ErrConverterUnknownMessage(insertException.Message).Submit();
                        }
                    }
                }
            }
            catch (Exception err)
            {
                retVal = false;

                new ErrConverterUnknownMessage(err.Message).Submit();
            }
            finally
            {
                // The environment is restored first, then the progress sink is closed and the
                // connection points are unadvised, each only if its setup step completed.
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
	}
}
