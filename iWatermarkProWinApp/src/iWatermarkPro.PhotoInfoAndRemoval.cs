/*
 * Builds the photo-information lists shown for the current main image, and removes input files and
 * watermarks from the shared application state. The three Get methods read string fields from
 * mainViewModel.MainImageReader. They skip fields that are null or empty and pair each remaining
 * value with a label looked up in gResx for the current thread's culture. The removal methods
 * change MainWindow._sourceImageFilesList, the pipe-separated list persisted in PersistentProps,
 * and AllWatermarks. When the last input file goes, they reload the default image and the selected
 * watermark and publish image-list and filter events with empty values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

using IEventAggregator = Prism.Events.IEventAggregator;
using System.Resources;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using iWatermarkProWinApp;
using System.Threading;
using ImageMagick;
using System.Windows.Forms;

namespace iWatermarkProWinApp
{
    public partial class iWatermarkPro
    {
        #region Exposed Wrapper Functions

        #region IPTC internals

        /// <summary>
        /// Display iptc tags
        /// </summary>
        /// <returns></returns>
        ///
        public static ObservableCollection<Models.PhotoInfoValue> GetIPTCPhotoInformation()
        {
            // The collection starts empty and gets one entry per field that holds text. An image
            // with no IPTC values therefore yields an empty collection, not null. A field that
            // holds only spaces passes both checks and is listed.
            ObservableCollection<Models.PhotoInfoValue> retval = new ObservableCollection<Models.PhotoInfoValue>();

            // Every check below follows the same pattern. The first argument is a resource key
            // looked up with the current thread's culture, and the second is the raw field text.
            // Nothing here catches exceptions, so MainImageReader must be set before this is
            // called.
            if (mainViewModel.MainImageReader.objectName != null && mainViewModel.MainImageReader.objectName != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ObjectName", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.objectName));
            // Keywords arrive as a single string, so however the reader joined them, they show as
            // one entry rather than one per keyword.
            if (mainViewModel.MainImageReader.keywords != null && mainViewModel.MainImageReader.keywords != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Keywords", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.keywords));
            if (mainViewModel.MainImageReader.dateCreated != null && mainViewModel.MainImageReader.dateCreated != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("DateCreated", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.dateCreated));
            if (mainViewModel.MainImageReader.byLine != null && mainViewModel.MainImageReader.byLine != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ByLine", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.byLine));
            if (mainViewModel.MainImageReader.byLineTitle != null && mainViewModel.MainImageReader.byLineTitle != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("TitleByLine", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.byLineTitle));
            if (mainViewModel.MainImageReader.city != null && mainViewModel.MainImageReader.city != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("City", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.city));
            if (mainViewModel.MainImageReader.provinceOrState != null && mainViewModel.MainImageReader.provinceOrState != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ProvinceorState", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.provinceOrState));
            if (mainViewModel.MainImageReader.originalTransmissionReference != null && mainViewModel.MainImageReader.originalTransmissionReference != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("OriginalTransmissionReference", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.originalTransmissionReference));
            if (mainViewModel.MainImageReader.headline != null && mainViewModel.MainImageReader.headline != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Headline", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.headline));
            if (mainViewModel.MainImageReader.credit != null && mainViewModel.MainImageReader.credit != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Credit", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.credit));
            if (mainViewModel.MainImageReader.source != null && mainViewModel.MainImageReader.source != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Source", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.source));
            if (mainViewModel.MainImageReader.copyrightNotes != null && mainViewModel.MainImageReader.copyrightNotes != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("CopyrightNotes", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.copyrightNotes));
            // Caption and CaptionWriter are separate fields with separate keys; either can appear
            // without the other.
            if (mainViewModel.MainImageReader.caption != null && mainViewModel.MainImageReader.caption != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Caption", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.caption));
            if (mainViewModel.MainImageReader.captionWriter != null && mainViewModel.MainImageReader.captionWriter != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("CaptionWriter", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.captionWriter));
            if (mainViewModel.MainImageReader.category != null && mainViewModel.MainImageReader.category != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Category", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.category));
            if (mainViewModel.MainImageReader.specialInstructions != null && mainViewModel.MainImageReader.specialInstructions != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("SpecialInstructions", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.specialInstructions));
            // The field urgence is shown under the resource key Urgency. A rename on either side
            // must keep this pairing, or the label lookup will use a key the resources do not
            // hold.
            if (mainViewModel.MainImageReader.urgence != null && mainViewModel.MainImageReader.urgence != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Urgency", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.urgence));
            // iptcRating and iptcSoftware carry an iptc prefix to keep them apart from other
            // fields of the same reader, and their keys are plain Rating and Software.
            if (mainViewModel.MainImageReader.iptcRating != null && mainViewModel.MainImageReader.iptcRating != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Rating", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.iptcRating));
            if (mainViewModel.MainImageReader.countryCode != null && mainViewModel.MainImageReader.countryCode != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("CountryCode", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.countryCode));
            if (mainViewModel.MainImageReader.subjectReference != null && mainViewModel.MainImageReader.subjectReference != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("SubjectReference", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.subjectReference));
            if (mainViewModel.MainImageReader.sceneCaptureType != null && mainViewModel.MainImageReader.sceneCaptureType != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("SceneCaptureType", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.sceneCaptureType));
            // Here the resource key keeps the same spelling as the field, SupplimentalCategories,
            // so any resource file must use that exact key.
            if (mainViewModel.MainImageReader.supplimentalCategories != null && mainViewModel.MainImageReader.supplimentalCategories != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("SupplimentalCategories", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.supplimentalCategories));
            if (mainViewModel.MainImageReader.subLocation != null && mainViewModel.MainImageReader.subLocation != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("SubLocation", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.subLocation));
            if (mainViewModel.MainImageReader.objectAttributeReference != null && mainViewModel.MainImageReader.objectAttributeReference != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ObjectAttributeReference", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.objectAttributeReference));
            if (mainViewModel.MainImageReader.iptcSoftware != null && mainViewModel.MainImageReader.iptcSoftware != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Software", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.iptcSoftware));
            // Release and expiration dates and times are four separate text fields. They are
            // listed as stored, with no parsing or combining of date and time.
            if (mainViewModel.MainImageReader.releaseDate != null && mainViewModel.MainImageReader.releaseDate != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ReleaseDate", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.releaseDate));
            if (mainViewModel.MainImageReader.releaseTime != null && mainViewModel.MainImageReader.releaseTime != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ReleaseTime", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.releaseTime));
            if (mainViewModel.MainImageReader.expirationDate != null && mainViewModel.MainImageReader.expirationDate != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ExpirationDate", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.expirationDate));
            if (mainViewModel.MainImageReader.expirationTime != null && mainViewModel.MainImageReader.expirationTime != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ExpirationTime", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.expirationTime));
            if (mainViewModel.MainImageReader.editStatus != null && mainViewModel.MainImageReader.editStatus != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("EditStatus", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.editStatus));
            if (mainViewModel.MainImageReader.editorialUpdate != null && mainViewModel.MainImageReader.editorialUpdate != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("EditorialUpdate", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.editorialUpdate));
            if (mainViewModel.MainImageReader.fixtureID != null && mainViewModel.MainImageReader.fixtureID != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("FixtureID", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.fixtureID));
            if (mainViewModel.MainImageReader.objectCycle != null && mainViewModel.MainImageReader.objectCycle != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ObjectCycle", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.objectCycle));
            if (mainViewModel.MainImageReader.referenceService != null && mainViewModel.MainImageReader.referenceService != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ReferenceService", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.referenceService));
            if (mainViewModel.MainImageReader.referenceDate != null && mainViewModel.MainImageReader.referenceDate != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ReferenceDate", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.referenceDate));
            if (mainViewModel.MainImageReader.referenceNumber != null && mainViewModel.MainImageReader.referenceNumber != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ReferenceNumber", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.referenceNumber));

            // Entries appear in the order the checks run, so moving a check changes the order on
            // screen.
            return retval;
        }

        /// <summary>
        /// GPS Information
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<Models.PhotoInfoValue> GetGPSPhotoInformation()
        {
            // Same pattern as the IPTC list. Each non-empty GPS field becomes one label and value
            // pair in the order checked, and with no GPS data the result is empty.
            ObservableCollection<Models.PhotoInfoValue> retval = new ObservableCollection<Models.PhotoInfoValue>();
            // Altitude and its reference come first and sit next to each other, unlike the
            // latitude and longitude pairs below.
            if (mainViewModel.MainImageReader.altitude != null && mainViewModel.MainImageReader.altitude != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Altitude", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.altitude));
            if (mainViewModel.MainImageReader.altituderef != null && mainViewModel.MainImageReader.altituderef != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("AltitudeRef", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.altituderef));
            // Latitude and Longitude are added before their reference entries, so a value and its
            // ref are not adjacent. For example, with all four set the order is Latitude,
            // Longitude, LatitudeRef, LongitudeRef.
            if (mainViewModel.MainImageReader.latitude != null && mainViewModel.MainImageReader.latitude != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Latitude", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.latitude));
            if (mainViewModel.MainImageReader.longitude != null && mainViewModel.MainImageReader.longitude != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Longitude", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.longitude));
            if (mainViewModel.MainImageReader.latituderef != null && mainViewModel.MainImageReader.latituderef != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("LatitudeRef", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.latituderef));
            if (mainViewModel.MainImageReader.longituderef != null && mainViewModel.MainImageReader.longituderef != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("LongitudeRef", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.longituderef));
            // Each of ImageDirection, Speed and the destination fields is listed directly before
            // its own reference entry, where one exists.
            if (mainViewModel.MainImageReader.imgdirection != null && mainViewModel.MainImageReader.imgdirection != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ImageDirection", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imgdirection));
            if (mainViewModel.MainImageReader.imgdirectionref != null && mainViewModel.MainImageReader.imgdirectionref != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ImageDirectionRef", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.imgdirectionref));
            if (mainViewModel.MainImageReader.speed != null && mainViewModel.MainImageReader.speed != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Speed", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.speed));
            if (mainViewModel.MainImageReader.speedref != null && mainViewModel.MainImageReader.speedref != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("SpeedRef", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.speedref));
            if (mainViewModel.MainImageReader.datestamp != null && mainViewModel.MainImageReader.datestamp != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("DateStamp", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.datestamp));
            if (mainViewModel.MainImageReader.destbearing != null && mainViewModel.MainImageReader.destbearing != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("DestinationBearing", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.destbearing));
            if (mainViewModel.MainImageReader.destdistance != null && mainViewModel.MainImageReader.destdistance != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("DestinationDistance", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.destdistance));
            // The field DOP is shown under the resource key DegreeofPrecision.
            if (mainViewModel.MainImageReader.DOP != null && mainViewModel.MainImageReader.DOP != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("DegreeofPrecision", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.DOP));
            // DateStamp and TimeStamp are separate fields and are not adjacent; Destination and
            // DOP entries fall between them.
            if (mainViewModel.MainImageReader.timestamp != null && mainViewModel.MainImageReader.timestamp != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("TimeStamp", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.timestamp));
            if (mainViewModel.MainImageReader.track != null && mainViewModel.MainImageReader.track != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Track", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.track));

            // The result holds at most one entry per checked field, and duplicates cannot occur
            // because each field is checked once.
            return retval;
        }

        /// <summary>
        /// TIFF information
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<Models.PhotoInfoValue> GetTIFFPhotoInformation()
        {
            // Same pattern for the seven TIFF fields: a field is added only when it holds text,
            // and nothing is added for missing ones.
            ObservableCollection<Models.PhotoInfoValue> retval = new ObservableCollection<Models.PhotoInfoValue>();
            // The date and time entry comes first, followed by camera make and model.
            if (mainViewModel.MainImageReader.datetime != null && mainViewModel.MainImageReader.datetime != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("DateTime", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.datetime));
            if (mainViewModel.MainImageReader.make != null && mainViewModel.MainImageReader.make != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Make", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.make));
            if (mainViewModel.MainImageReader.model != null && mainViewModel.MainImageReader.model != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Model", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.model));
            if (mainViewModel.MainImageReader.orientation != null && mainViewModel.MainImageReader.orientation != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("Orientation", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.orientation));
            // Resolution unit is listed before the X and Y resolution values it qualifies. The
            // values are shown as raw text, with no unit conversion.
            if (mainViewModel.MainImageReader.resolutionunit != null && mainViewModel.MainImageReader.resolutionunit != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("ResolutionUnit", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.resolutionunit));
            if (mainViewModel.MainImageReader.xresolution != null && mainViewModel.MainImageReader.xresolution != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("XResolution", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.xresolution));
            if (mainViewModel.MainImageReader.yresolution != null && mainViewModel.MainImageReader.yresolution != string.Empty)
                retval.Add(new Models.PhotoInfoValue(MainWindow.main.gResx.GetString("YResolution", Thread.CurrentThread.CurrentCulture), mainViewModel.MainImageReader.yresolution));

            // An image without these fields gives an empty collection, which callers can bind
            // directly.
            return retval;
        }

        #endregion

        #region Additional methods

        /// <summary>
        /// Remove input files
        /// </summary>
        public static void RemoveInputFiles()
        {
            // update UI
            ClearInputFilesListAndUpdateUI(string.Empty);

            // Count is checked after clearing rather than assumed to be zero. If files remain,
            // only the can-execute publish at the end runs.
            if (MainWindow._sourceImageFilesList.Count == 0)
            {
                // reload default image
                mainViewModel.MainImageReader = new Utilities.ImageReader(globalDefines.GetDefaultImageFullyQualifiedPath());
                // The loaded image, an 8-bit-per-channel Magick image, is converted to a WPF
                // bitmap. The result depends on what ImageReader.LoadImage returns for the
                // default image.
                mainViewModel.SampleImage = mainViewModel.MainImageReader.LoadImage().ToBitmapSource();
                // SourceImage and SampleImage end up pointing to the same BitmapSource object
                // created on the line above.
                mainViewModel.SourceImage = mainViewModel.SampleImage;

                // reload the selected watermark from the main list
                LoadSelectedWatermark(SelectedWatermarks);

                // publish image list images,filter
                MainWindow.imageIndex = 0;
                // imageIndex is set to 0 before the event is published, and the pair (0, 0) is
                // sent with it. The filter event then follows with an empty string.
                _eventAgreegator.GetEvent<global::iWatermarkPro.Core.ImagesLoadMessageEvent>().Publish(new Tuple<int, int>(0, 0));

                // reset label image number & publish file name
                _eventAgreegator.GetEvent<global::iWatermarkPro.Core.FilterImagesMessageEvent>().Publish(string.Empty);
            }

            // Runs whether or not the list became empty, so the watermark job's can-execute state
            // is refreshed after every call.
            PublishCanExecuteWatermarkJob();
        }

        /// <summary>
        /// Delete selected input file
        /// </summary>
        /// <param name="index"></param>
        public static void RemoveSelectedInputFile(int index)
        {
            // All steps share one try with an empty catch. An index outside the list throws on the
            // first read and nothing changes. A failure later leaves the steps that already ran in
            // place, with no message to the user.
            try
            {
                // remove from source images list & user settings
                var fileName = MainWindow._sourceImageFilesList[index].ImageFullyQualifiedPath;
                // The persisted collection is one string of paths joined by '|'. Splitting "a|b|c"
                // gives three entries.
                var sourceImageFilesList = PersistentProps.inputFilesFoldersCollection.Split('|');
                // The stored value is cleared and saved before it is rebuilt. Between this Save
                // and the one after the loop, the persisted list is empty.
                PersistentProps.inputFilesFoldersCollection = string.Empty;
                PersistentProps.Save();
                // Each kept entry is appended followed by '|', so the string always has one
                // trailing separator until it is trimmed.
                foreach (var item in sourceImageFilesList)
                {
                    // string.Equals compares ordinally and case-sensitively, so a path stored with
                    // different casing is kept. Every entry equal to fileName is dropped,
                    // duplicates included.
                    if (!fileName.Equals(item))
                        PersistentProps.inputFilesFoldersCollection += item + "|";
                }
                // TrimEnd removes the trailing '|'. For example, "a|b|c" with fileName "b" builds
                // "a|c|" and ends as "a|c". If no entry is kept, the result is an empty string.
                PersistentProps.inputFilesFoldersCollection = PersistentProps.inputFilesFoldersCollection.TrimEnd('|');
                // The rebuilt list is saved only after the trim, so the stored form never ends
                // with a separator added by this loop.
                PersistentProps.Save();

                // The in-memory entry is removed only after the persisted list is saved. An entry
                // whose path was not in the persisted string is still removed here.
                MainWindow._sourceImageFilesList.RemoveAt(index);

                // Only when this removal empties the list does the default image and watermark
                // reload run. It mirrors the empty branch of RemoveInputFiles.
                if (MainWindow._sourceImageFilesList.Count == 0)
                {
                    // Unlike RemoveInputFiles, the can-execute state is published here first, and
                    // only in the empty case. Removing a file that leaves others in the list does
                    // not publish it.
                    PublishCanExecuteWatermarkJob();

                    // reload default image
                    mainViewModel.MainImageReader = new Utilities.ImageReader(globalDefines.GetDefaultImageFullyQualifiedPath());
                    // The default image is loaded again from disk on each call, rather than reused
                    // from an earlier load.
                    mainViewModel.SampleImage = mainViewModel.MainImageReader.LoadImage().ToBitmapSource();
                    // SourceImage and SampleImage share the one bitmap just created.
                    mainViewModel.SourceImage = mainViewModel.SampleImage;

                    // reload the selected watermark from the main list
                    LoadSelectedWatermark(SelectedWatermarks);

                    // publish image list images,filter
                    MainWindow.imageIndex = 0;
                    // The image index is reset before listeners receive the pair (0, 0), and the
                    // filter event follows with an empty string.
                    _eventAgreegator.GetEvent<global::iWatermarkPro.Core.ImagesLoadMessageEvent>().Publish(new Tuple<int, int>(0, 0));

                    // reset label image number & publish file name
                    _eventAgreegator.GetEvent<global::iWatermarkPro.Core.FilterImagesMessageEvent>().Publish(string.Empty);
                }
            }
            catch { }
        }

        /// <summary>
        /// Delete selected watermarks
        /// </summary>
        public static void DeleteSelectedWatermarks(ObservableCollection<Models.IWatermarkBaseModel> selectedWatermarks)
        {
            // An exception outside the per-file try, for example while reading the selection, is
            // swallowed by the outer empty catch and ends the method without a message.
            try
            {
                // Nothing is touched unless the user answers Yes. Any other answer closes the
                // dialog and the method returns.
                if (System.Windows.MessageBox.Show("Are You Sure Want To delete selected watermark(s)?", "Confirmation!", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                {
                    // The unsaved-changes flag is cleared as soon as deletion is confirmed. This
                    // happens before any file is removed and whether or not the deletions succeed.
                    _unSavedChanges = false;
                    // Collects the names of locked items as one comma-separated string, so they
                    // can be reported in a single message after the loop.
                    var readOnlyWatermarks = string.Empty;
                    // Walks the selection from last to first and only reads it; removals go to
                    // AllWatermarks. Names are therefore collected in reverse: with A and C locked
                    // and B not, the string ends as "C, A".
                    for (int i = selectedWatermarks.Count; i > 0; i--)
                    {
                        // i runs from Count down to 1, so i - 1 covers every index from last to 0.
                        // An empty selection skips the loop.
                        var item = selectedWatermarks[i - 1];
                        // Locked items are never deleted or removed from AllWatermarks, and their
                        // files stay on disk.
                        if (item.IsReadOnly)
                        {
                            // The separator is added only once a name is already present, so the
                            // first name has no leading comma.
                            readOnlyWatermarks += (readOnlyWatermarks.IsNullOrWhiteSpace() ? "" : ", ") + item.Name;
                            continue;
                        }

                        // An item whose watermark file is not on disk is skipped without a message
                        // and stays in AllWatermarks.
                        if (File.Exists(item.WatermarkFileFullPath))
                        {
                            try
                            {
                                // Type is read through IWatermarkBaseModel, so no item needs to
                                // derive from WatermarkBaseModel. Anything that throws here goes to
                                // the inner catch, which shows the FailedDelete message for it.
                                if (item.Type == WatermarkTypes.ios_GRAPHIC)
                                {
                                    // For graphic watermarks, the embedded image file, resolved
                                    // from its relative path, is deleted first when it exists; the
                                    // watermark file follows.
                                    var graphicsWatermarkModel = item as Models.GraphicsWatermarkModel;
                                    if (File.Exists(globalDefines.GetWatermarkFullyQualifiedPath(graphicsWatermarkModel.EmbeddedGraphicsRelativePath)))
                                        File.Delete(globalDefines.GetWatermarkFullyQualifiedPath(graphicsWatermarkModel.EmbeddedGraphicsRelativePath));
                                }

                                // The item leaves AllWatermarks only after its file is deleted. If
                                // deletion throws, the item stays listed and the error is shown.
                                File.Delete(item.WatermarkFileFullPath);
                                // Removal from AllWatermarks is by reference to the item taken
                                // from the selection.
                                AllWatermarks.Remove(item);
                            }
                            catch
                            {
                                // The FailedDelete text is followed by the path that failed. After
                                // the dialog closes, the loop continues with the next item, so one
                                // failure does not stop the others.
                                System.Windows.MessageBox.Show(gResx.GetString("FailedDelete", System.Threading.Thread.CurrentThread.CurrentCulture) + item.WatermarkFileFullPath, globalDefines.iWatermarkProMessageBoxTitle, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }

                    // Checked once after the loop. When no watermarks remain, the frame page is
                    // cleared, even if AllWatermarks was already empty before this call.
                    if (AllWatermarks.Count == 0)
                        mainViewModel.FramePage = null;

                    // Locked items are reported together in one dialog after all other items are
                    // processed, not in one dialog per item. When nothing was locked, no message
                    // appears.
                    if (!readOnlyWatermarks.IsNullOrWhiteSpace())
                        System.Windows.MessageBox.Show("Cannot delete locked watermarks. Please unlock watermark(s) \"" + readOnlyWatermarks + "\" and delete again!", globalDefines.iWatermarkProMessageBoxTitle, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch { }
        }

        #endregion

        #endregion
    }
}
