/*
 * Embeds hidden text into an image file rather than drawing on a bitmap, so DrawWatermark yields
 * null and the work happens in EmbedStegomark. That method first settles the text and password.
 * They come either from a modal prompt seeded with the model's values or, when the apply-to-all
 * setting is on, from static fields the last prompt filled. It then asks StegoMarking to write the
 * marked image from the source path to the output path. On success it reopens the output with
 * Magick.NET, sets its density and rewrites it with the reader's EXIF and IPTC profiles. Each
 * failure state is logged and shown in a message box.
 */
using System.Windows.Media.Imaging;
using iWatermarkProWinApp.ViewModels;
using iWatermarkProWinApp.Views;
using iWatermarkProWinApp.Utilities;
using System.Windows;
using ImageMagick;
using System.Threading;
using iWatermarkProWinApp.Models;
using System.Diagnostics;

namespace iWatermarkProWinApp
{
    public class StegoMarkWatermark : Watermark
    {
        /// <summary>
        /// This is null when Model is not a StegomarkWatermarkModel, and EmbedStegomark then throws
        /// on its first line.
        /// </summary>
        private StegomarkWatermarkModel _model { get => Model as StegomarkWatermarkModel; }

        public StegoMarkWatermark(StegomarkWatermarkModel model) => Model = model;

        // Used to cache the stegomark text and password used for preperation from the last image for applying to all.
        private static string cachedStegomarkText = string.Empty;
        /// <summary>
        /// These are static, so one pair is shared by every instance for the life of the process.
        /// Both start empty, so turning on apply-to-all before any prompt has run passes empty
        /// values to ApplyStegoMark.
        /// </summary>
        private static string cachedStegomarkPassword = string.Empty;

        /// <summary>
        /// Produces no bitmap for any input. The mark is applied to files through EmbedStegomark.
        /// </summary>
        public override BitmapSource DrawWatermark(BitmapSource sourceImage) => null;

        /// <summary>
        /// Embed stegomark into the image.
        /// </summary>
        /// <param name="sourceImagePath">Source Image Path.</param>
        /// <param name="outputImagePath">Output Image Path.</param>
        public void EmbedStegomark(ImageReader imageReader, string sourceImagePath, string outputImagePath)
        {
            // Loading the stegomark text and password from the model
            string stegomarkText = _model.Text;
            string stegomarkPassword = _model.Password;

            // StegoMarking is disposed when the method ends, whichever result it returns.
            using (StegoMarking stegoMarking = new StegoMarking())
            {
                StegoMarkingState result;

                // The setting is read once per image. Every image is prompted for until the
                // setting is on; after that no dialog appears and the pair cached by the last
                // prompt is used.
                if (!Properties.iWatermarkProWinApp.Default.checkBoxStegoApplyToAll)
                {
                    StegoPrompt form = StegoPrompt.Get(MainWindow.main);
                    StegoPromptViewModel viewModel = new StegoPromptViewModel();

                    try
                    {
                        viewModel.StegoPrompt.StegoText = stegomarkText;
                        viewModel.StegoPrompt.StegoPassword = stegomarkPassword;
                        // PasswordBox.Password cannot be data-bound, so the box is filled by hand
                        // and read back from the form after the dialog closes.
                        form.OptionalPassword.Password = viewModel.StegoPrompt.StegoPassword;
                        form.DataContext = viewModel;
                        // ShowDialog blocks until the prompt closes. Any exception while setting
                        // up or showing it is only traced, and the code carries on with the view
                        // model's current values.
                        form.ShowDialog();

                    }
                    catch
                    {
                        Trace.WriteLine("Exception occured");
                    }

                    // When the user proceeds with the prompt's values, the edited text and the
                    // password box content are used for this image and cached for later ones.
                    if (viewModel.StegoPrompt.ProcesWithCurrentSettings == true)
                    {
                        cachedStegomarkText = stegomarkText = viewModel.StegoPrompt.StegoText;
                        cachedStegomarkPassword = stegomarkPassword = form.OptionalPassword.Password;
                    }
                    else
                    {
                        // Otherwise this image keeps the model's text and password, while the
                        // cache takes the view model's StegoPassword rather than what is in the
                        // password box.
                        cachedStegomarkText = viewModel.StegoPrompt.StegoText;
                        cachedStegomarkPassword = viewModel.StegoPrompt.StegoPassword;
                    }
                }
                else
                {
                    stegomarkText = cachedStegomarkText;
                    stegomarkPassword = cachedStegomarkPassword;
                }

                result = stegoMarking.ApplyStegoMark(imageReader, stegomarkText, stegomarkPassword, sourceImagePath, outputImagePath, true);
                switch (result)
                {
                    case StegoMarkingState.successful:
                        {
                            // The freshly written output is loaded and passed to the reader's
                            // colour-space converter with MagickFormat.Jpeg to set its density.
                            MagickImage im = new MagickImage(outputImagePath);
                            imageReader.GetColorSpaceConverter().setImageDensity(im, outputImagePath, MagickFormat.Jpeg);

                            // Writing iptc and exif profiles
                            try {
                                // im2 is read from disk after that call, so it starts from the
                                // file as the density step left it. The reader's EXIF and IPTC
                                // profiles are attached and the file is overwritten in place. An
                                // exception here is swallowed, so a failure while copying profiles
                                // is never reported.
                                MagickImage im2 = new MagickImage(outputImagePath);
                                im2.SetProfile(imageReader.globalEXIFProfileMDE);
                                im2.SetProfile(imageReader.globalIPTCProfileMDE);
                    
                                im2.Write(outputImagePath);
                            } catch {
                            }

                            break;
                        }
                    // Each failure state writes a log line naming the output path and then shows a
                    // localized modal message, so a batch pauses at every image that fails.
                    case StegoMarkingState.empty_content:
                        LogManager.GetInstance().GoLogMessage("Error applying stegomark on image '" + outputImagePath + "'. Text or password is not specified.", globalDefines.pLogStatus.WRITE_WATERMARKLAYOUT_LOG, true);
                        MessageBox.Show(globalDefines.gResx.GetString("Errorstegomark", Thread.CurrentThread.CurrentCulture) + outputImagePath + globalDefines.gResx.GetString("PasswordEmpty", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    case StegoMarkingState.empty_password:
                        LogManager.GetInstance().GoLogMessage("Error applying stegomark on image '" + outputImagePath + "'. No password provided.", globalDefines.pLogStatus.WRITE_WATERMARKLAYOUT_LOG, true);
                        MessageBox.Show(globalDefines.gResx.GetString("Errorstegomark", Thread.CurrentThread.CurrentCulture) + outputImagePath + globalDefines.gResx.GetString("NoPassword", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    case StegoMarkingState.text_length_exceed:
                        LogManager.GetInstance().GoLogMessage("Error Applying stegomark on image '" + outputImagePath + "'. Text Length Exceeded the possible limit for image.", globalDefines.pLogStatus.WRITE_WATERMARKLAYOUT_LOG, true);
                        MessageBox.Show(globalDefines.gResx.GetString("Errorstegomark", Thread.CurrentThread.CurrentCulture) + outputImagePath + globalDefines.gResx.GetString("TextLengthExceed", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    case StegoMarkingState.short_password:
                        LogManager.GetInstance().GoLogMessage("Error applying stegomark on image '" + outputImagePath + "'. Password length is short.", globalDefines.pLogStatus.WRITE_WATERMARKLAYOUT_LOG, true);
                        MessageBox.Show(globalDefines.gResx.GetString("Errorstegomark", Thread.CurrentThread.CurrentCulture) + outputImagePath + globalDefines.gResx.GetString("PasswordLenghtShort", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    case StegoMarkingState.corrupt_image_format:
                        LogManager.GetInstance().GoLogMessage("Error applying stegomark on image '" + outputImagePath + "'. Image format is not supported.", globalDefines.pLogStatus.WRITE_WATERMARKLAYOUT_LOG, true);
                        MessageBox.Show(globalDefines.gResx.GetString("Errorstegomark", Thread.CurrentThread.CurrentCulture) + outputImagePath + globalDefines.gResx.GetString("FormatNotSported", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    // Any state not listed above is reported as an unknown error.
                    default:
                        LogManager.GetInstance().GoLogMessage("Error applying stegomark on image '" + outputImagePath + "'. Unknown error.", globalDefines.pLogStatus.WRITE_WATERMARKLAYOUT_LOG, true);
                        MessageBox.Show(globalDefines.gResx.GetString("Errorstegomark", Thread.CurrentThread.CurrentCulture) + outputImagePath + globalDefines.gResx.GetString("UnknownError", Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                }
            }
        }
    }
}
