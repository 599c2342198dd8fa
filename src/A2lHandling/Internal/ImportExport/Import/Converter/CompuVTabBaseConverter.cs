/*
 * Supplies the symbol naming shared by the verbal table converters; GetValidSymbol turns spaces
 * into underscores and prefixes the method name, e.g. "CM" and "On State" give "CM_On_State".
 */
namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    internal class CompuVTabBaseConverter
    {
        protected string GetValidSymbol(string compuMethodName, string outVal)
        {
            var returnValue = outVal;
            if (returnValue.Contains(" "))
            {
                returnValue = returnValue.Replace(" ", "_");
            }

            return compuMethodName + "_" + returnValue;
        }
    }
}
