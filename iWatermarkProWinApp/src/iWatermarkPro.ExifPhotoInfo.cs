/*
 * Builds the list of labelled photo-metadata rows for the image currently held by the shared image
 * reader. One static method reads several dozen string fields from mainViewModel.MainImageReader
 * and skips each field that is null or empty. It pairs each remaining value with a label fetched
 * from MainWindow.main.gResx using the current thread's culture. Rows are appended in a fixed
 * order, so the order of the if blocks is the order a bound view receives them. Only the width and
 * height rows alter the value, by appending a localized unit word; every other value is passed
 * through unchanged.
 */
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.ViewModels;
using MetadataExtractor;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;

namespace iWatermarkProWinApp
{
    public partial class iWatermarkPro
    {
        #region Photo Information

        /// <summary>
        /// Returns a new collection on every call rather than updating a shared one, so a caller
        /// that wants a refreshed display must bind to or copy from the new result. Preconditions:
        /// mainViewModel, its MainImageReader, MainWindow.main and its gResx must all be set,
        /// because each is dereferenced without a check and a null would throw before any row is
        /// added. If no field passes its test, the result is an empty collection, never null.
        /// </summary>
        public static ObservableCollection<PhotoInfoValue> GetEXIFPhotoInformation()
        {
            // Filled locally before being returned. The CollectionChanged events raised by each
            // Add below have no listeners attached yet, so a view sees only the finished list once
            // it binds to the returned object.
            ObservableCollection<PhotoInfoValue> photoInformation = new ObservableCollection<PhotoInfoValue>();

            // fill the returned list
            if (mainViewModel.MainImageReader.focallenin35mmfilm != null && mainViewModel.MainImageReader.focallenin35mmfilm != string.Empty)
            {
                // Every block below follows this pattern. The label is the text for the resource
                // key passed to GetString, looked up with Thread.CurrentThread.CurrentCulture as
                // read at the moment of the call. The value is the reader's field exactly as
                // stored.
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("FocalLength35mmFilm", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.focallenin35mmfilm));
            }
            // For most fields the null-or-empty test is the only filter. A value made only of
            // spaces still passes and produces a row whose value looks blank.
            if (mainViewModel.MainImageReader.aperturevalue != null && mainViewModel.MainImageReader.aperturevalue != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Aperture", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.aperturevalue));
            }
            // mainViewModel.MainImageReader is read again in every test and every Add rather than
            // held in a local. Each row therefore comes from whichever reader object is current at
            // that moment, and the method relies on it not being replaced while the list is being
            // built.
            if (mainViewModel.MainImageReader.artist != null && mainViewModel.MainImageReader.artist != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Artist", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.artist));
            }
            if (mainViewModel.MainImageReader.applicationNotes != null && mainViewModel.MainImageReader.applicationNotes != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ApplicationNotes", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.applicationNotes));
            }
            if (mainViewModel.MainImageReader.cameraOwnerName != null && mainViewModel.MainImageReader.cameraOwnerName != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("CameraOwnerName", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.cameraOwnerName));
            }
            // Color space is the only field with an extra rule: besides null and empty, the exact
            // text "Undefined" is dropped. The != comparison is ordinal and case-sensitive, so
            // "undefined" or "Undefined " with a trailing space would still be listed.
            if (mainViewModel.MainImageReader.colorspace != null && mainViewModel.MainImageReader.colorspace != string.Empty && mainViewModel.MainImageReader.colorspace != "Undefined")
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ColorSpace", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.colorspace));
            }
            if (mainViewModel.MainImageReader.compression != null && mainViewModel.MainImageReader.compression != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Compression", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.compression));
            }
            if (mainViewModel.MainImageReader.contrast != null && mainViewModel.MainImageReader.contrast != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Contrast", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.contrast));
            }
            if (mainViewModel.MainImageReader.copyright != null && mainViewModel.MainImageReader.copyright != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Copyright", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.copyright));
            }
            if (mainViewModel.MainImageReader.digitalzoomratio != null && mainViewModel.MainImageReader.digitalzoomratio != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("DigitalZoomRatio", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.digitalzoomratio));
            }
            // Width and height are the only rows whose value is built here rather than copied from
            // the reader.
            if (mainViewModel.MainImageReader.imgWidth != null && mainViewModel.MainImageReader.imgWidth != string.Empty)
            {
                // The value is the stored width, one space, then the localized "Pixels" text. For
                // imgWidth "4000" and a resource text of "pixels", the row reads "4000 pixels".
                // The width is not parsed, so whatever text the reader stored is kept in front of
                // the unit. If the unit lookup yields null, string concatenation treats it as
                // empty, giving "4000 " with a trailing space.
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("PixelX", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imgWidth + " " + MainWindow.main.gResx.GetString("Pixels", System.Threading.Thread.CurrentThread.CurrentCulture)));
            }
            if (mainViewModel.MainImageReader.imgHeight != null && mainViewModel.MainImageReader.imgHeight != string.Empty)
            {
                // Height mirrors width under the "PixelY" label. The two tests are independent, so
                // a reader holding only one dimension yields only that row.
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("PixelY", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imgHeight + " " + MainWindow.main.gResx.GetString("Pixels", System.Threading.Thread.CurrentThread.CurrentCulture)));
            }
            // The remaining blocks differ only in field and resource key. To list another field,
            // copy one block and make sure its key exists in the resource set gResx reads, since
            // the label comes entirely from that key.
            if (mainViewModel.MainImageReader.exposuremode != null && mainViewModel.MainImageReader.exposuremode != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ExposureMode", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.exposuremode));
            }
            if (mainViewModel.MainImageReader.exposureprogram != null && mainViewModel.MainImageReader.exposureprogram != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ExposureProgram", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.exposureprogram));
            }
            if (mainViewModel.MainImageReader.exposuretime != null && mainViewModel.MainImageReader.exposuretime != string.Empty)
            {
                // Exposure time and shutter speed value are separate rows. Both appear when both
                // are set, and no relation between them is computed or checked here.
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ExposureTime", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.exposuretime));
            }
            if (mainViewModel.MainImageReader.flash != null && mainViewModel.MainImageReader.flash != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Flash", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.flash));
            }
            if (mainViewModel.MainImageReader.flashpixversion != null && mainViewModel.MainImageReader.flashpixversion != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("FlashPixVersion", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.flashpixversion));
            }
            if (mainViewModel.MainImageReader.fnumber != null && mainViewModel.MainImageReader.fnumber != string.Empty)
            {
                // FNumber, Aperture and MaxAperture are independent fields. Each gets its own row
                // when set, with no conversion from one to another.
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("FNumber", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.fnumber));
            }
            // Focal length is listed separately from the 35 mm equivalent added first. Neither
            // value is derived from the other here.
            if (mainViewModel.MainImageReader.focallength != null && mainViewModel.MainImageReader.focallength != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("FocalLength", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.focallength));
            }
            if (mainViewModel.MainImageReader.imagedescription != null && mainViewModel.MainImageReader.imagedescription != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ImageDescription", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imagedescription));
            }
            if (mainViewModel.MainImageReader.imagenumber != null && mainViewModel.MainImageReader.imagenumber != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ImageNumber", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imagenumber));
            }
            if (mainViewModel.MainImageReader.imageuniqueid != null && mainViewModel.MainImageReader.imageuniqueid != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ImageUniqueID", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imageuniqueid));
            }
            // lensid, lensinfo and lensmodel each get their own row, under the keys
            // "LenseSerialNo", "LenseMake" and "LenseModel". The resource entries must use these
            // spellings exactly, because the key is matched as written.
            if (mainViewModel.MainImageReader.lensid != null && mainViewModel.MainImageReader.lensid != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("LenseSerialNo", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.lensid));
            }
            if (mainViewModel.MainImageReader.lensinfo != null && mainViewModel.MainImageReader.lensinfo != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("LenseMake", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.lensinfo));
            }
            if (mainViewModel.MainImageReader.lensmodel != null && mainViewModel.MainImageReader.lensmodel != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("LenseModel", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.lensmodel));
            }
            // The digitized date and time is shown as stored text. No date parsing or
            // culture-based reformatting happens here, so only the label follows the thread
            // culture, not the value.
            if (mainViewModel.MainImageReader.datetimedigitized != null && mainViewModel.MainImageReader.datetimedigitized != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("DateTimeDigitized", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.datetimedigitized));
            }

            // A rating is listed whenever the field holds any text, so a stored "0" still produces
            // a row. Only null or empty suppresses it.
            if (mainViewModel.MainImageReader.rating != null && mainViewModel.MainImageReader.rating != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Rating", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.rating));
            }
            if (mainViewModel.MainImageReader.isospeedratings != null && mainViewModel.MainImageReader.isospeedratings != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ISOSpeedRating", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.isospeedratings));
            }

            if (mainViewModel.MainImageReader.saturation != null && mainViewModel.MainImageReader.saturation != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Saturation", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.saturation));
            }
            if (mainViewModel.MainImageReader.sensingmethod != null && mainViewModel.MainImageReader.sensingmethod != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SensingMethod", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.sensingmethod));
            }
            if (mainViewModel.MainImageReader.software != null && mainViewModel.MainImageReader.software != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Software", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.software));
            }
            // Subject location and subject area are separate fields and separate rows. Both appear
            // when both are set.
            if (mainViewModel.MainImageReader.subjectlocation != null && mainViewModel.MainImageReader.subjectlocation != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SubjectLocation", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.subjectlocation));
            }
            if (mainViewModel.MainImageReader.subjectArea != null && mainViewModel.MainImageReader.subjectArea != string.Empty)
            {
                // Unlike the other keys, this one contains a space. The resource entry must be
                // named "Subject Area", with that space, for the lookup to match.
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Subject Area", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.subjectArea));
            }
            if (mainViewModel.MainImageReader.tileLength != null && mainViewModel.MainImageReader.tileLength != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("TileLength", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.tileLength));
            }
            if (mainViewModel.MainImageReader.usercomment != null && mainViewModel.MainImageReader.usercomment != string.Empty)
            {
                // Free-text fields such as this one are copied verbatim. Long text or embedded
                // line breaks reach the view unchanged, and any trimming or wrapping is left to
                // whatever displays the row.
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("UserComments", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.usercomment));
            }
            if (mainViewModel.MainImageReader.whitebalance != null && mainViewModel.MainImageReader.whitebalance != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("WhiteBalance", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.whitebalance));
            }
            if (mainViewModel.MainImageReader.scenecapturetype != null && mainViewModel.MainImageReader.scenecapturetype != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SceneCaptureType", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.scenecapturetype));
            }
            if (mainViewModel.MainImageReader.brightnessvalue != null && mainViewModel.MainImageReader.brightnessvalue != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("BrightnessValue", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.brightnessvalue));
            }
            if (mainViewModel.MainImageReader.componentsconfiguration != null && mainViewModel.MainImageReader.componentsconfiguration != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ComponentConfiguration", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.componentsconfiguration));
            }
            // Version fields are listed as whatever text the reader stored; no decoding or
            // formatting is applied at this point.
            if (mainViewModel.MainImageReader.exifversion != null && mainViewModel.MainImageReader.exifversion != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ExifVersion", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.exifversion));
            }
            if (mainViewModel.MainImageReader.exposurebiasvalue != null && mainViewModel.MainImageReader.exposurebiasvalue != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ExposureBiasValue", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.exposurebiasvalue));
            }
            if (mainViewModel.MainImageReader.exposureindex != null && mainViewModel.MainImageReader.exposureindex != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ExposureIndex", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.exposureindex));
            }
            if (mainViewModel.MainImageReader.filesource != null && mainViewModel.MainImageReader.filesource != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("FileSource", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.filesource));
            }
            if (mainViewModel.MainImageReader.flashenergy != null && mainViewModel.MainImageReader.flashenergy != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("FlashEnergy", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.flashenergy));
            }
            if (mainViewModel.MainImageReader.focalplaneresolutionunit != null && mainViewModel.MainImageReader.focalplaneresolutionunit != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("FocalPlaneResolutionUnit", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.focalplaneresolutionunit));
            }
            if (mainViewModel.MainImageReader.gaincontrol != null && mainViewModel.MainImageReader.gaincontrol != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("GainControl", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.gaincontrol));
            }
            if (mainViewModel.MainImageReader.gamma != null && mainViewModel.MainImageReader.gamma != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Gamma", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.gamma));
            }
            if (mainViewModel.MainImageReader.hostcomputer != null && mainViewModel.MainImageReader.hostcomputer != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("HostComputer", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.hostcomputer));
            }
            // The maker note follows the same rule as the other fields. Whatever string the reader
            // holds is listed, with no length limit applied here.
            if (mainViewModel.MainImageReader.makernote != null && mainViewModel.MainImageReader.makernote != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("MakerNote", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.makernote));
            }
            if (mainViewModel.MainImageReader.maxaperturevalue != null && mainViewModel.MainImageReader.maxaperturevalue != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("MaxAperture", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.maxaperturevalue));
            }
            if (mainViewModel.MainImageReader.meteringmode != null && mainViewModel.MainImageReader.meteringmode != string.Empty)
            {
                // Metering mode is looked up under the key "MateringMode". Renaming the key only
                // in code or only in the resources breaks the match, so both must change together.
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("MateringMode", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.meteringmode));
            }
            if (mainViewModel.MainImageReader.relatedsoundfile != null && mainViewModel.MainImageReader.relatedsoundfile != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("RelatedSoundFile", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.relatedsoundfile));
            }
            if (mainViewModel.MainImageReader.scenetype != null && mainViewModel.MainImageReader.scenetype != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SceneType", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.scenetype));
            }
            if (mainViewModel.MainImageReader.sharpness != null && mainViewModel.MainImageReader.sharpness != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("Sharpness", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.sharpness));
            }
            if (mainViewModel.MainImageReader.shutterspeedvalue != null && mainViewModel.MainImageReader.shutterspeedvalue != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("ShutterSpeedValue", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.shutterspeedvalue));
            }
            if (mainViewModel.MainImageReader.spectralsensitivity != null && mainViewModel.MainImageReader.spectralsensitivity != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SpectralSensitivity", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.spectralsensitivity));
            }
            if (mainViewModel.MainImageReader.subjectdistance != null && mainViewModel.MainImageReader.subjectdistance != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SubjectDistance", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.subjectdistance));
            }
            if (mainViewModel.MainImageReader.subjectdistancerange != null && mainViewModel.MainImageReader.subjectdistancerange != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SubjectDistanceRange", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.subjectdistancerange));
            }
            // The three subsecond fields come last and are each tested on their own. Any subset of
            // them may appear, always in the order SubsecTime, SubsecTimeDigitized,
            // SubsecTimeOriginal.
            if (mainViewModel.MainImageReader.subsectime != null && mainViewModel.MainImageReader.subsectime != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SubsecTime", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.subsectime));
            }
            if (mainViewModel.MainImageReader.subsectimedigitized != null && mainViewModel.MainImageReader.subsectimedigitized != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SubsecTimeDigitized", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.subsectimedigitized));
            }
            if (mainViewModel.MainImageReader.subsectimeoriginal != null && mainViewModel.MainImageReader.subsectimeoriginal != string.Empty)
            {
                photoInformation.Add(new PhotoInfoValue(MainWindow.main.gResx.GetString("SubsecTimeOriginal", System.Threading.Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.subsectimeoriginal));
            }

            // The caller owns the returned collection, and nothing here keeps a reference to it. A
            // later call builds a separate list from whatever the reader holds at that time.
            return photoInformation;
        }

        #endregion Photo Information
    }
}
