/*
 * Turns a tree of IDsUserErrorInfo records into a matching tree of RawMessage objects. The
 * single-record CreateMessages makes the root message and one child per direct sub error, and
 * CreateSubMessages recurses for every deeper level, so the message tree has the same shape as the
 * error tree. The list overload applies this to each top-level record in order. Each node is
 * filled by the constructor: module names and numbers come from the modules table, the code from
 * MessageID, the severity from errorTypes, and the parameters from the record's Parameters object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Core;
using torneTec.CmnDSErrorServicesInterfacesLib;
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Messages
{
    internal class ConverterWrapperMessage: RawMessage
    {
        /// <summary>
        /// Each key is matched as a substring of the record's module name, and the value holds the
        /// main module number at index 0 and the sub module number at index 1.
        /// </summary>
        private static readonly Dictionary<string, int[]> modules = new Dictionary<string, int[]>
            {
                {"CmnDSA2LVDConverter", new int[]{20, 60}},
                {"CmnDSSDFVDConverter", new int[]{20, 71}},
                {"CmnDSVDA2LConverter", new int[]{2, 180}},
                {"CmnDSBasicVarDesc", new int[]{2, 150}},
                {"CmnDSDBVarDesc", new int[]{2, 160}},
                {"CmnDSVXFConverter", new int[]{2, 20}}
            };

        /// <summary>
        /// Both Hint and Information map to Severity.Information; any type missing from this table
        /// is handled by SetErrorType.
        /// </summary>
        private static readonly Dictionary<DsUserErrorTypeConstant, Severity> errorTypes = new Dictionary<DsUserErrorTypeConstant, Severity>
            {
                { DsUserErrorTypeConstant.DsUserError_Error, Severity.Error},
                { DsUserErrorTypeConstant.DsUserError_FatalError, Severity.FatalError},
                { DsUserErrorTypeConstant.DsUserError_Hint, Severity.Information },
                { DsUserErrorTypeConstant.DsUserError_Question, Severity.Question },
                { DsUserErrorTypeConstant.DsUserError_SimpleWarning, Severity.SimpleWarning },
                { DsUserErrorTypeConstant.DsUserError_Warning, Severity.Warning },
                { DsUserErrorTypeConstant.DsUserError_Success, Severity.Success },
                { DsUserErrorTypeConstant.DsUserError_Information, Severity.Information }
            };

        internal static RawMessage CreateMessages(IDsUserErrorInfo errorInfo)
        {
            RawMessage rs = new ConverterWrapperMessage(errorInfo);
            RawMessage temp;
            // A null SubErrors leaves the root message without children.
            if (errorInfo.SubErrors != null)
            {
                foreach (IDsUserErrorInfo subErrorInfo in errorInfo.SubErrors)
                {
                    temp = new ConverterWrapperMessage(subErrorInfo);
                    rs.AddChild(temp);
                    // Recursion happens only for a non-empty sub list, because CreateSubMessages
                    // iterates SubErrors without checking it for null.
                    if ((subErrorInfo.SubErrors != null) && (subErrorInfo.SubErrors.Count > 0))
                        CreateSubMessages(subErrorInfo, temp);
                }
            }
            return rs;
        }

        /// <summary>
        /// Callers must pass a record whose SubErrors is not null, because the foreach would throw
        /// on null.
        /// </summary>
        internal static void CreateSubMessages(IDsUserErrorInfo errorInfo, RawMessage parentMsg)
        {
            RawMessage temp;
            foreach (IDsUserErrorInfo subErrorInfo in errorInfo.SubErrors)
            {
                temp = new ConverterWrapperMessage(subErrorInfo);
                parentMsg.AddChild(temp);
                if ((subErrorInfo.SubErrors != null) && (subErrorInfo.SubErrors.Count > 0))
                    CreateSubMessages(subErrorInfo, temp);
            }
        }

        internal static List<RawMessage> CreateMessages(List<IDsUserErrorInfo> errorMessages)
        {
            List<RawMessage> tmpList = new List<RawMessage>();
            RawMessage tmp;
            // Results keep the order of the input list, with one root message per record.
            foreach(IDsUserErrorInfo errInfo in errorMessages)
            {
                tmp = CreateMessages(errInfo);
                if (tmp != null)
                    tmpList.Add(tmp);
            }
            return tmpList;
        } 

        public ConverterWrapperMessage(IDsUserErrorInfo errorInfo)
        {
            // Module information is set first, then code, severity and parameters.
            this.SetModuleInformation(errorInfo);
            this.MessageCode = (int)errorInfo.MessageID;
            this.SetErrorType(errorInfo.ErrorType);
            this.SetParameters(errorInfo.Parameters);
        }

        private void SetModuleInformation(IDsUserErrorInfo errorInfo)
        {
            foreach (KeyValuePair<string, int[]> item in ConverterWrapperMessage.modules)
            {
                // For example, a module name "xCmnDSVXFConverter" contains "CmnDSVXFConverter",
                // which gives ModuleName "CmnDSVXFConverter", main 2 and sub 20. If no key
                // matches, the module fields are not set here.
                if (errorInfo.ModuleName.Contains(item.Key))
                {
                    this.ModuleName = item.Key;
                    this.MainModuleNumber = item.Value[0];
                    this.SubModuleNumber = item.Value[1];
                    // The first matching key wins. If a name contains more than one key, the
                    // dictionary's enumeration order decides which key that is.
                    break;
                }
            }
            
        }

        private void SetErrorType(DsUserErrorTypeConstant errorType)
        {
            // Unmapped error types fall back to Severity.Question.
            this.Severity = ConverterWrapperMessage.errorTypes.ContainsKey(errorType) ? ConverterWrapperMessage.errorTypes[errorType] : Severity.Question;
        }

        private void SetParameters(object parameters)
        {
            if (parameters != null)
            {
                // A string[] passes this test through covariance, but an array of value types such
                // as int[] does not, so it is added as one ToString value.
                if (parameters is IEnumerable<object>)
                {
                    // Each element becomes its own parameter, in enumeration order.
                    foreach (object param in (parameters as IEnumerable<object>))
                        this.AddParameter(param.ToString());
                        
                }
                else
                {
                    // A string is not IEnumerable<object>, so it lands here as a single parameter.
                    this.AddParameter(parameters.ToString());
                }
            }
        }

    }
}
