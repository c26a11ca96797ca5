using ImageMagick;
using iWatermarkProWinApp;
using iWatermarkProWinApp.Utilities;
using System.IO;
using Xunit;

namespace iWatermarkPro.Tests
{
    /// <summary>
    /// The text tags of a watermark. WatermarkItem and the models hold WPF colours and brushes, so
    /// the .iwk4 exporter, the parser and the model factory cannot run here.
    /// </summary>
    [Collection("Settings")]
    public class WatermarkFileTests : TemporaryFilesTest
    {
        private string MakePhoto(string name, int width, int height)
        {
            string path = Path.Combine(_folder, name);
            using (var image = new MagickImage(MagickColors.SteelBlue, (uint)width, (uint)height))
            {
                var exif = new ExifProfile();
                exif.SetValue(ExifTag.Model, "TestCam 1");
                exif.SetValue(ExifTag.Artist, "Ann");
                image.SetProfile(exif);
                image.Write(path, MagickFormat.Jpeg);
            }
            return path;
        }

        [Fact]
        public void TagsTakeTheValuesOfTheWatermarkedImage()
        {
            string photo = MakePhoto("holiday.jpg", 64, 48);
            var reader = new ImageReader(photo);
            reader.LoadImage();

            string text = WatermarkTagValues.GetWatermarkTextString(reader, "<Model> by <artist>: <file name no extension> <image (w x h)>", photo);

            Assert.Equal("TestCam 1 by Ann: holiday 64 x 48", text);
        }
    }
}
