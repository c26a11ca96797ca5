using ImageMagick;
using iWatermarkProWinApp;
using iWatermarkProWinApp.Utilities;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace iWatermarkPro.Tests
{
    /// <summary>
    /// The .iwk4 file and the text tags. WatermarkItem and the models hold WPF colours and brushes,
    /// so the exporter, the parser and the model factory cannot run here; what runs is the plist
    /// writer with its embedded picture, read the way IWKParser.Load reads, and tag resolution.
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
        public void PlistWrittenAsTheExporterDoesReadsBackWithItsPicture()
        {
            string picture = MakePhoto("logo.jpg", 8, 6);
            string file = Path.Combine(_folder, "Logo.iwk4");
            var writer = new PListWriter(file);
            writer.WriteStartDocument();
            writer.WriteDocType("", "", "", "");
            writer.WriteStartElement("plist");
            writer.WriteAttributeString("version", "1.0");
            writer.WriteStartElement("dict");
            writer.WriteElementString("key", "ReadOnly");
            writer.WriteElementString("true", "");
            writer.WriteElementString("key", "Name");
            writer.WriteElementString("string", "Logo & <year>");
            writer.WriteElementString("key", "imbedded");
            writer.WriteStartElement("array");
            writer.WriteElementString("string", "~/Images/logo.jpg");
            writer.WriteElementString("data", Base64Converter.ConvertFromImageToBase64(picture));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteFullEndElement();
            writer.Close();

            Assert.Contains("<!DOCTYPE plist PUBLIC \"-//Apple//DTD PLIST 1.0//EN\" \"http://www.apple.com/DTDs/PropertyList-1.0.dtd\">", File.ReadAllText(file));
            XDocument doc;
            using (XmlReader reader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                doc = XDocument.Load(reader);
            }
            var entries = doc.Element("plist").Element("dict").Elements().ToList();
            Assert.Equal(new[] { "key", "true", "key", "string", "key", "array" }, entries.Select(e => e.Name.LocalName));
            Assert.True(entries[1].IsEmpty);
            Assert.Equal("Logo & <year>", entries[3].Value);
            string copy = Path.Combine(_folder, "copy.jpg");
            Base64Converter.SaveBase64StringToFile(entries[5].Element("data").Value, copy);
            Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(copy));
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

        [Fact]
        public void ContactCardTagsTakeTheCardNotTheLicensee()
        {
            Set("Name", "Ann Smith");
            Set("Company", "Smith Photo");
            Set("LicenseeFullName", "Someone Else");

            Assert.Equal("© Ann Smith, Smith Photo", WatermarkTagValues.GetWatermarkTextString(null, "© <me>, <ab.company>", "x.jpg"));
        }
    }
}
