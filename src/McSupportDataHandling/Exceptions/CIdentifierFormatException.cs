/*
 * A serializable exception type with the three standard constructors. It carries nothing beyond a
 * message and an optional inner exception.
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.McSupportDataHandling.Exceptions
{
    using System;

    [Serializable]
    public class CIdentifierFormatException : Exception
    {
        public CIdentifierFormatException()
        {
        }

        public CIdentifierFormatException(string message) : base(message)
        {
        }

        public CIdentifierFormatException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
