using System;
using System.Runtime.InteropServices;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Raw P/Invoke bindings; every string is marshalled as a null-terminated ANSI string, so
    /// non-ANSI characters in paths or text may not survive.
    /// </summary>
    class StegoLibImplementation
    {
        /// <summary>
        /// Resolved by the native loader at run time, so the DLL must sit beside the executable or
        /// on the search path.
        /// </summary>
        const string dllPath = @"stegolib.dll";
        /// <summary>
        /// Analyze image for maximum stegomark message length
        /// </summary>
        /// <param name="imagePath">path to image file</param>
        /// <returns>maximum message length</returns>
        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "AnalyzeImageForMaxMsgLength")]
        public static extern UInt16 AnalyzeImageForMaxMsgLength([MarshalAs(UnmanagedType.LPStr)] String imagePath);

        /// <summary>
        /// Apply stegomark to image
        /// </summary>
        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "EmbedText")]
        public static extern UInt16 EmbedText([MarshalAs(UnmanagedType.LPStr)] String key,
                                      [MarshalAs(UnmanagedType.LPStr)] String message,
                                      [MarshalAs(UnmanagedType.LPStr)] String path,
                                      [MarshalAs(UnmanagedType.LPStr)] String pathoutPut,
                                      UInt16 watermarkStrength);

        /// <summary>
        /// Recover stegomark
        /// </summary>
        /// <param name="imagePath">path to image file</param>
        /// <returns>recovered watermark string</returns>
        [DllImport(dllPath, CallingConvention = CallingConvention.Cdecl, EntryPoint = "RecoverText")]
        public static extern string RecoverText([MarshalAs(UnmanagedType.LPStr)] String key,
                                        [MarshalAs(UnmanagedType.LPStr)] String imagePath);
    }
}
