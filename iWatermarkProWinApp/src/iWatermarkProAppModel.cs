using System;
using System.Runtime.InteropServices;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Defines global enumerations used for application images.
    /// </summary>
    public enum ImageColorSpace { Rgb, Cmyk, Indexed, Grayscale };

    /// <summary>
    /// Specifies one of the unique output file overwrite choice - to user
    /// </summary>
    public enum OverwriteOutputChoice : int
    {
        /// <summary>
        /// No choice made yet
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Do not replace - don't copy images in destination
        /// </summary>
        NoReplace,
        /// <summary>
        /// Do not replace all - don't copy images in destination and no further confirmation shows to user this time (just this time)
        /// </summary>
        NoReplaceAll,
        /// <summary>
        /// Override the existing image in destination
        /// </summary>
        Replace,
        /// <summary>
        /// Override every time - and no further confirmation shows to user this time
        /// </summary>
        ReplaceAll,
        /// <summary>
        /// Stop execution immediately
        /// </summary>
        Stop
    };

    /// <summary>
    /// Field order and Pack must match the native layout, because marshalling copies these fields
    /// by position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct CIEXYZ
    {
        public int ciexyzX;
        public int ciexyzY;
        public int ciexyzZ;
    }

    /// <summary>
    /// pProfileData points at memory this struct does not own, and cbDataSize must give that
    /// block's length in bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct PROFILE
    {
        public uint dwType;
        public IntPtr pProfileData;
        public uint cbDataSize;
    }

    /// <summary>
    /// Marshalled by position, so adding, removing or reordering a field shifts every later field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct PROFILEHEADER
    {
        public uint phSize;
        public uint phCMMType;
        public uint phVersion;
        public uint phClass;
        public uint phDataColorSpace;
        public uint phConnectionSpace;
        public ulong phDateTime;
        public uint phDateTime2;
        public uint phSignature;
        public uint phPlatform;
        public uint phProfileFlags;
        public uint phManufacturer;
        public uint phModel;
        public ulong phAttributes;
        public uint phRenderingIntent;
        public CIEXYZ phIlluminant;
        public uint phCreator;
        /// <summary>
        /// Marshalling needs exactly 44 bytes here; a shorter or longer array will not marshal into
        /// this layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 44)]
        public byte[] phReserved;
    }

    /// <summary>
    /// Only successful is a success state; nothing_happened (0) is the default before any marking
    /// is tried.
    /// </summary>
    enum StegoMarkingState
    {
        nothing_happened = 0,
        successful = 1,
        empty_content,
        empty_password,
        text_length_exceed,
        short_password,
        corrupt_image_format
    }

    /// <summary>
    /// The DPI names match their numeric values, but SameAsInput is 0, so code that reads the value
    /// as a resolution must handle it first.
    /// </summary>
    public enum ResampleResolutions { DPI60 = 60, DPI72 = 72, DPI96 = 96, DPI144 = 144, DPI300 = 300, DPI360 = 360, SameAsInput = 0 };

    /// <summary>
    /// Values are fixed numbers rather than order-based, so changing one changes what a stored
    /// number maps to.
    /// </summary>
    public enum WatermarkTypes
    {
        ios_Unknown = -1,
        ios_INVALID = 0,
        ios_TEXT = 1,
        ios_ARC_TEXT = 2,
        ios_GRAPHIC = 3,
        ios_VECTOR = 4,
        ios_BORDER = 5,
        ios_QR_CODE = 6,
        ios_SIGNATURE = 7,
        ios_HIDDENStego = 8,
        ios_EXIF_TAGS = 9,
        ios_CROP = 10,
        ios_FILTER = 11,
        ios_BANNER_TEXT = 12,
        ios_X_LINES = 13
    }
}
