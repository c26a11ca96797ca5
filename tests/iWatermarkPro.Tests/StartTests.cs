using ImageMagick;
using iWatermarkProWinApp;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using Xunit;

namespace iWatermarkPro.Tests
{
    /// <summary>
    /// The start: how a command line is routed (the window that acts on it cannot run here) and
    /// the first-run content unpacked into the library, which the test run keeps in a temporary
    /// home (FoundationsTests' module initializer).
    /// </summary>
    [Collection("Settings")]
    public class StartTests
    {
        private const string Program = "iWatermarkProWinApp.dll";

        [Fact]
        public void RegistrationLinkIsReadWhole()
        {
            // The shell splits the link at the space of the name; a browser may add a slash.
            var link = CommandLineArguments.GetRegistrationLink(new[] { Program, "IWATERMARKPRO2://?name=Ann", "Lee&email=ann@example.com&register=iw-abcde-fghij-rm/" });

            Assert.Equal(3, link.Count);
            Assert.Equal("Ann Lee", link["name"]);
            Assert.Equal("ann@example.com", link["email"]);
            Assert.Equal("iw-abcde-fghij-rm", link["register"]);
            // The link is looked for in args[1] only, and files after it do not make a quiet run.
            Assert.False(CommandLineArguments.IsQuietMode(new[] { Program, "iWatermarkPro2://?name=Ann", "Logo.iwk4", "a.jpg" }));
            Assert.Null(CommandLineArguments.GetRegistrationLink(new[] { Program, "Logo.iwk4", "iWatermarkPro2://?name=Ann" }));
        }

        [Fact]
        public void WatermarkFileWithImagesRunsQuietlyAndAloneIsImported()
        {
            string[] quiet = { Program, "Logo.iwk4", "a.JPG", "notes.txt", "b.nef" };
            string[] import = { Program, "Logo.iwk4", "Other.IWK4" };

            Assert.True(CommandLineArguments.IsQuietMode(quiet));
            Assert.Equal(new[] { "Logo.iwk4" }, CommandLineArguments.GetWatermarkFiles(quiet));
            Assert.Equal(new[] { "a.JPG", "b.nef" }, CommandLineArguments.GetImageFiles(quiet));
            Assert.False(CommandLineArguments.IsQuietMode(import));
            Assert.Equal(import.Skip(1), CommandLineArguments.GetWatermarkFiles(import));
            // args[0] is the program itself, never a payload.
            Assert.False(CommandLineArguments.IsQuietMode(new[] { "Logo.iwk4", "a.jpg" }));
        }

        [Fact]
        public void FirstRunUnpacksTheLibraryAndTheColourProfiles()
        {
            string library = globalDefines.GetLibraryResourcesFullyQualifiedPath();

            globalDefines.ExtractLibraryFiles();
            globalDefines.ExtractColorProfileFiles();
            iWatermarkProWinApp.iWatermarkPro.loadColorProfiles();

            string[] tagFolders = Directory.GetDirectories(Path.Combine(library, "Text", "Metadata")).Select(Path.GetFileName).OrderBy(name => name).ToArray();
            Assert.Equal(new[] { "Contact Card", "EXIF", "File Attributes" }, tagFolders);
            Assert.All(tagFolders, folder => Assert.NotEmpty(Directory.GetFiles(Path.Combine(library, "Text", "Metadata", folder), "*.rtf")));
            foreach (string image in new[] { "DefaultImage.png", "QRCODE_0.jpg", Path.Combine("Samples", "Images", "SamplePreview.JPG"), Path.Combine("Samples", "Images", "NoPreview.JPG") })
                Assert.True(new MagickImageInfo(Path.Combine(library, "Images", image)).Width > 0, image);
            Assert.Equal(MagickFormat.Ico, new MagickImageInfo(Path.Combine(library, "Images", globalDefines.AppIconName)).Format);
            Assert.Contains(globalDefines._profilesRGB, profile => profile.Name == "sRGB");
            Assert.Contains(globalDefines._profilesGRAY, profile => profile.Name == "Gray");

            // An archive need not hold an entry for each folder of its files.
            string archive = Path.Combine(Path.GetTempPath(), "Library" + Guid.NewGuid().ToString("N") + ".zip");
            using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("Text/Metadata/EXIF/Model.rtf").Open()))
                writer.Write("<Model>");
            ZipUtil.Extract(archive, archive + "_");
            Assert.Equal("<Model>", File.ReadAllText(Path.Combine(archive + "_", "Text", "Metadata", "EXIF", "Model.rtf")));
            File.Delete(archive);
            Directory.Delete(archive + "_", true);
        }

        [Fact]
        public void HashReadsAFileThatCannotBeWritten()
        {
            // A running program's file opens for reading only.
            string program = Environment.ProcessPath;

            Assert.Equal(Convert.ToHexString(MD5.HashData(File.ReadAllBytes(program))), MD5Calculator.CalculateMD5HashValue(program));
        }
    }
}
