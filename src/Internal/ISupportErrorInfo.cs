using System;
using System.Runtime.InteropServices;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.Internal
{
    #region COM Interface section

    /// <summary>
    /// Declaration order must match the native vtable. PreserveSig returns the raw HRESULT instead
    /// of throwing on failure.
    /// </summary>
    [ComImport]
    [Guid("DF0B3D60-548F-101B-8E65-08002B2BD119"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]

    /// <summary> Frame for interface ISupportErrorInfo </summary>
    /// <remarks> Guid: DF0B3D60-548F-101B-8E65-08002B2BD119 </remarks>
    public interface ISupportErrorInfo
    {
        /// <summary>
        /// Method InterfaceSupportsErrorInfo
        /// </summary>
        [PreserveSig]
        int InterfaceSupportsErrorInfo(
            [In] ref Guid riid);

    }
    #endregion
}
