/*
 * Holds enums shared across the app. PropertyName gives PhotoInfoModel its notification names as
 * enum text, so each member must be spelled exactly like the property it stands for, case
 * included, or that binding stops updating.
 */
namespace iWatermarkProWinApp.Common
{
    public static class Enums
    {
        /// <summary>
        /// PhotoInfoModel's property names; the model raises PropertyChanged with ToString().
        /// </summary>
        public enum PropertyName
        {
            EXIFGridHeader,
            GeneralGridHeader,
            GPSGridHeader,
            ImageIndex,
            ImageModificationDate,
            ImageName,
            ImageSize,
            IPTCGridHeader,
            PhotoInfoEXIFList,
            PhotoInfoGeneralList,
            PhotoInfoGPSList,
            PhotoInfoIPTCList,
            PhotoInfoTIFFList,
            SourceImage,
            TIFFGridHeader
        }
    }
}
