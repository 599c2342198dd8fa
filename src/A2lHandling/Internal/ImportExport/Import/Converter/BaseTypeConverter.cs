/*
 * Maps A2L data type and data size values to AUTOSAR platform implementation data types in the
 * active project. Each internal overload turns its enum value into a short name and resolves it
 * through the private lookup by path. A 16-bit float gives a warning and null, and any value not
 * listed throws ArgumentOutOfRangeException.
 */
using System;
using System.Linq;
using torneTec.Common.VariableFramework.A2LParser.Model;
using torneTec.SystemDesk.Components.VariableDescriptionServices.Messages;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.ImplementationDataTypes;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Import.Converter
{
    public class BaseTypeConverter
    {
        /// <summary>
        /// The short name is appended directly, so the prefix has to end with a slash.
        /// </summary>
        private const string AutosarPlatformImplementationDataTypesPath = "/AUTOSAR_Platform/ImplementationDataTypes/"; 
        
        public BaseTypeConverter()
        {
        }

        /// <summary>
        /// Reads the active project through the null-forgiving operator, so a project manager has
        /// to be present. Returns the first element at the path if it is an implementation data
        /// type and null otherwise; for example, "uint8" resolves
        /// "/AUTOSAR_Platform/ImplementationDataTypes/uint8".
        /// </summary>
        private IImplementationDataType GetImplementationDataType(string implementationDataTypeShortName)
        {
            var project = ProjectManagerComponentAccess.ProjectManager!.ActiveProject;

            var implementationPath = $"{AutosarPlatformImplementationDataTypesPath}{implementationDataTypeShortName}";

            return project.GetElementsByArPath(implementationPath).FirstOrDefault() as IImplementationDataType ??
                   project.GetElementsByArPath(implementationPath).FirstOrDefault() as IImplementationDataType;
        }

        /// <summary>
        /// Integer types map by signedness and width, for example SWORD to sint16, and the two IEEE
        /// float widths map to float32 and float64.
        /// </summary>
        internal IImplementationDataType? GetImplementationDataType(DataTypeEnum dataType)
        {
            switch (dataType)
            {
                case DataTypeEnum.UBYTE: return GetImplementationDataType("uint8");
                case DataTypeEnum.SBYTE: return GetImplementationDataType("sint8");
                case DataTypeEnum.UWORD: return GetImplementationDataType("uint16");
                case DataTypeEnum.SWORD: return GetImplementationDataType("sint16");
                case DataTypeEnum.ULONG: return GetImplementationDataType("uint32");
                case DataTypeEnum.SLONG: return GetImplementationDataType("sint32");
                case DataTypeEnum.A_UINT64: return GetImplementationDataType("uint64");
                case DataTypeEnum.A_INT64: return GetImplementationDataType("sint64");
                case DataTypeEnum.FLOAT16_IEEE:
                    // There is no platform type for this width, so callers get null after the
                    // warning and must handle that case.
                    VariableDescriptionServicesMessages.WarningDataTypeFloat16NotSupportedMessage().Submit();
                    return null;
                case DataTypeEnum.FLOAT32_IEEE: return GetImplementationDataType("float32");
                case DataTypeEnum.FLOAT64_IEEE: return GetImplementationDataType("float64");
            }
            
            throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
        }
        
        /// <summary>
        /// Sizes map only to unsigned types: _8 gives uint8, _16 gives uint16 and _32 gives uint32.
        /// </summary>
        internal IImplementationDataType? GetImplementationDataType(DataSizeEnum dataSize)
        {
            switch (dataSize)
            {
                case DataSizeEnum._8: return GetImplementationDataType("uint8");
                case DataSizeEnum._16: return GetImplementationDataType("uint16");
                case DataSizeEnum._32: return GetImplementationDataType("uint32");
            }

            // Any size other than these three throws instead of returning null.
            throw new ArgumentOutOfRangeException(nameof(dataSize), dataSize, null);
        }
    }
}
