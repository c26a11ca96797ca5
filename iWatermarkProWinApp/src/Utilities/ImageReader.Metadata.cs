/*
 * Moves image metadata in two directions for one image file. loadMetadataWithMetadataExtractor
 * reads the blocks of the file at _imagePath once, keeps the EXIF, IPTC and ICC directory objects
 * on the reader, and fills string fields through Exif and Describe, which turn any absence into an
 * empty string. updateMetaDataOutput works independently of that pass: it pings the same input
 * with Magick.NET, copies its profiles onto the output image, applies a dictionary keyed by IPTC
 * core names, and stores the final EXIF and IPTC profiles in shared fields. The settings flags it
 * checks are read through PersistentProps at call time, so a change to them affects the next call.
 * GetColorSpaceConverter caches its converter in the ColorSpaceConverter field.
 */
using ImageMagick;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using MetadataExtractor.Formats.Icc;
using MetadataExtractor.Formats.Iptc;
using MetadataExtractor.Formats.Xmp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace iWatermarkProWinApp.Utilities
{
    public partial class ImageReader
    {
        /// <summary>
        /// Reads the EXIF, GPS, IPTC, XMP and ICC blocks of the file into the public metadata
        /// fields, as MetadataExtractor describes each tag (e.g. "1/250 sec", "f/2.8"). A format it
        /// does not know (such as MRW) leaves the fields empty; a missing or unreadable file
        /// throws, which LoadImage turns into a log entry and null.
        /// </summary>
        public void loadMetadataWithMetadataExtractor()
        {
            IReadOnlyList<Directory> directories;
            try
            {
                // Only ImageProcessingException is caught. The catch returns before any field is
                // assigned, so the fields keep the values they held before the call, which are
                // their initial values on a new reader.
                directories = ImageMetadataReader.ReadMetadata(_imagePath);
            }
            catch (ImageProcessingException e)
            {
                LogManager.GetInstance().GoLogMessage("No metadata read from '" + _imagePath + "': " + e.Message, (int)LogManager.LOG_ACTION_CODE.MODIFICATION_NOTIFICATION, PersistentProps.IsGeneralLog);
                return;
            }
            EXIFIFD0Directory = directories.OfType<ExifIfd0Directory>().FirstOrDefault();
            // When a file has several EXIF sub-directories only the first is used. Each of these
            // fields stays null when the file lacks that block, and Describe later turns null into
            // empty text.
            EXIFSubIfdDirectory = directories.OfType<ExifSubIfdDirectory>().FirstOrDefault();
            IPTCDirectory = directories.OfType<IptcDirectory>().FirstOrDefault();
            ICCDirectory = directories.OfType<IccDirectory>().FirstOrDefault();
            GpsDirectory gps = directories.OfType<GpsDirectory>().FirstOrDefault();
            // GetXmpProperties gives path keys such as xmp:Rating. The empty dictionary stands in
            // when the file has no XMP block, so the lookups further down need no null check.
            IDictionary<string, string> xmp = directories.OfType<XmpDirectory>().FirstOrDefault()?.GetXmpProperties() ?? new Dictionary<string, string>();

            // Exif looks in the main directory first. For example, exposure time usually sits only
            // in the sub-directory, so the first lookup returns empty and the sub-directory's
            // description is used.
            artist = Exif(ExifDirectoryBase.TagArtist);
            applicationNotes = Exif(ExifDirectoryBase.TagApplicationNotes);
            cameraOwnerName = Exif(ExifDirectoryBase.TagCameraOwnerName);
            compression = Exif(ExifDirectoryBase.TagCompression);
            copyright = Exif(ExifDirectoryBase.TagCopyright);
            datetime = Exif(ExifDirectoryBase.TagDateTime);
            documentname = Exif(ExifDirectoryBase.TagDocumentName);
            hostcomputer = Exif(ExifDirectoryBase.TagHostComputer);
            imagedescription = Exif(ExifDirectoryBase.TagImageDescription);
            make = Exif(ExifDirectoryBase.TagMake);
            model = Exif(ExifDirectoryBase.TagModel);
            orientation = Exif(ExifDirectoryBase.TagOrientation);
            resolutionunit = Exif(ExifDirectoryBase.TagResolutionUnit);
            software = Exif(ExifDirectoryBase.TagSoftware);
            transferfunction = Exif(ExifDirectoryBase.TagTransferFunction);
            whitepoint = Exif(ExifDirectoryBase.TagWhitePoint);
            xresolution = Exif(ExifDirectoryBase.TagXResolution);
            yresolution = Exif(ExifDirectoryBase.TagYResolution);
            imagenumber = Exif(ExifDirectoryBase.TagImageNumber);
            aperturevalue = Exif(ExifDirectoryBase.TagAperture);
            brightnessvalue = Exif(ExifDirectoryBase.TagBrightnessValue);
            cfapattern = Exif(ExifDirectoryBase.TagCfaPattern);
            colorspace = Exif(ExifDirectoryBase.TagColorSpace);
            componentsconfiguration = Exif(ExifDirectoryBase.TagComponentsConfiguration);
            compressedbitsperpixel = Exif(ExifDirectoryBase.TagCompressedAverageBitsPerPixel);
            contrast = Exif(ExifDirectoryBase.TagContrast);
            customrendered = Exif(ExifDirectoryBase.TagCustomRendered);
            datetimedigitized = Exif(ExifDirectoryBase.TagDateTimeDigitized);
            datetimeoriginal = Exif(ExifDirectoryBase.TagDateTimeOriginal);
            devicesettingdescription = Exif(ExifDirectoryBase.TagDeviceSettingDescription);
            digitalzoomratio = Exif(ExifDirectoryBase.TagDigitalZoomRatio);
            exifversion = Exif(ExifDirectoryBase.TagExifVersion);
            exposurebiasvalue = Exif(ExifDirectoryBase.TagExposureBias);
            exposureindex = Exif(ExifDirectoryBase.TagExposureIndex);
            exposuremode = Exif(ExifDirectoryBase.TagExposureMode);
            exposureprogram = Exif(ExifDirectoryBase.TagExposureProgram);
            exposuretime = Exif(ExifDirectoryBase.TagExposureTime);
            filesource = Exif(ExifDirectoryBase.TagFileSource);
            flash = Exif(ExifDirectoryBase.TagFlash);
            flashenergy = Exif(ExifDirectoryBase.TagFlashEnergy);
            flashpixversion = Exif(ExifDirectoryBase.TagFlashpixVersion);
            fnumber = Exif(ExifDirectoryBase.TagFNumber);
            focallength = Exif(ExifDirectoryBase.TagFocalLength);
            focallenin35mmfilm = Exif(ExifDirectoryBase.Tag35MMFilmEquivFocalLength);
            focalplaneresolutionunit = Exif(ExifDirectoryBase.TagFocalPlaneResolutionUnit);
            focalplanexresolution = Exif(ExifDirectoryBase.TagFocalPlaneXResolution);
            focalplaneyresolution = Exif(ExifDirectoryBase.TagFocalPlaneYResolution);
            gaincontrol = Exif(ExifDirectoryBase.TagGainControl);
            gamma = Exif(ExifDirectoryBase.TagGamma);
            imageuniqueid = Exif(ExifDirectoryBase.TagImageUniqueId);
            isospeedratings = Exif(ExifDirectoryBase.TagIsoEquivalent);
            makernote = Exif(ExifDirectoryBase.TagMakernote);
            maxaperturevalue = Exif(ExifDirectoryBase.TagMaxAperture);
            meteringmode = Exif(ExifDirectoryBase.TagMeteringMode);
            relatedsoundfile = Exif(ExifDirectoryBase.TagRelatedSoundFile);
            saturation = Exif(ExifDirectoryBase.TagSaturation);
            scenecapturetype = Exif(ExifDirectoryBase.TagSceneCaptureType);
            scenetype = Exif(ExifDirectoryBase.TagSceneType);
            sensingmethod = Exif(ExifDirectoryBase.TagSensingMethod);
            sharpness = Exif(ExifDirectoryBase.TagSharpness);
            shutterspeedvalue = Exif(ExifDirectoryBase.TagShutterSpeed);
            spatialfrequencyresponse = Exif(ExifDirectoryBase.TagSpatialFreqResponse);
            spectralsensitivity = Exif(ExifDirectoryBase.TagSpectralSensitivity);
            subjectdistance = Exif(ExifDirectoryBase.TagSubjectDistance);
            subjectdistancerange = Exif(ExifDirectoryBase.TagSubjectDistanceRange);
            subjectlocation = Exif(ExifDirectoryBase.TagSubjectLocation);
            subjectArea = Exif(ExifDirectoryBase.TagSubjectLocationTiffEp);
            subsectime = Exif(ExifDirectoryBase.TagSubsecondTime);
            subsectimedigitized = Exif(ExifDirectoryBase.TagSubsecondTimeDigitized);
            subsectimeoriginal = Exif(ExifDirectoryBase.TagSubsecondTimeOriginal);
            usercomment = Exif(ExifDirectoryBase.TagUserComment);
            whitebalance = Exif(ExifDirectoryBase.TagWhiteBalanceMode);
            // lensid takes the description of the lens serial number tag and lensinfo that of the
            // lens make tag; each field holds whatever its tag constant yields.
            lensid = Exif(ExifDirectoryBase.TagLensSerialNumber);
            lensinfo = Exif(ExifDirectoryBase.TagLensMake);
            lensmodel = Exif(ExifDirectoryBase.TagLensModel);
            rating = Exif(ExifDirectoryBase.TagRating);
            tileLength = Exif(ExifDirectoryBase.TagTileLength);

            // A photo without a GPS block leaves gps null, so every GPS field becomes empty text.
            // Latitude and longitude hold MetadataExtractor's formatted text, not numbers.
            gpsversion = Describe(gps, GpsDirectory.TagVersionId);
            latitude = Describe(gps, GpsDirectory.TagLatitude);
            longitude = Describe(gps, GpsDirectory.TagLongitude);
            latituderef = Describe(gps, GpsDirectory.TagLatitudeRef);
            longituderef = Describe(gps, GpsDirectory.TagLongitudeRef);
            altitude = Describe(gps, GpsDirectory.TagAltitude);
            altituderef = Describe(gps, GpsDirectory.TagAltitudeRef);
            speed = Describe(gps, GpsDirectory.TagSpeed);
            speedref = Describe(gps, GpsDirectory.TagSpeedRef);
            imgdirection = Describe(gps, GpsDirectory.TagImgDirection);
            imgdirectionref = Describe(gps, GpsDirectory.TagImgDirectionRef);
            destbearing = Describe(gps, GpsDirectory.TagDestBearing);
            destbearingref = Describe(gps, GpsDirectory.TagDestBearingRef);
            datestamp = Describe(gps, GpsDirectory.TagDateStamp);
            timestamp = Describe(gps, GpsDirectory.TagTimeStamp);
            destdistance = Describe(gps, GpsDirectory.TagDestDistance);
            track = Describe(gps, GpsDirectory.TagTrack);
            DOP = Describe(gps, GpsDirectory.TagDop);

            // These fields come only from the IIM block, so a file that carries IPTC solely inside
            // XMP leaves them all empty.
            objectName = Describe(IPTCDirectory, IptcDirectory.TagObjectName);
            keywords = Describe(IPTCDirectory, IptcDirectory.TagKeywords);
            dateCreated = Describe(IPTCDirectory, IptcDirectory.TagDateCreated);
            byLine = Describe(IPTCDirectory, IptcDirectory.TagByLine);
            byLineTitle = Describe(IPTCDirectory, IptcDirectory.TagByLineTitle);
            city = Describe(IPTCDirectory, IptcDirectory.TagCity);
            provinceOrState = Describe(IPTCDirectory, IptcDirectory.TagProvinceOrState);
            country = Describe(IPTCDirectory, IptcDirectory.TagCountryOrPrimaryLocationName);
            originalTransmissionReference = Describe(IPTCDirectory, IptcDirectory.TagOriginalTransmissionReference);
            headline = Describe(IPTCDirectory, IptcDirectory.TagHeadline);
            credit = Describe(IPTCDirectory, IptcDirectory.TagCredit);
            source = Describe(IPTCDirectory, IptcDirectory.TagSource);
            copyrightNotes = Describe(IPTCDirectory, IptcDirectory.TagCopyrightNotice);
            caption = Describe(IPTCDirectory, IptcDirectory.TagCaption);
            captionWriter = Describe(IPTCDirectory, IptcDirectory.TagCaptionWriter);
            category = Describe(IPTCDirectory, IptcDirectory.TagCategory);
            specialInstructions = Describe(IPTCDirectory, IptcDirectory.TagSpecialInstructions);
            urgence = Describe(IPTCDirectory, IptcDirectory.TagUrgency);
            countryCode = Describe(IPTCDirectory, IptcDirectory.TagCountryOrPrimaryLocationCode);
            subjectReference = Describe(IPTCDirectory, IptcDirectory.TagSubjectReference);
            supplimentalCategories = Describe(IPTCDirectory, IptcDirectory.TagSupplementalCategories);
            subLocation = Describe(IPTCDirectory, IptcDirectory.TagSubLocation);
            objectAttributeReference = Describe(IPTCDirectory, IptcDirectory.TagObjectAttributeReference);
            iptcSoftware = Describe(IPTCDirectory, IptcDirectory.TagOriginatingProgram);
            releaseDate = Describe(IPTCDirectory, IptcDirectory.TagReleaseDate);
            releaseTime = Describe(IPTCDirectory, IptcDirectory.TagReleaseTime);
            expirationDate = Describe(IPTCDirectory, IptcDirectory.TagExpirationDate);
            expirationTime = Describe(IPTCDirectory, IptcDirectory.TagExpirationTime);
            editStatus = Describe(IPTCDirectory, IptcDirectory.TagEditStatus);
            editorialUpdate = Describe(IPTCDirectory, IptcDirectory.TagEditorialUpdate);
            fixtureID = Describe(IPTCDirectory, IptcDirectory.TagFixtureId);
            objectCycle = Describe(IPTCDirectory, IptcDirectory.TagObjectCycle);
            referenceService = Describe(IPTCDirectory, IptcDirectory.TagReferenceService);
            referenceDate = Describe(IPTCDirectory, IptcDirectory.TagReferenceDate);
            referenceNumber = Describe(IPTCDirectory, IptcDirectory.TagReferenceNumber);
            // IIM has no rating or scene code; they exist only in the XMP packet.
            iptcRating = xmp.TryGetValue("xmp:Rating", out string xmpRating) ? xmpRating : "";
            // The [1] index picks the first entry of the XMP scene array, so any later scene codes
            // are not read.
            sceneCaptureType = xmp.TryGetValue("Iptc4xmpCore:Scene[1]", out string xmpScene) ? xmpScene : "";

            // Both stay null when the file carries no ICC profile, and the photo info then shows
            // the colour space Magick.NET found instead.
            ColorSpaceDescription = ICCDirectory?.GetDescription(IccDirectory.TagColorSpace);
            ProfileDescription = ICCDirectory?.GetDescription(IccDirectory.TagTagDesc);
        }

        /// <summary>
        /// An EXIF tag from the main image directory, or from the EXIF sub-directory where most
        /// camera tags live.
        /// </summary>
        private string Exif(int tag)
        {
            // A tag present in the main directory wins even when the sub-directory also has it.
            string value = Describe(EXIFIFD0Directory, tag);
            return value != string.Empty ? value : Describe(EXIFSubIfdDirectory, tag);
        }

        private static string Describe(Directory directory, int tag)
        {
            // GetDescription gives null when the tag is absent, and the ?? turns both that and a
            // null directory into empty text, so these fields are never null.
            return directory?.GetDescription(tag) ?? string.Empty;
        }

        /// <summary>
        /// The converter made when the image was loaded, or a new one when loading failed.
        /// </summary>
        public ImageColorSpaceConverter GetColorSpaceConverter()
        {
            // The assignment inside ?? stores the new converter, so later calls return that same
            // instance instead of building another.
            return ColorSpaceConverter ?? (ColorSpaceConverter = new ImageColorSpaceConverter(this));
        }

        /// <summary>
        /// Puts the output's metadata on the image: the input's EXIF, IPTC and XMP when copying is
        /// on (without the orientation, which the pixels already follow, without the thumbnail of
        /// the unmarked photo, and without GPS when asked), then the selected IPTC rows by their
        /// IPTCmapping tag, and "Software Used" as the EXIF software. The profiles are kept so the
        /// stegomark step can put them back after it rewrites the file.
        /// </summary>
        public MagickImage updateMetaDataOutput(MagickImage image, Dictionary<string, string> exif, MagickFormat format)
        {
            ExifProfile exifProfile = null;
            IptcProfile iptcProfile = null;
            IXmpProfile xmpProfile = null;
            if (PersistentProps.IsCopyMetadataFromInputtoOutputFiles)
            {
                using (MagickImage input = new MagickImage())
                {
                    // Ping reads the header and profiles without decoding the pixels. The using
                    // block disposes the input image once its profiles have been taken.
                    input.Ping(_imagePath);
                    // The as cast gives null when the profile is not an ExifProfile, and that null
                    // is replaced by a new empty profile further down.
                    exifProfile = input.GetExifProfile() as ExifProfile;
                    iptcProfile = input.GetIptcProfile() as IptcProfile;
                    xmpProfile = input.GetXmpProfile();
                }
            }
            // XMP is written only when it was copied from an input that has it; no XMP packet is
            // ever created from scratch.
            if (xmpProfile != null)
            {
                if (PersistentProps.IsRemoveGPSData)
                {
                    // XMP keeps the GPS values under the EXIF names too, as elements or attributes.
                    var xmp = xmpProfile.ToXDocument();
                    // Remove on a query copies the matches first, so deleting while walking the
                    // tree is allowed. For example, an exif:GPSLatitude element and a GPSLongitude
                    // attribute are both removed.
                    xmp.Descendants().Where(element => element.Name.LocalName.StartsWith("GPS")).Remove();
                    xmp.Descendants().Attributes().Where(attribute => attribute.Name.LocalName.StartsWith("GPS")).Remove();
                    // A new profile is built from the edited document, and that new profile is
                    // what goes onto the image.
                    xmpProfile = XmpProfile.FromXDocument(xmp);
                }
                image.SetProfile(xmpProfile);
            }
            // Empty profiles stand in when copying is off or the input lacks the block, so the tag
            // writes below always have a target and the output always gets EXIF and IPTC profiles.
            exifProfile = exifProfile ?? new ExifProfile();
            iptcProfile = iptcProfile ?? new IptcProfile();
            exifProfile.RemoveValue(ExifTag.Orientation);
            exifProfile.RemoveThumbnail();
            if (PersistentProps.IsRemoveGPSData)
            {
                // Restricting the written IFDs to IFD0 and the EXIF IFD leaves the GPS IFD out
                // when the profile is written, without deleting each GPS tag one by one.
                exifProfile.AllowedIfds = ExifIfds.Ifd0 | ExifIfds.Exif;
            }

            // A fresh list is built on every call, and the dictionary keys must equal its
            // IPTCcoreKey values to match a row.
            List<IPTCModel> fields = new IPTCListContainer().IPTCList;
            foreach (KeyValuePair<string, string> item in exif)
            {
                // This key skips the IPTC list entirely, so it works even when no IPTCModel row
                // carries it.
                if (item.Key == "Software Used")
                {
                    exifProfile.SetValue(ExifTag.Software, item.Value);
                    continue;
                }
                IPTCModel field = fields.Find(f => f.IPTCcoreKey == item.Key);
                // A key with no matching row, or a row whose IPTCmapping is not an IptcTag name,
                // is skipped without notice. Enum.TryParse is case-sensitive here and also accepts
                // a numeric string.
                if (field == null || !Enum.TryParse(field.IPTCmapping, out IptcTag tag))
                {
                    continue;
                }
                // The set's keywords join the input's own when appending is on; any other tag,
                // repeatable ones included, is replaced.
                if (tag != IptcTag.Keyword || !PersistentProps.IsAppendKeywords)
                {
                    iptcProfile.RemoveValue(tag);
                }
                // A parsed date becomes a DateTimeOffset at the local offset. A DatePicker value
                // that does not parse falls through to the later branches and is stored as its raw
                // text.
                if (field.DisplayAs == "DatePicker" && DateTime.TryParse(item.Value, out DateTime date))
                {
                    iptcProfile.SetValue(tag, new DateTimeOffset(date));
                }
                else if (tag == IptcTag.Keyword)
                {
                    // Example: "sea; sky,,sun" becomes three keywords, sea, sky and sun. The empty
                    // piece between the doubled commas is dropped before trimming.
                    foreach (string keyword in item.Value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        iptcProfile.SetValue(tag, keyword.Trim());
                    }
                }
                else
                {
                    // Any other tag gets the whole value as one string; the earlier RemoveValue
                    // has already cleared any value from the input.
                    iptcProfile.SetValue(tag, item.Value);
                }
            }

            image.SetProfile(exifProfile);
            image.SetProfile(iptcProfile);
            // Both profiles are never null here, even when nothing was copied or set, so the
            // stegomark step always has a profile to put back.
            globalEXIFProfileMDE = exifProfile;
            globalIPTCProfileMDE = iptcProfile;
            // Returns the same image it was given, with its profiles changed in place.
            return image;
        }
    }
}
