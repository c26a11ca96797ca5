/*
 * Each test builds small JPEGs with Magick.NET in the base class's _folder, runs the reading,
 * writing or catalogue code on them, and reads the results back. Tests that edit rows of
 * IPTCListContainer().IPTCList or replace globalDefines._profilesRGB copy the old values first and
 * restore them in finally, so later tests start from the same state. The Settings collection makes
 * xUnit run these tests one after another rather than in parallel with other tests in that
 * collection.
 */
using ImageMagick;
using iWatermarkProWinApp;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace iWatermarkPro.Tests
{
    /// <summary>
    /// Image metadata: reading it, writing the selected set into an output, the metadata set file
    /// and the ICC profile catalogue. Settings are changed in memory only and put back afterwards;
    /// files go to a temporary folder.
    /// </summary>
    [Collection("Settings")]
    public class MetadataTests : TemporaryFilesTest
    {
        /// <summary>
        /// A small JPEG with camera EXIF, a GPS position and, when given, IPTC values.
        /// </summary>
        private string NewPhoto(string name, params (IptcTag Tag, string Value)[] iptcValues)
        {
            // The 40 by 30 size is what the width check later expects as "40".
            string path = Path.Combine(_folder, name);
            using (var image = new MagickImage(MagickColors.SkyBlue, 40, 30))
            {
                var exif = new ExifProfile();
                exif.SetValue(ExifTag.Make, "TestCam");
                exif.SetValue(ExifTag.Model, "X100");
                // Only the latitude reference is set, which is enough for a test to see whether
                // GPS data survives ("N") or was removed ("").
                exif.SetValue(ExifTag.GPSLatitudeRef, "N");
                image.SetProfile(exif);
                // With no values, the photo gets no IPTC profile at all, which is the case
                // populateImageInformation rejects.
                if (iptcValues.Length > 0)
                {
                    var iptc = new IptcProfile();
                    foreach (var item in iptcValues)
                        iptc.SetValue(item.Tag, item.Value);
                    image.SetProfile(iptc);
                }
                // The embedded sRGB profile is what ProfileDescription is expected to name.
                image.SetProfile(ImageMagick.ColorProfile.SRGB);
                image.Write(path, MagickFormat.Jpeg);
            }
            return path;
        }

        private static IPTCModel Row(List<IPTCModel> rows, string coreKey)
        {
            // Single throws if the core key is missing or appears twice, so a test fails at the
            // lookup instead of editing the wrong row.
            return rows.Single(row => row.IPTCcoreKey == coreKey);
        }

        [Fact]
        public void LoadedImageFillsTheReadersExifIptcGpsAndProfileFields()
        {
            var reader = new ImageReader(NewPhoto("in.jpg", (IptcTag.Title, "Harbour"), (IptcTag.City, "Oslo")));

            // The image is disposed at once; the assertions below rely only on the fields that
            // LoadImage filled on the reader.
            using (var image = reader.LoadImage())
                Assert.NotNull(image);

            Assert.Equal("TestCam", reader.make);
            Assert.Equal("X100", reader.model);
            Assert.Equal("Harbour", reader.objectName);
            Assert.Equal("Oslo", reader.city);
            Assert.Equal("N", reader.latituderef);
            // A field the photo does not carry reads as an empty string, not null.
            Assert.Equal("", reader.headline);
            Assert.Equal("40", reader.imgWidth);
            Assert.Contains("RGB", reader.ColorSpaceDescription);
            Assert.Contains("sRGB", reader.ProfileDescription);
        }

        [Fact]
        public void MissingOrUnreadableFilesLoadAsNullAndImageWithoutIptcIsNoMetadataSet()
        {
            string garbage = Path.Combine(_folder, "broken.jpg");
            File.WriteAllText(garbage, "not an image");
            string noIptc = NewPhoto("plain.jpg");

            // A missing file and a file holding text both give null instead of an exception.
            Assert.Null(new ImageReader(Path.Combine(_folder, "missing.jpg")).LoadImage());
            Assert.Null(new ImageReader(garbage).LoadImage());
            Assert.Throws<InvalidDataException>(() => IWKMetadataImportExport.Instance.populateImageInformation(noIptc, (int)MetadataRange.Ranges.Corporate));
        }

        [Fact]
        public void OutputGetsTheSelectedRangesSetOverTheInputsMetadataWithoutGps()
        {
            // Copy the input's metadata, strip GPS, append keywords, and write only the Basic
            // range of rows.
            Set("IsCopyMetadataFromInputtoOutputFiles", true);
            Set("IsRemoveGPSData", true);
            Set("IsAppendKeywords", true);
            Set("IPTCXMPMetadataRange", (int)MetadataRange.Ranges.Basic);
            string input = NewPhoto("in.jpg", (IptcTag.Keyword, "boat"), (IptcTag.Title, "Old title"));
            using (var photo = new MagickImage(input))
            {
                // The XMP packet holds a label plus GPS data in both attribute and element form,
                // so the check below covers both ways GPS can appear.
                photo.SetProfile(new XmpProfile(System.Text.Encoding.UTF8.GetBytes(
                    "<x:xmpmeta xmlns:x='adobe:ns:meta/'><rdf:RDF xmlns:rdf='http://www.w3.org/1999/02/22-rdf-syntax-ns#'>" +
                    "<rdf:Description xmlns:xmp='http://ns.adobe.com/xap/1.0/' xmlns:exif='http://ns.adobe.com/exif/1.0/' xmp:Label='Keep' exif:GPSLatitude='59,54.5N'>" +
                    "<exif:GPSLongitude>10,45.2E</exif:GPSLongitude></rdf:Description></rdf:RDF></x:xmpmeta>")));
                photo.Write(input);
            }
            var reader = new ImageReader(input);
            string output = Path.Combine(_folder, "out.jpg");
            List<IPTCModel> rows = new IPTCListContainer().IPTCList;
            // The snapshot is positional and is restored by index in finally.
            var before = rows.Select(row => row.IPTCvalue).ToList();
            try
            {
                Row(rows, "ObjectName").IPTCvalue = "Sunset";
                Row(rows, "Keywords").IPTCvalue = "sea, sky";
                // A Professional row keeps its value but is not in the Basic range.
                Row(rows, "Sub-location").IPTCvalue = "Pier";
                // As the save path joins them (ImageColorSpaceConverter.ConvertImagetoOriginalColorSpaceAndSave).
                var selected = utilFileIOAndImage.GetSelectedEXIFItemsList();
                selected.Add("Software Used", "iWatermark Pro 2");

                // The target is a fresh red image with no metadata, so everything checked below
                // has to come from the input, the rows or the selected items.
                using (var image = reader.updateMetaDataOutput(new MagickImage(MagickColors.Red, 10, 10), selected, MagickFormat.Jpeg))
                    image.Write(output, MagickFormat.Jpeg);
            }
            finally
            {
                for (int i = 0; i < rows.Count; i++)
                    rows[i].IPTCvalue = before[i];
            }

            var written = new ImageReader(output);
            written.loadMetadataWithMetadataExtractor();
            Assert.Equal("Sunset", written.objectName);
            // Keywords append rather than replace: the input's "boat" followed by the row's "sea,
            // sky", split at the comma, gives "boat;sea;sky".
            Assert.Equal(new[] { "boat", "sea", "sky" }, written.keywords.Split(';'));
            // Sub-location stays empty because its row is outside the Basic range.
            Assert.Equal("", written.subLocation);
            // Make was never set on the red image, so it has to be copied from the input's EXIF.
            Assert.Equal("TestCam", written.make);
            Assert.Equal("iWatermark Pro 2", written.software);
            // The input's "N" is gone because GPS removal is on.
            Assert.Equal("", written.latituderef);
            using (var image = new MagickImage(output))
            {
                string xmp = image.GetXmpProfile().ToXDocument().ToString();
                Assert.Contains("Keep", xmp);
                // The label survives while both GPS forms are stripped from the XMP.
                Assert.DoesNotContain("GPS", xmp);
            }
        }

        [Fact]
        public void OutputGetsTheChosenProfileOrKeepsTheInputsWhenTheChosenOneIsNotFound()
        {
            // The input carries AdobeRGB1998 so a kept input profile can be told apart from the
            // chosen sRGB one.
            string input = Path.Combine(_folder, "adobe.jpg");
            using (var image = new MagickImage(MagickColors.SkyBlue, 40, 30))
            {
                image.SetProfile(ImageMagick.ColorProfile.AdobeRGB1998);
                image.Write(input, MagickFormat.Jpeg);
            }
            string chosen = Path.Combine(_folder, "web.icc");
            File.WriteAllBytes(chosen, ImageMagick.ColorProfile.SRGB.ToByteArray());
            var reader = new ImageReader(input);
            // The input is loaded once before the converter is asked for, so the converter is made
            // after the reader has read the input's profile.
            using (reader.LoadImage()) { }
            var converter = reader.GetColorSpaceConverter();
            var savedProfiles = globalDefines._profilesRGB;
            try
            {
                // "Remove the input's profile and add the chosen one", as the save step asks it.
                globalDefines._profilesRGB = new List<ICSProfile> { new ICSProfile { Name = "web", FilePath = chosen } };
                Set("ICCProfileRGB", "web");
                using (var output = converter.colorProfileAdjustments(new MagickImage(MagickColors.Red, 10, 10) { Format = MagickFormat.Jpeg }, false, true))
                    Assert.Equal(ImageMagick.ColorProfile.SRGB.ToByteArray(), output.GetColorProfile().ToByteArray());

                // With no profile chosen, the output keeps the input's AdobeRGB1998 profile.
                Set("ICCProfileRGB", null);
                using (var output = converter.colorProfileAdjustments(new MagickImage(MagickColors.Red, 10, 10) { Format = MagickFormat.Jpeg }, false, true))
                    Assert.Equal(ImageMagick.ColorProfile.AdobeRGB1998.ToByteArray(), output.GetColorProfile().ToByteArray());

                // A chosen profile file that Magick cannot read keeps the input's profile too.
                File.WriteAllBytes(chosen, new byte[] { 1, 2, 3, 4 });
                Set("ICCProfileRGB", "web");
                using (var output = converter.colorProfileAdjustments(new MagickImage(MagickColors.Red, 10, 10) { Format = MagickFormat.Jpeg }, false, true))
                    Assert.Equal(ImageMagick.ColorProfile.AdobeRGB1998.ToByteArray(), output.GetColorProfile().ToByteArray());
            }
            finally
            {
                globalDefines._profilesRGB = savedProfiles;
            }
        }

        [Fact]
        public void MetadataSetIsExportedForItsRangeAndImportedBack()
        {
            string setFile = Path.Combine(_folder, "set" + globalDefines.IWMKMetaSetExtension);
            // There are 39 distinct values, "value 0" to "value 38", so each row's value shows
            // which position it came from.
            string[] values = Enumerable.Range(0, 39).Select(i => "value " + i).ToArray();
            // These are fresh copies holding only the core keys, so the import writes into them
            // and leaves the shared list alone.
            var rows = new IPTCListContainer().IPTCList.Select(row => new IPTCModel { IPTCcoreKey = row.IPTCcoreKey }).ToList();

            IWKMetadataImportExport.Instance.exportToXML(setFile, (int)MetadataRange.Ranges.Basic, values);
            // The file is exported with the Basic range and imported asking for Corporate. Only
            // the first 13 rows are expected to get values, and the rest are expected to read
            // empty.
            IWKMetadataImportExport.Instance.ImportMetadataFromXML(setFile, (int)MetadataRange.Ranges.Corporate, rows);

            Assert.Equal(values.Take(13), rows.Take(13).Select(row => row.IPTCvalue));
            Assert.All(rows.Skip(13), row => Assert.Equal("", row.IPTCvalue));
            File.WriteAllText(setFile, "<plist><dict/></plist>");
            // A plist with no metadata in it makes the import throw InvalidDataException.
            Assert.Throws<InvalidDataException>(() => IWKMetadataImportExport.Instance.ImportMetadataFromXML(setFile, 0, rows));
        }

        [Fact]
        public void SetTakenFromAnImageFillsTheRowsOfTheRange()
        {
            // The IPTC date is in CCYYMMDD form; the row should show it as a short date in the
            // current culture, for example 1/31/2024 under en-US.
            string photo = NewPhoto("in.jpg", (IptcTag.Title, "Harbour"), (IptcTag.CreatedDate, "20240131"), (IptcTag.Contact, "Desk"));
            List<IPTCModel> rows = new IPTCListContainer().IPTCList;
            var before = rows.Select(row => row.IPTCvalue).ToList();
            // The photo's "Desk" contact is expected not to replace this value, because Contact is
            // outside the Basic range.
            string contact = Row(rows, "Contact").IPTCvalue;
            try
            {
                IWKMetadataImportExport.Instance.populateImageInformation(photo, (int)MetadataRange.Ranges.Basic);

                Assert.Equal("Harbour", Row(rows, "ObjectName").IPTCvalue);
                Assert.Equal(new DateTime(2024, 1, 31).ToShortDateString(), Row(rows, "DateCreated").IPTCvalue);
                // Headline is in the range but missing from the photo, so its row is cleared to an
                // empty string.
                Assert.Equal("", Row(rows, "Headline").IPTCvalue);
                Assert.Equal(contact, Row(rows, "Contact").IPTCvalue);
            }
            finally
            {
                for (int i = 0; i < rows.Count; i++)
                    rows[i].IPTCvalue = before[i];
            }
        }

        [Fact]
        public void ProfileCatalogueKeepsTheIccFilesOfTheAskedColourSpace()
        {
            File.WriteAllBytes(Path.Combine(_folder, "web.icc"), ImageMagick.ColorProfile.SRGB.ToByteArray());
            File.WriteAllBytes(Path.Combine(_folder, "press.icm"), ImageMagick.ColorProfile.USWebCoatedSWOP.ToByteArray());
            // These bytes give a file with the ICC header's colour space field set to GRAY and the
            // acsp signature, and no real profile data.
            var gray = new byte[132];
            System.Text.Encoding.ASCII.GetBytes("GRAY").CopyTo(gray, 16);
            System.Text.Encoding.ASCII.GetBytes("acsp").CopyTo(gray, 36);
            File.WriteAllBytes(Path.Combine(_folder, "mono.icc"), gray);
            // These are the same bytes under a .txt name; only the .icc and .icm files are
            // expected in the catalogue.
            File.WriteAllBytes(Path.Combine(_folder, "copy.txt"), gray);
            // This file is too short to hold an ICC header, so no colour space list includes it.
            File.WriteAllBytes(Path.Combine(_folder, "short.icc"), new byte[20]);
            var catalogue = new iWatermarkProWinApp.ColorProfile();

            Func<iWatermarkProWinApp.ColorProfile.ColorSpaces, string[]> names = space =>
                catalogue.GetProfiles(space, _folder).Select(profile => profile.Name).ToArray();

            Assert.Equal(new[] { "web" }, names(iWatermarkProWinApp.ColorProfile.ColorSpaces.SPACE_RGB));
            Assert.Equal(new[] { "press" }, names(iWatermarkProWinApp.ColorProfile.ColorSpaces.SPACE_CMYK));
            Assert.Equal(new[] { "mono" }, names(iWatermarkProWinApp.ColorProfile.ColorSpaces.SPACE_GRAY));
            // FilePath holds the full path, while Name is the file name without its extension.
            Assert.Equal(Path.Combine(_folder, "web.icc"), catalogue.GetProfiles(iWatermarkProWinApp.ColorProfile.ColorSpaces.SPACE_RGB, _folder)[0].FilePath);
            // A folder that does not exist gives an empty list, not an exception.
            Assert.Empty(catalogue.GetProfiles(iWatermarkProWinApp.ColorProfile.ColorSpaces.SPACE_RGB, Path.Combine(_folder, "none")));
        }
    }
}
