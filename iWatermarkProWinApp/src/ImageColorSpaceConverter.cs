/*
 * Turns a watermarked image back into the source image's format, color space and ICC profile
 * before it is written. A caller first fills the source properties from the original image, then
 * calls SaveOutputImageInNativeFormat. That path picks the output format from an extension and
 * applies quality and progressive JPEG settings. It then runs colorProfileAdjustments, which may
 * pull in the user's chosen ICC profile through getprofileByName, adds metadata through the
 * ImageReader, and ends in setImageDensity, which sets resolution, optionally sharpens, writes and
 * disposes the image. ConvertImagetoOriginalColorSpace is a separate path that rewrites an already
 * saved file in place.
 */
using ImageMagick;
using iWatermarkPro;
using iWatermarkProWinApp.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace iWatermarkProWinApp
{
    public class ImageColorSpaceConverter : IDisposable
    {
        /// <summary>
        /// Settings are read on every access, so the profile names, output format, JPEG, metadata,
        /// resize and logging choices that apply are those in effect at call time.
        /// </summary>
        static iWatermarkProWinApp.Properties.iWatermarkProWinApp PersistentProps
        {
            get
            {
                return iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default;
            }
        }
        /// <summary>
        /// Supplies updateMetaDataOutput; the image it returns is the one that goes on to density
        /// and writing.
        /// </summary>
        private ImageReader _imageReader;
        /// <summary>
        /// The source image's embedded ICC profile, or null when it had none; null steers both
        /// conversion paths toward the user-selected profile.
        /// </summary>
        public IColorProfile sourceImageColorProfile
        { get; set; }
        public MagickFormat sourceImageFormat
        { get; set; }
        /// <summary>
        /// CMYK, Gray and RGB/sRGB select which user profile AddUserSelectedColorProfile applies,
        /// and non-RGB values are assigned back onto the output image.
        /// </summary>
        public ColorSpace sourceImageColorSpace
        { get; set; }
        /// <summary>
        /// Read only by ConvertImagetoOriginalColorSpace, and only for non-RGB sources, to decide
        /// whether the user-selected profile goes on top.
        /// </summary>
        public bool selfAddedColorProfile
        { get; set; }
		public Density SourceImageDensity
        { get; set; }
        public ImageColorSpaceConverter(ImageReader imageReader)
        {
			_imageReader = imageReader;
        }

        /// <summary>
        /// Reloads the file at the given path, sets quality and format, restores the source color
        /// space and profiles, and overwrites the same path. The source format is kept when its
        /// Magick name matches the System.Drawing format name, e.g. Png with ImageFormat.Png;
        /// otherwise Jpeg, Png, Tiff and Bmp map by name, and anything else becomes Jpeg. Only
        /// MagickException is caught, and it is logged with the output folder setting rather than
        /// the file path, and nothing is written.
        /// </summary>
        public void ConvertImagetoOriginalColorSpace(string _watermarkedImagePath, int _imageQuality, ImageFormat _format, string RGBProfilePath, string CMYKProfilePath, string GRAYProfilePath)
        {
            try
            {
                MagickImage converted  = new MagickImage(_watermarkedImagePath);
                converted.Quality = (uint)_imageQuality;
                if(sourceImageFormat.ToString().Equals(_format.ToString()))
                {
                    converted.Format = sourceImageFormat;
                }
                else
                {
                    switch (_format.ToString())
                    {
                        case "Jpeg":
                            converted.Format = MagickFormat.Jpeg;
                            break;
                        case "Png":
                            converted.Format = MagickFormat.Png;
                            break;
                        case "Tiff":
                            converted.Format = MagickFormat.Tiff;
                            break;
                        case "Bmp":
                            converted.Format = MagickFormat.Bmp;
                            break;
                        default:
                            converted.Format = MagickFormat.Jpeg;
                            break;
                    }
                }
                
                // For RGB sources, the user-selected profile is used only when the source had no
                // profile of its own.
                if (sourceImageColorSpace == ColorSpace.sRGB || sourceImageColorSpace == ColorSpace.RGB)
                {
                    converted.SetProfile(ImageMagick.ColorProfile.SRGB);
                    if (sourceImageColorProfile != null)
                    {
                        converted.SetProfile(sourceImageColorProfile);
                    }
                    else
                    {
                        converted = AddUserSelectedColorProfile(converted);
                    }
                }
                else
                {
                    converted.SetProfile(ImageMagick.ColorProfile.SRGB);
                    if (sourceImageColorProfile != null)
                        converted.SetProfile(sourceImageColorProfile);
                    // For non-RGB sources the color space is assigned after the sRGB and source
                    // profiles are set, and the user profile follows only when
                    // selfAddedColorProfile is true.
                    converted.ColorSpace = sourceImageColorSpace;

                    if (selfAddedColorProfile)
                    {
                        converted = AddUserSelectedColorProfile(converted);
                    }
                }


                converted.Write(_watermarkedImagePath);
            }
            catch (MagickException ex)
            {
                LogManager.GetInstance().GoLogMessage("Error while converting to original color space. Detail:\n\t" + PersistentProps.outputFolderPath + " ,Exception Details: " + ex.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
            }
        }
        /// <summary>
        /// Chooses between the user-selected profile and the source profile. For example,
        /// addNonDefinedProfile with no source profile, or removeOldAddNewProfile with a source
        /// profile, takes the user's profile. Both flags false with a source profile re-applies
        /// that profile, setting the color space first for non-RGB sources. With no source profile
        /// and no flag, only the color space is restored. Any exception is logged, and the image is
        /// returned as it stands.
        /// </summary>
        public MagickImage colorProfileAdjustments(MagickImage magickImage, bool addNonDefinedProfile, bool removeOldAddNewProfile)
        {
            try
            {
                if ((addNonDefinedProfile && sourceImageColorProfile == null) ||
                    (sourceImageColorProfile != null && removeOldAddNewProfile != false ))
                {
                    // The recursive call passes both flags false, so it cannot reenter this
                    // branch; it runs once and lands in the source-profile branch.
                    magickImage = AddUserSelectedColorProfile(magickImage);
                    // A chosen profile that is not found keeps the source's.
                    if (magickImage.GetColorProfile() == null && sourceImageColorProfile != null)
                        return colorProfileAdjustments(magickImage, false, false);
                }
                else if (sourceImageColorProfile != null)
                {
                    if (sourceImageColorSpace == ColorSpace.sRGB || sourceImageColorSpace == ColorSpace.RGB)
                    {
                        magickImage.SetProfile(sourceImageColorProfile);
                    }
                    else
                    {
                        magickImage.ColorSpace = sourceImageColorSpace;
                        magickImage.SetProfile(sourceImageColorProfile);
                    }

                }
                else
                {
                    magickImage.ColorSpace = sourceImageColorSpace;
                }                
                return magickImage;
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error: Adding Color Profile to Image" + ex.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
                return magickImage ;
            }
        }
        /// <summary>
        /// Applies the settings' profile for the source color space. Formats outside the list,
        /// color spaces other than CMYK, RGB/sRGB and Gray, and blank profile paths all return the
        /// image unchanged. CMYK and Gray set the source profile again before the user profile,
        /// while RGB sets only the user profile. Only MagickException is caught here; other
        /// exceptions reach colorProfileAdjustments.
        /// </summary>
        private MagickImage AddUserSelectedColorProfile(MagickImage image)
        {
            try
            {
                string userselectedRGBpath = getprofileByName(PersistentProps.ICCProfileRGB, globalDefines._profilesRGB);
                // Jpg and Jpeg are both listed because the output switch can set either one,
                // depending on the extension.
                if (image.Format == MagickFormat.Jpg ||
                     image.Format == MagickFormat.Tiff ||
                     image.Format == MagickFormat.Eps ||
                    image.Format == MagickFormat.Gif ||
                    image.Format == MagickFormat.Jpeg ||
                     image.Format == MagickFormat.Png ||
                    image.Format == MagickFormat.Nef ||
                    image.Format == MagickFormat.Cr2 ||
                    image.Format == MagickFormat.Psd ||
                    image.Format == MagickFormat.Dng ||
                    image.Format == MagickFormat.Orf ||
                    image.Format == MagickFormat.Arw ||
                    image.Format == MagickFormat.Raf ||
                    image.Format == MagickFormat.Bmp ||
                    image.Format == MagickFormat.Bmp2 ||
                    image.Format == MagickFormat.Bmp3 
                    )
                {

                    if (sourceImageColorSpace == ColorSpace.CMYK)
                    {
                        string userselectedCMYKpath = getprofileByName(PersistentProps.ICCProfileCMYK, globalDefines._profilesCMYK);
                        if (!userselectedCMYKpath.IsNullOrWhiteSpace())
                        {
                            var profile = new ImageMagick.ColorProfile(userselectedCMYKpath);
                            image.ColorSpace = sourceImageColorSpace;
                            if (sourceImageColorProfile != null)
                            {
                                image.SetProfile(sourceImageColorProfile);
                            }
                            image.SetProfile(profile);
                        }
                    }
                    else if (sourceImageColorSpace == ColorSpace.RGB || sourceImageColorSpace == ColorSpace.sRGB)
                    {
                        if (!userselectedRGBpath.IsNullOrWhiteSpace())
                        {
                            var profile = new ImageMagick.ColorProfile(userselectedRGBpath);
                            image.ColorSpace = sourceImageColorSpace;
                            image.SetProfile(profile);
                        }
                    }
                    else if (sourceImageColorSpace == ColorSpace.Gray)
                    {
                        string userselectedGRAYpath = getprofileByName(PersistentProps.ICCProfileGray, globalDefines._profilesGRAY);
                        if (!userselectedGRAYpath.IsNullOrWhiteSpace())
                        {
                            var profile = new ImageMagick.ColorProfile(userselectedGRAYpath);
                            image.ColorSpace = sourceImageColorSpace;
                            if (sourceImageColorProfile != null)
                            {
                                image.SetProfile(sourceImageColorProfile);
                            }
                            image.SetProfile(profile);
                        }
                    }
                }
                return image;
            }
            catch (MagickException ex)
            {
                LogManager.GetInstance().GoLogMessage("Error: Adding Color Profile to Image" + ex.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
            }
            return image;
        }
        
        public void Dispose()
        {
        }

        /// <summary>
        /// Writes the final file, then optionally copies the input creation time onto it. Every
        /// failure is logged and passed on, so the caller never takes an unwritten file as saved.
        /// </summary>
        public void SaveOutputImageInNativeFormat(BitmapSource underProcessImage, string sourceFilePath, string outputFilePath, DateTime creationTimestamp, int _imageQuality, MagickFormat _format, bool addNonDefinedProfile, bool removeOldAddNewProfile)
        {

            try
            {
                //Now Convert to Original Color Space here
                //Magick.NET replaces original Jpeg image metatags with its own tags - source:http://stackoverflow.com/questions/11615637/strange-tiff-information-from-magick-net
                //Therefore IPTC data will be added after updating output image color space to original color space
                ConvertImagetoOriginalColorSpaceAndSave(outputFilePath, underProcessImage, sourceFilePath, _imageQuality, _format, addNonDefinedProfile, removeOldAddNewProfile);

                //Match Metadata Creation time
                if (PersistentProps.IsCopyInputCreationDateToOutputFile)
                {
                    // Runs only after conversion has written the file without throwing, so the new
                    // file takes the source's creation time.
                    File.SetCreationTime(outputFilePath, creationTimestamp);
                }


                // Written to file only when both the writing-files and the general log settings
                // are on; the suffixes record which profile flags were used.
                LogManager.GetInstance().GoLogMessage("-->" + outputFilePath + (addNonDefinedProfile ? ", add profile if not defined" : "" ) + (removeOldAddNewProfile? ", replaced profile":""), globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, PersistentProps.IsWritingFilesLog && PersistentProps.IsGeneralLog);
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error: Save image (src:" + sourceFilePath + ") in native color format" + ex.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
                // A MagickException from the conversion has already been logged there, so it is
                // logged twice before it reaches the caller.
                throw;
            }
        }
        /// <summary>
        /// Builds the output from the in-memory watermarked bitmap, not the file on disk. The steps
        /// run in order: format, quality, profiles, metadata, then density, sharpening and the
        /// write inside setImageDensity. sourceFilePath is used only for its extension.
        /// </summary>
        private void ConvertImagetoOriginalColorSpaceAndSave(string _watermarkedImagePath, BitmapSource _watermarkedImage, string sourceFilePath, int _imageQuality, MagickFormat _format, bool addNonDefinedProfile, bool removeOldAddNewProfile)
        {
            try
            {
                //Read byte array as stream
                MagickImage converted = new MagickImage();
                // Whatever format ImageMagick detects on reading stays in place when the extension
                // matches no case below.
                converted.Read(_watermarkedImage.ToByteArray());

                converted.Quality = (uint)_imageQuality;
                string extension = null;
                // MagickFormat.Null or the Orignal setting uses the source extension; otherwise
                // the format name is used, e.g. MagickFormat.Png gives ".Png", which the switch
                // lowers to ".png".
                if (_format != MagickFormat.Null)
                {
                    // Setting value Orignal keeps the source file extension even when a format was
                    // passed in.
                    if (PersistentProps.outputImageFormat == (int)Models.OutputImageFormat.Formats.Orignal)
                    {
                        extension = Path.GetExtension(sourceFilePath).ToLower();
                    }
                    else
                    {
                        extension = "." + _format.ToString();
                    }
                }
                else
                {
                    extension = Path.GetExtension(sourceFilePath).ToLower();
                }

                // An unmatched or empty extension, as from a source path without one, leaves the
                // format as read.
                switch (extension.ToLower())
                {
                    case ".jpe":
                        converted.Format = MagickFormat.Jpe;
                        break;

                    case ".jpg":
                        converted.Format = MagickFormat.Jpg;
                        break;
                    case ".jpeg":
                        converted.Format = MagickFormat.Jpeg;
                        break;
                    case ".png":
                        //Convert Quality from (1 -- 100) to PNG compression (100 - tens of Quality, e.g. 65 -> 40)
                        //Quality below 10 gives 90 and Quality 100 gives 0
                        //To keep ui and backend values in sync follow the same approach

                        if (_imageQuality < 10)
                        {
                            _imageQuality = 90;
                        }
                        else if (_imageQuality == 100)
                        {
                            _imageQuality = 0;
                        }
                        else
                        {
                            _imageQuality = _imageQuality / 10;
                            _imageQuality = _imageQuality * 10;
                            _imageQuality = 100 - _imageQuality;
                        }
                        converted.Quality = (uint)_imageQuality;

                        converted.Format = MagickFormat.Png;
                        break;

                    case ".tiff":
                        converted.Format = MagickFormat.Tiff;
                        break;
                    case ".tif":
                        converted.Format = MagickFormat.Tif;
                        break;
                    case ".psd":
                        converted.Format = MagickFormat.Psd;
                        break;
                    case ".dng":
                        converted.Format = MagickFormat.Dng;
                        break;
                    case ".bmp":
                        converted.Format = MagickFormat.Bmp;
                        break;
                    case ".gif":
                        converted.Format = MagickFormat.Gif;
                        break;
                    case ".nef":
                        converted.Format = MagickFormat.Nef;
                        break;
                    case ".cr2":
                        converted.Format = MagickFormat.Cr2;
                        break;
                    case ".orf":
                        converted.Format = MagickFormat.Orf;
                        break;
                    case ".pbm":
                        converted.Format = MagickFormat.Pbm;
                        break;
                    case ".pef":
                        converted.Format = MagickFormat.Pef;
                        break;
                    case ".arw":
                        converted.Format = MagickFormat.Arw;
                        break;
                    case ".dcr":
                        converted.Format = MagickFormat.Dcr;
                        break;
                    case ".mrw":
                        converted.Format = MagickFormat.Mrw;
                        break;
                    case ".webp":
                        converted.Format = MagickFormat.WebP;
                        break;

                }

                // Whichever extension a JPEG output has.
                if (PersistentProps.IsUseJPEGProgressive &&
                    (converted.Format == MagickFormat.Jpeg || converted.Format == MagickFormat.Jpg || converted.Format == MagickFormat.Jpe))
                {
                    // Progressive JPEG always writes at quality 100, ignoring the passed quality.
                    converted.Quality = 100;
                    converted.Settings.Interlace = Interlace.Jpeg;
                }

                // Runs after the format is assigned, so AddUserSelectedColorProfile checks its
                // format list against the output format rather than the source one.
                converted = colorProfileAdjustments(converted, addNonDefinedProfile, removeOldAddNewProfile);

                // Starts empty, so a failed lookup below still leaves a dictionary for the
                // software entry.
                Dictionary<String, String> exif = new Dictionary<String, String>();
                try
                {
                    if (PersistentProps.IsAddIPTCandXMPMetadataInformation)
                    {
                        exif = utilFileIOAndImage.GetSelectedEXIFItemsList();
                    }
                }
                catch (Exception ex)
                {
                    LogManager.GetInstance().GoLogMessage("Error: Adding IPTC data to image" + ex.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
                }

                // The null-conditional skips the entry if the selected list came back null;
                // Dictionary.Add throws ArgumentException when the key already exists.
                exif?.Add("Software Used", "iWatermark Pro 2");

                // Format is passed again so the metadata update and the write use the format
                // chosen above.
                converted = _imageReader.updateMetaDataOutput(converted, exif, converted.Format);
                setImageDensity(converted, _watermarkedImagePath, converted.Format);
                
            }
            catch (MagickException ex)
            {
                // Other exception types pass straight to SaveOutputImageInNativeFormat, which logs
                // and rethrows all of them.
                LogManager.GetInstance().GoLogMessage("Error: Converting image to original color space" + ex.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
                throw;
            }
        }
        /// <summary>
        /// A linear, case-sensitive match on Name that returns the first hit's FilePath; with no
        /// match, or an empty list, the name itself is returned and used as the path.
        /// </summary>
        public string getprofileByName(string profileName, List<ICSProfile> _profiles)
        {
            foreach (ICSProfile profile in _profiles)
            {
                if (profile.Name.Equals(profileName))
                {
                    return profile.FilePath;
                }
            }
            return profileName;
        }

        /// <summary>
        /// A wrapper around colorProfileAdjustments that, on an exception, logs and returns the
        /// image passed in.
        /// </summary>
        public MagickImage addColorProfileToImage(MagickImage sourceImage, bool addNonDefinedProfile, bool removeOldAddNewProfile)
        {
            try
            {
                string iccPathRGB = getprofileByName(PersistentProps.ICCProfileRGB, globalDefines._profilesRGB);
                string iccPathCMYK = getprofileByName(PersistentProps.ICCProfileCMYK, globalDefines._profilesCMYK);
                string iccPathGRAY = getprofileByName(PersistentProps.ICCProfileGray, globalDefines._profilesGRAY);

                sourceImage = colorProfileAdjustments(sourceImage, addNonDefinedProfile, removeOldAddNewProfile);
                return sourceImage;
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error: Adding Profile To Preview Image" + ex.Message, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
                return sourceImage;
            }
        }

		/// <summary>
		/// The last step of the save path writes in the given format and then disposes the image,
		/// so callers must not use it afterwards. Resampling needs resize enabled, resample enabled
		/// and a non-zero resolution; a resolution of 300, for example, becomes new Density(300).
		/// Otherwise SourceImageDensity is copied as it is.
		/// </summary>
		public void setImageDensity(MagickImage NativeColorSpaceImage, string _watermarkedImagePath, MagickFormat format)
		{
			Density dens=null;
			//if user has enabled resize image preference
			//and resample image resolution option 
			if (PersistentProps.IsResizeImagesEnabled &&
				PersistentProps.IsResampleImagesResolutionEnabled &&
				PersistentProps.ResizingResampleResolution != 0)
			{
				dens = new Density(PersistentProps.ResizingResampleResolution);
				NativeColorSpaceImage.Density = dens;

			}
			else
			{
				//preserve orignal image density
				NativeColorSpaceImage.Density = SourceImageDensity;
			}


			if(PersistentProps.IsSharpenImage)
			{
				// Sharpening runs on the final image, after profiles and metadata, just before the
				// write.
				NativeColorSpaceImage.Sharpen();
			}

			NativeColorSpaceImage.Write(_watermarkedImagePath, format);
			NativeColorSpaceImage.Dispose();

		}
	}
}
