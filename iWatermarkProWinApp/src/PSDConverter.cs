using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows;
using iWatermarkPro;
using iWatermarkPro.Core;
using iWatermarkProWinApp.Models;

namespace iWatermarkProWinApp
{
    public class PSDConverter
    {
        #region WatermarkLayer

        private class WatermarkLayer
        {
            public string watermarkImagePath;
            public int X;
            public int Y;

            public WatermarkLayer(string path, int x, int y)
            {
                watermarkImagePath = path;
                X = x;
                Y = y;
            }
        }

        #endregion

        /// <summary>
        /// Static and shared by all calls; every entry adds one composite step to each command
        /// built afterwards.
        /// </summary>
        private static List<WatermarkLayer> watermarkLayers = new List<WatermarkLayer>();

        public PSDConverter() { }

        public static string ConvertWatermarkLayersToPSD(string baseLayerPath, string outputImagePath, Size outputImageSize, double resolution)
        {
            // A non-PSD base is laid over a white canvas of the output size; a PSD base supplies
            // its own layers.
            string baseCanvasArgument = " xc:white ";

            if (Path.GetExtension(baseLayerPath).ToLower() == ".psd")
                baseCanvasArgument = string.Empty;

            // Create 1st layer - base layer 
            string convertArguments = string.Empty;
            // For example a size of 800x600 with resolution 300 gives "convert -size 800x600
            // -density 300.0 xc:white "base" -geometry +0+0 -composite", whatever the culture.
            convertArguments = "convert -size " + outputImageSize.Width.ToString() + "x" + outputImageSize.Height.ToString() + " -density " + resolution.ToString("F1", CultureInfo.InvariantCulture) + baseCanvasArgument + " \"" + baseLayerPath + "\"" + " -geometry +0+0 -composite ";

            // Loop for each individual watermarks and ultimately they are output image components for final output image
            for (int i = 0; i < watermarkLayers.Count; i++)
            {
                convertArguments += " \"" + watermarkLayers[i].watermarkImagePath + "\""
                           + " -geometry +" + watermarkLayers[i].X.ToString() + "+" + watermarkLayers[i].Y.ToString() + " -composite ";
            }

            convertArguments += " \"" + outputImagePath + "\"";

            LogManager.GetInstance().GoLogMessage("PSD Convert Command:\n\t" + convertArguments, globalDefines.pLogStatus.WRITE_WRITEFILE_LOG, true);
            return convertArguments;
        }

        /// <summary>
        /// Runs the converter and returns whether it ended with success, so that a converter that
        /// fails to start, fails or is killed is not taken as having written the output.
        /// </summary>
        public static bool CreateOutputFile(string command)
        {
            try
            {
                using Process myProcess = new Process();
                myProcess.StartInfo.FileName = System.IO.Path.Combine(globalDefines.CurrentWorkingDirectory, globalDefines.GetConvertExe);
                myProcess.StartInfo.Arguments = command;
                myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                myProcess.Start();
                // A short first wait; a converter still running after it is watched by the loop
                // below, which ends it once it stops responding.
                myProcess.WaitForExit(100);

                // Timeout tracker
                int timetracker = 0;

                // Loop until process is ended
                while (!myProcess.HasExited)
                {
                    // If the process is still running, just wait for some time.
                    if (myProcess.Responding)
                    {
                        timetracker += 100;
                        // Wait for process to end
                        Thread.Sleep(100);
                    }
                    else
                    {
                        // If its not responding i.e. looks like it is hanged,
                        // end the process.
                        myProcess.Kill();
                    }
                }

                return myProcess.ExitCode == 0;
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
                return false;
            }
        }

        public static string CreatePSDtoJPGCommand(string psdPath, string outputPath)
        {
            string convertArguments = string.Empty;
            // "[0]" selects only the first layer or frame of the PSD.
            convertArguments = "convert " + " \"" + psdPath + "[0]" + "\""
                            + " \"" + outputPath + "\"";

            return convertArguments;
        }

        public static string CreateAnyImageToPSDThumbnailCommand(string inputPath, string outputPath)
        {
            string convertArguments = string.Empty;

            convertArguments = "convert " + " \"" + inputPath + "\"";
            // The size comes from the saved thumbnail width and height, for example "-thumbnail
            // 120x90"; ImageMagick keeps the aspect ratio within that box.
            convertArguments += " -thumbnail " + iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.textBoxThumbnailWidth.ToString() + "x" + iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.textBoxThumbnailHeight.ToString();
            convertArguments += " \"" + outputPath + "\"";

            return convertArguments;
        }
    }
}
