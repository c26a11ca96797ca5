/*
 * Opens the image file whose path is given at construction, decodes it with Magick.NET, and turns
 * it upright from its orientation tag when the file type supports one. LoadImage is the main
 * entry: it runs loadMetadataWithMetadataExtractor, then LoadImageAndICCProfile (which calls
 * getImage and hands the ICC profile, format, color space and density to a new
 * ImageColorSpaceConverter), then reads the file size and last-write time. getResizedBitmapSource
 * is a separate path that decodes the file again and returns a WPF BitmapSource for display.
 * Failures are logged through LogManager and come back as null results instead of exceptions. The
 * string fields all start empty, and the code here writes only imgWidth, imgHeight, imgSize and
 * modificationTime.
 */
using ImageMagick;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using MetadataExtractor.Formats.Icc;
using MetadataExtractor.Formats.Iptc;
using System;
using System.IO;
using System.Windows.Media.Imaging;


namespace iWatermarkProWinApp.Utilities
{




    /// <summary>
    /// This class collects Metadata information from images
    /// </summary>

    public partial class ImageReader
    {
        /// <summary>
        /// Every read in this class uses this path; the constructor also copies it into the public
        /// sourceImagePath.
        /// </summary>
        private string _imagePath;
        /// <summary>
        /// Density of the decoded image, copied in LoadImageAndICCProfile; it is also given to
        /// ColorSpaceConverter.SourceImageDensity.
        /// </summary>
        public Density Actualdensity;
        /// <summary>
        /// Stays null until an image decodes in LoadImageAndICCProfile, and each successful call
        /// replaces it with a new converter built around this reader.
        /// </summary>
        public ImageColorSpaceConverter ColorSpaceConverter;
        private ExifDirectoryBase EXIFSubIfdDirectory;
        private ExifIfd0Directory EXIFIFD0Directory;
        private IptcDirectory IPTCDirectory;
        private IccDirectory ICCDirectory;
        private string Actualorientation = "";
        public string sourceImagePath = "";
        public string artist = "";
        public string applicationNotes = "";
        public string cameraOwnerName = "";
        public string compression = "";
        public string copyright = "";
        public string datetime = "";
        public string documentname = "";
        public string hostcomputer = "";
        public string imagedescription = "";
        public string make = "";
        public string model = "";
        public string orientation = "";
        public string resolutionunit = "";
        public string software = "";
        public string transferfunction = "";
        public string whitepoint = "";
        public string xresolution = "";
        public string yresolution = "";
        public string imagenumber = "";
        public string aperturevalue = "";
        public string brightnessvalue = "";
        public string cfapattern = "";
        public string colorspace = "";
        public string componentsconfiguration = "";
        public string compressedbitsperpixel = "";
        public string contrast = "";
        public string customrendered = "";
        public string datetimedigitized = "";
        public string datetimeoriginal = "";
        public string devicesettingdescription = "";
        public string digitalzoomratio = "";
        public string exifversion = "";
        public string exposurebiasvalue = "";
        public string exposureindex = "";
        public string exposuremode = "";
        public string exposureprogram = "";
        public string exposuretime = "";
        public string filesource = "";
        public string flash = "";
        public string flashenergy = "";
        public string flashpixversion = "";
        public string fnumber = "";
        public string focallength = "";
        public string focallenin35mmfilm = "";
        public string focalplaneresolutionunit = "";
        public string focalplanexresolution = "";
        public string focalplaneyresolution = "";
        public string gaincontrol = "";
        public string gamma = "";
        public string imageuniqueid = "";
        public string isospeedratings = "";
        public string makernote = "";
        public string maxaperturevalue = "";
        public string meteringmode = "";
        public string relatedsoundfile = "";
        public string saturation = "";
        public string scenecapturetype = "";
        public string scenetype = "";
        public string sensingmethod = "";
        public string sharpness = "";
        public string shutterspeedvalue = "";
        public string spatialfrequencyresponse = "";
        public string spectralsensitivity = "";
        public string subjectdistance = "";
        public string subjectdistancerange = "";
        public string subjectlocation = "";
        public string subsectime = "";
        public string subsectimedigitized = "";
        public string subsectimeoriginal = "";
        public string usercomment = "";
        public string whitebalance = "";
        public string lensid = "";
        public string lensinfo = "";
        public string lensmodel = "";
        public string gpsversion = "";
        public string latitude = "";
        public string longitude = "";
        public string latituderef = "";
        public string longituderef = "";
        public string altitude = "";
        public string altituderef = "";
        public string speed = "";
        public string subjectArea = "";
        public string speedref = "";
        public string imgdirection = "";
        public string imgdirectionref = "";
        public string destbearing = "";
        public string destbearingref = "";
        public string rating = "";
        /// <summary>
        /// getImage sets both from the decoded size before orientation is corrected, so for a
        /// 90-degree orientation they describe the stored pixels, not the upright result.
        /// </summary>
        public string imgHeight = "";
        public string imgWidth = "";
        /// <summary>
        /// Human-readable size such as "1.5 MB", built in getImageSizeandModificationDate.
        /// </summary>
        public string imgSize = "";
        public string modificationTime = "";
        public string tileLength = "";
        public string datestamp = "";
        public string timestamp = "";
        public string destdistance = "";
        public string track = "";
        public string DOP = "";
        public string objectName = "";
        public string keywords = "";
        public string dateCreated = "";
        public string byLine = "";
        public string byLineTitle = "";
        public string city = "";
        public string provinceOrState = "";
        public string country = "";
        public string originalTransmissionReference = "";
        public string headline = "";
        public string credit = "";
        public string source = "";
        public string copyrightNotes = "";
        public string caption = "";
        public string captionWriter = "";
        public string category = "";
        public string specialInstructions = "";
        public string urgence = "";
        public string iptcRating = "";
        public string countryCode = "";
        public string subjectReference = "";
        public string sceneCaptureType = "";
        public string supplimentalCategories = "";
        public string subLocation = "";
        public string objectAttributeReference = "";
        public string iptcSoftware = "";
        public string releaseDate = "";
        public string releaseTime = "";
        public string expirationDate = "";
        public string expirationTime = "";
        public string editStatus = "";
        public string editorialUpdate = "";
        public string fixtureID = "";
        public string objectCycle = "";
        public string referenceService = "";
        public string referenceDate = "";
        public string referenceNumber = "";
		
        /// <summary>
        /// Gives the application's default settings instance; every log call here passes its
        /// IsGeneralLog flag.
        /// </summary>
        private static Properties.iWatermarkProWinApp PersistentProps
        {
            get { return Properties.iWatermarkProWinApp.Default; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ImageReader"/> class.
        /// </summary>
        /// <param name="imagePath">The image path.</param>
        public ImageReader(string imagePath)
        {
            // The constructor does not open the file, so a bad path only shows up when a load
            // method runs.
            sourceImagePath = _imagePath = imagePath;
        }

        /// <summary>
        /// Loads the metadata, the image with its color profile, and the file size and modification date.
        /// </summary>
        /// <returns></returns>
        public MagickImage LoadImage()
        {
            // The helpers catch their own errors, so decoding can fail and leave inputImage null
            // while this method still goes on to record size and date. The outer catch is reached
            // only by exceptions those helpers let through.
            try
            {



                // Extract metadata first 
                loadMetadataWithMetadataExtractor();

                // Load the image and set the orientation correctly based on the meta tags

                var inputImage = LoadImageAndICCProfile();




                // Load Image Size and Modification Date without loading the actual image
                getImageSizeandModificationDate();

                // A null result means the image did not decode. The size and date fields may still
                // be filled.
                return inputImage;
            }
            catch (Exception e)
            {
                LogManager.GetInstance().GoLogMessage("Error loading image and data Asynchronously in utilUtilities" + "'" + _imagePath + "'. Detail of error is:\n" + e.Message, (int)LogManager.LOG_ACTION_CODE.MODIFICATION_NOTIFICATION, PersistentProps.IsGeneralLog);
                return null;
            }
        }

        /// <summary>
        /// Loads the file image and ICC profile from the image path.
        /// </summary>
        /// <returns></returns>
        private MagickImage LoadImageAndICCProfile()
        {

            // The outer catch covers exceptions getImage does not handle, since getImage catches
            // only MagickException.
            try
            {

                var inputImage = getImage();
                if (inputImage != null)
                {

                    // The converter is created only after a successful decode, and it receives
                    // this reader.
                    ColorSpaceConverter = new ImageColorSpaceConverter(this);
                    // The profile read has its own try so that a failing GetColorProfile only
                    // logs, and the format, color space and density are still copied below. The
                    // profile itself can be null, hence the null-conditional in the log message.
                    try
                    {
                        ColorSpaceConverter.sourceImageColorProfile = inputImage.GetColorProfile(); // Getting the ICC Profile of the image.

                        LogManager.GetInstance().GoLogMessage("getImage in utilUtilities, sourceImageColorProfile for: '" + _imagePath + "\n\t is " + ColorSpaceConverter.sourceImageColorProfile?.Name.ToString() + ", color space:" + inputImage.ColorSpace.ToString(), (int)LogManager.LOG_ACTION_CODE.MODIFICATION_NOTIFICATION, PersistentProps.IsGeneralLog);
                    }
                    catch (Exception e)
                    {
                        LogManager.GetInstance().GoLogMessage("Error sourceImageColorProfile = GetColorProfile() in utilUtilities '" + _imagePath + "'. Detail of error is:\n" + e.Message, (int)LogManager.LOG_ACTION_CODE.MODIFICATION_NOTIFICATION, PersistentProps.IsGeneralLog);
                    }

                    ColorSpaceConverter.sourceImageFormat = inputImage.Format;
                    ColorSpaceConverter.sourceImageColorSpace = inputImage.ColorSpace;

                    Actualdensity = inputImage.Density;
                    ColorSpaceConverter.SourceImageDensity = inputImage.Density;

                    return inputImage;
                }


                // Reached only when getImage returned null, so no converter is created and the
                // density fields are left unchanged.
                return inputImage;
            }
            catch (Exception e)
            {
                LogManager.GetInstance().GoLogMessage("Image with the Color Profile Cannot be Loaded in utilUtilities " + e.Message, (int)LogManager.LOG_ACTION_CODE.MODIFICATION_NOTIFICATION, PersistentProps.IsGeneralLog);
                return null;
            }
        }

        /// <summary>
        /// Gets the size of the image and the modification date without loading the whole image into memory.
        /// </summary>
        private void getImageSizeandModificationDate()
        {
            // FileInfo.Length throws for a missing file. modificationTime is assigned before
            // Length is read, and imgSize then keeps its previous value.
            try
            {
                FileInfo fileInfo = new FileInfo(_imagePath);
                // Formatted with the current culture's date and time pattern.
                modificationTime = fileInfo.LastWriteTime.ToString();

                string[] sizes = { "B", "KB", "MB", "GB", "TB" };
                double len = fileInfo.Length;
                int order = 0;
                // Divides by 1024 until the value is under 1024 or the unit reaches TB. For
                // example, 1,572,864 bytes becomes 1536 KB and then 1.5 MB. A 1023-byte file stays
                // "1023 B", and sizes past the TB range are still shown in TB.
                while (len >= 1024 && order < sizes.Length - 1)
                {
                    order++;
                    len = len / 1024;
                }
                // "0.##" keeps at most two decimals and drops trailing zeros, so 1.5 prints as
                // "1.5" and 2.0 prints as "2".
                imgSize = string.Format("{0:0.##} {1}", len, sizes[order]);
            }
            catch (Exception e)
            {
                LogManager.GetInstance().GoLogMessage(e.Message, (int)LogManager.LOG_ACTION_CODE.MODIFICATION_NOTIFICATION, PersistentProps.IsGeneralLog);
            }

        }

        /// <summary>
        /// Gets loaded image from file, upright if the file type supports orientation.
        /// </summary>
        /// <returns></returns>
        public MagickImage getImage()
        {
            try
            {
                // Decodes the whole file into memory. Only MagickException is caught here, and any
                // other exception goes to the caller.
                MagickImage _sourceImage = new MagickImage(_imagePath);

                imgWidth = _sourceImage.Width.ToString();
                imgHeight = _sourceImage.Height.ToString();
                // Whether orientation is corrected depends only on the path, through
                // IsImageFileTypeSupportOrientation. When it is corrected, the returned object is
                // the same instance, modified in place.
                return _imagePath.IsImageFileTypeSupportOrientation() ? GetImageWithOrientation(_sourceImage) : _sourceImage;
            }
            catch (MagickException e)
            {
                LogManager.GetInstance().GoLogMessage("Error loading image in utilUtilities '" + _imagePath + "'. Detail of error is:\n" + e.Message, (int)LogManager.LOG_ACTION_CODE.MODIFICATION_NOTIFICATION, PersistentProps.IsGeneralLog);
            }

            return null;



        }



        /// <summary>
        /// Gets the resized bitmap source from a file.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public BitmapSource getResizedBitmapSource(int width, int height)
        {
            try
            {
                // The file is decoded again here, separately from getImage, and none of the public
                // fields are updated.
                using (MagickImage img = new MagickImage(_imagePath, (uint)width, (uint)height))
                {
                    try
                    {
                        // Magick.NET's Resize keeps the aspect ratio and fits the image inside the
                        // box. For example, 4000x3000 into 800x800 gives 800x600. The resize runs
                        // before orientation correction, so the box applies to the stored,
                        // unrotated pixels.
                        img.Resize((uint)width, (uint)height);
                        // The BitmapSource is produced inside the using block, before img is
                        // disposed.
                        return (_imagePath.IsImageFileTypeSupportOrientation() ? GetImageWithOrientation(img) : img).ToBitmapSource();
                    }
                    catch
                    {
                        // If Resize throws, the image is still oriented and converted, just
                        // without resizing.
                        return (_imagePath.IsImageFileTypeSupportOrientation() ? GetImageWithOrientation(img) : img).ToBitmapSource();
                    }
                }
            }
            catch (MagickException e)
            {
                LogManager.GetInstance().GoLogMessage("Error loading image in utilUtilities '" + _imagePath + "'. Detail of error is:\n" + e.Message, (int)LogManager.LOG_ACTION_CODE.MODIFICATION_NOTIFICATION, PersistentProps.IsGeneralLog);
            }

            // Reached only after a MagickException. Other exception types from decoding or
            // conversion propagate to the caller.
            return null;
        }

        /// <summary>
        /// Maps the orientation tag to a mirror (Flop, left-right) and/or a rotation in degrees,
        /// with negative values turning counterclockwise. Mirrored tags are handled by a Flop
        /// followed by the rotation. For example, RightTop needs only a 90-degree turn, while
        /// RightBottom needs a Flop and then the same turn. Undefined, TopLeft and unknown values
        /// are left as they are.
        /// </summary>
        private MagickImage GetImageWithOrientation(MagickImage _sourceImage)
        {
            try
            {
                switch (_sourceImage.Orientation)
                {

                    case OrientationType.Undefined:
                        break;
                    case OrientationType.TopLeft:
                        break;
                    case OrientationType.TopRight:
                        _sourceImage.Flop();
                        break;
                    case OrientationType.BottomRight:
                        _sourceImage.Rotate(180);
                        break;
                    case OrientationType.BottomLeft:
                        _sourceImage.Flop();
                        _sourceImage.Rotate(180);
                        break;
                    case OrientationType.LeftTop:
                        _sourceImage.Flop();
                        _sourceImage.Rotate(-90);
                        break;
                    case OrientationType.RightTop:
                        _sourceImage.Rotate(90);
                        break;
                    case OrientationType.RightBottom:
                        _sourceImage.Flop();
                        _sourceImage.Rotate(90);
                        break;
                    case OrientationType.LeftBottom:
                        _sourceImage.Rotate(-90);
                        break;
                    default:
                        break;
                }


                // The tag is reset after the pixels are turned so that anything honoring
                // orientation later, such as a viewer or encoder, does not rotate the image a
                // second time.
                _sourceImage.Orientation = OrientationType.TopLeft;

                return _sourceImage;
            }
            catch // In this case image will not be rotated so we return the normal image
            {
                return _sourceImage;
            }
        }

        /// <summary>
        /// Setters are private, so only this class can assign these profile and description values.
        /// </summary>
        public ExifProfile globalEXIFProfileMDE { get; private set; }

        public IptcProfile globalIPTCProfileMDE { get; private set; }
        public string ColorSpaceDescription { get; private set; }
        public string ProfileDescription { get; private set; }
    }












}
