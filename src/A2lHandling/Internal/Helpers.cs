/*
 * Resolves file names against the folder of the active project file and reports exceptions to the
 * user as two messages: a readable error and a trace with the hexadecimal HResult and the full
 * exception text.
 */
using torneTec.SystemDesk.Components.ProjectManager;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Properties;
using System.IO;


namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal
{
    internal static class Helpers
    {
        /// <summary>
        /// Read on every access, so it follows whichever project is active at that moment.
        /// </summary>
        public static string ProjectRootPath =>
            Path.GetDirectoryName(ProjectManagerComponentAccess.ProjectManager.ActiveProject.File.Value);

        public static string GetAbsoluteFileName(string fileName)
        {
            string absoluteFileName;
            if (Path.IsPathRooted(fileName))
            {
                absoluteFileName = fileName;
            }
            else
            {
                // Relative names are joined with a backslash, e.g. "a.a2l" with project folder
                // C:\P gives C:\P\a.a2l; rooted names pass through unchanged.
                absoluteFileName = ProjectRootPath + '\\' + fileName;
            }
            return absoluteFileName;
        }

        internal static void ProcessException(System.Exception exception)
        {
            string exceptionMessage = exception.Message;
            // A null or empty message is replaced by a resource text, so the error message is
            // never blank.
            if (string.IsNullOrEmpty(exceptionMessage))
            {
                exceptionMessage = Properties.Resources.VarDesc_NoExceptionMessage;
            }

            VariableDescriptionServicesMessages.UnknownErrorMessage(exceptionMessage).Submit();
            VariableDescriptionServicesMessages.ExceptionTraceMessage(
                exception.HResult.ToString("X4"), // HResult converted to hexadecimal.
                exception.ToString()).Submit();
        }
    }
}
