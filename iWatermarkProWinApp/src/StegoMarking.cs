using System;
using iWatermarkPro.Stegomark;
using System.Windows;
using iWatermarkProWinApp.Utilities;
using System.IO;
using System.Drawing;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Holds no resources, so Dispose does nothing and exists only so callers can use a using
    /// block.
    /// </summary>
    class StegoMarking : IDisposable
    {
        /// <summary>
        /// The password used when none is given, both to embed a stegomark and to reveal one
        /// (StegoViewerViewModel), so a mark made without a password reads back without one.
        /// </summary>
        public const String DefaultPassword = "DEFAULT_STEGO_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Apply Stegomark to image file.
        /// </summary>
        /// <param name="imageReader">Image reader used to resolve watermark tag values</param>
        /// <param name="stegoMarkText">Text for Stegwo Marking</param>
        public StegoMarkingState ApplyStegoMark(ImageReader imageReader, String stegoMarkText,
            String stegoMarkPassword, String _imageSourcePath, String _outputImagePath, 
            Boolean _onlyStegoMark)
        {
            StegoMarkingState stegoMarkingState = StegoMarkingState.nothing_happened;
            String tempImagePath = null;

            // Exceptions are swallowed; callers only see nothing_happened, and logging happens
            // only when file logging is enabled.
            try
            {
                // Get text
                String txt = WatermarkTagValues.GetWatermarkTextString(imageReader, stegoMarkText, _imageSourcePath);

                // Password
                String password = stegoMarkPassword;
                // Strength
                int _stegoMarkStrength = 100;

                // An empty text after tag resolution is rejected before the native library is
                // called.
                if (String.IsNullOrEmpty(txt))
                {
                    return StegoMarkingState.empty_content;
                }

                // Default password
                if (String.IsNullOrEmpty(password)) password = DefaultPassword;

                // Initialize Stegomark Objct
                Stegomark _stegoMark = new Stegomark();

                // Check image for stegomark capabelitites
                int messageLength = _stegoMark.AnalyzeImageForMaxMsgLength(_imageSourcePath);

                // not enough message length
                if (messageLength < txt.Length) return StegoMarkingState.text_length_exceed;

                // File name
                String fileName = Path.GetFileName(_outputImagePath);
                // DIR
                String dir = Path.GetDirectoryName(_outputImagePath);
                // EXTENSION
                String ext = Path.GetExtension(_outputImagePath);

                
                // Embeds into a temporary file in the output folder, keeping the output extension,
                // so a failed embed never touches an existing output file.
                tempImagePath = dir + "\\" + "tempImage" + ext;
                int embedResult = _stegoMark.EmbedText(password, txt, _imageSourcePath, tempImagePath, (UInt16)(_stegoMarkStrength));

                // End of Process
                switch (embedResult)
                {
                    // Successful embedded
                    case 0:
                        stegoMarkingState = StegoMarkingState.successful;
                        // File.Move throws if the target exists, so any previous output is deleted
                        // first.
                        if (File.Exists(_outputImagePath))
                        {
                            File.Delete(_outputImagePath);
                        }
                        // Only a zero result promotes the temporary file; on any other end it is
                        // removed below.
                        File.Move(tempImagePath, _outputImagePath);
                        break;
                    // Password size to short
                    case 1:
                        stegoMarkingState = StegoMarkingState.short_password;
                        break;
                    // Format error
                    case 2:
                        stegoMarkingState = StegoMarkingState.corrupt_image_format;
                        break;
                    // Message length to long
                    case 3:
                        stegoMarkingState = StegoMarkingState.text_length_exceed;
                        break;
                    // Unknown return codes fall through and report nothing_happened.
                    default:
                        break;
                }

                return stegoMarkingState;
            }
            catch (Exception e)
            {
                if (Properties.iWatermarkProWinApp.Default.IsWritingFilesLog)
                {
                    LogManager.GetInstance().GoLogMessage(e.Message +
                        "Aborted stegomark processing: Source File =" + _imageSourcePath +
                        "OutPut File = " + _outputImagePath, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);

                }
            }
            finally
            {
                if (tempImagePath != null && File.Exists(tempImagePath))
                {
                    File.Delete(tempImagePath);
                }
            }
            return StegoMarkingState.nothing_happened;
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
            
        }
    }
}
