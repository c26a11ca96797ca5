/*
 * Tests the static helpers of iWatermarkPro that name output files, choose output folders and
 * filter input images. Each test writes settings first, then checks the returned name, path or
 * verdict. NewFile and NewImage create the inputs under _folder. NewFile writes zero-filled files
 * for tests where only the name or size matters. NewImage writes real JPEGs for tests where
 * dimensions or metadata must be read. The Settings collection stops these tests from running in
 * parallel with other tests in that collection.
 */
using ImageMagick;
using iWatermarkProWinApp;
using iWatermarkProWinApp.Models;
using System.IO;
using Xunit;
using Run = iWatermarkProWinApp.iWatermarkPro;

namespace iWatermarkPro.Tests
{
    /// <summary>
    /// The parts of the batch and one-by-one runs that load no WPF type: output names, output
    /// folders and input filters. Settings are changed in memory only and put
    /// back afterwards; files go to a temporary folder.
    /// </summary>
    [Collection("Settings")]
    public class RunTests : TemporaryFilesTest
    {
        /// <summary>
        /// Missing parent folders are created first, so a nested relative path like in/2020/b.jpg
        /// works. The bytes are all zero, so the file has the wanted length but is no readable
        /// image.
        /// </summary>
        private string NewFile(string relativePath, int length = 100)
        {
            string path = Path.Combine(_folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[length]);
            return path;
        }

        /// <summary>
        /// Writes a solid white JPEG of the given width and height. When a keyword is given, it is
        /// stored as an IPTC Keyword profile for the keyword filter to read back.
        /// </summary>
        private string NewImage(string name, uint width, uint height, string keyword = null)
        {
            string path = Path.Combine(_folder, name);
            using (var image = new MagickImage(MagickColors.White, width, height))
            {
                if (keyword != null)
                {
                    var iptc = new IptcProfile();
                    iptc.SetValue(IptcTag.Keyword, keyword);
                    image.SetProfile(iptc);
                }
                image.Write(path, MagickFormat.Jpeg);
            }
            return path;
        }

        /// <summary>
        /// Every argument except the source and index is fixed, so results differ only by the
        /// settings and the index.
        /// </summary>
        private string OutputName(string source, int index)
        {
            return Run.MakeOutputFileName(source, index, 10, "", "72");
        }

        [Fact]
        public void RenamePatternNamesEachOutputWithTheNextCounter()
        {
            Set("IsRenameImagesEnabled", true);
            Set("FileNamePattern", "[Prefix][Counter][-][File_Name].[FileExt]");
            Set("Prefix", "wm_");
            Set("CounterStart", 5);
            Set("LowercaseExtension", "");
            Set("IsLowerCaseExtension", true);
            string source = NewFile("Beach.JPG");

            // With CounterStart 5, index 0 gives 5 and index 1 gives 6. The empty custom extension
            // plus the lower-case option turn JPG into jpg.
            Assert.Equal("wm_5-Beach.jpg", OutputName(source, 0));
            Assert.Equal("wm_6-Beach.jpg", OutputName(source, 1));
        }

        [Fact]
        public void ExtensionFollowsTheCaseOptionTheCustomExtensionAndTheKeptFormat()
        {
            string source = NewFile("Photo.Jpg");
            Set("IsRenameImagesEnabled", false);
            Set("outputImageFormat", (int)OutputImageFormat.Formats.JPEG);
            Set("LowercaseExtension", "");
            Set("IsLowerCaseExtension", false);
            // With no custom extension and lower case off, the source extension Jpg is expected
            // back upper-cased as JPG.
            Assert.Equal("Photo.JPG", OutputName(source, 0));

            // A custom extension saved with its dot gets no second one.
            Set("LowercaseExtension", ".jpeg");
            Assert.Equal("Photo.jpeg", OutputName(source, 0));

            // "Keep original format" keeps the source's extension over one left by PNG.
            Set("LowercaseExtension", "png");
            Set("outputImageFormat", (int)OutputImageFormat.Formats.Orignal);
            Set("IsLowerCaseExtension", true);
            Assert.Equal("Photo.jpg", OutputName(source, 0));
        }

        [Fact]
        public void RenameWindowKeepsTheExtensionLowerCaseForTheSavedFormat()
        {
            Set("outputImageFormat", (int)OutputImageFormat.Formats.PNG);
            Set("IsLowerCaseExtension", true);
            Set("LowercaseExtension", "png");

            // Only constructing the view model is needed. The assertion reads the saved setting
            // directly to confirm construction left the lower-case png in place.
            new iWatermarkProWinApp.ViewModels.RenameViewModel();

            Assert.Equal("png", iWatermarkProWinApp.Properties.iWatermarkProWinApp.Default.LowercaseExtension);
        }

        /// <summary>
        /// Logo and Canon are the strings expected to reappear in the watermark-name and
        /// camera-make folders. Date and time are passed only when the date structure needs them.
        /// </summary>
        private string OutputFolder(DragDropImageInfo image, OutputFolderStructure.Structures structure, string date = "", string time = "")
        {
            Set("outputFolderStructure", (int)structure);
            return Run.GetOutputFileLocation(image, "Logo", "EOS 5D", "Canon", "", date, time, false);
        }

        [Fact]
        public void OutputFolderFollowsTheChosenStructure()
        {
            string output = Path.Combine(_folder, "out");
            // Automatic output is off, so the fixed outputFolderPath is the root of every expected
            // folder.
            Set("IsOutputAutomatic", false);
            Set("outputFolderPath", output);
            string input = Path.Combine(_folder, "in");
            // At 20 wide and 40 high the image is taller than wide, which is why the
            // portrait/landscape structure files it under Portrait.
            string tall = NewImage("tall.jpg", 20, 40);
            var image = new DragDropImageInfo(_folder, tall);
            var nested = new DragDropImageInfo(input, NewFile(Path.Combine("in", "2020", "b.jpg")));

            Assert.Equal(output, OutputFolder(image, OutputFolderStructure.Structures.flat));
            Assert.Equal(output + "\\Logo", OutputFolder(image, OutputFolderStructure.Structures.watermarkName));
            Assert.Equal(output + "\\Canon", OutputFolder(image, OutputFolderStructure.Structures.cameraMake));
            Assert.Equal(output + "\\Portrait", OutputFolder(image, OutputFolderStructure.Structures.portraitLanscape));
            // mirrorInput repeats the file's folder below its input root. b.jpg in in/2020 maps to
            // out/2020, while an image whose root is its own folder maps to out itself.
            Assert.Equal(output + "\\2020", OutputFolder(nested, OutputFolderStructure.Structures.mirrorInput));
            Assert.Equal(output, OutputFolder(image, OutputFolderStructure.Structures.mirrorInput));
            Assert.Equal(output + "\\" + Path.Combine("2024-01-02", "10-11-12"),
                OutputFolder(image, OutputFolderStructure.Structures.dateAndTime, "2024-01-02", "10-11-12"));
            // The helper creates the folder on disk as well as returning its path.
            Assert.True(Directory.Exists(output + "\\Logo"));
        }

        [Fact]
        public void TypeFilterPassesOnlyTheChosenImageKinds()
        {
            Set("isJPEGFilterEnabled", true);
            Set("isPNGFilterEnabled", false);
            Set("isRAWFilterEnabled", true);

            // RAF counts as RAW, and extensions match whatever their case. With PNG off a png
            // fails, and a text file fails under every kind.
            Assert.True(Run.IsImageFileFormatFilterTestPassed("/photos/IMG_1.JPG"));
            Assert.True(Run.IsImageFileFormatFilterTestPassed("/photos/DSCF0001.RAF"));
            Assert.False(Run.IsImageFileFormatFilterTestPassed("/photos/IMG_2.png"));
            Assert.False(Run.IsImageFileFormatFilterTestPassed("/photos/notes.txt"));
        }

        [Fact]
        public void NameAndSizeFiltersTestTheFileNameAndItsSizeInTheChosenUnit()
        {
            Set("IsFilterOnImageFilesEnabled", true);
            Set("isFileNameContains", true);
            Set("filesNameContains", "dsc");
            Set("isLargerFilesEnabled", true);
            Set("largerFilesSize", 1);
            Set("filterFileSize", (int)FilterFileSize.Sizes.KB);
            Set("isSmallerFilesEnabled", false);

            // With a 1 KB lower bound, 2048 bytes passes and 500 fails. dsc matches DSC_0001, so
            // the name test ignores case. IMG_0003 fails on its name despite its size.
            Assert.True(Run.IsImageNameAndSizeFilterTestPassed(NewFile("DSC_0001.jpg", 2048)));
            Assert.False(Run.IsImageNameAndSizeFilterTestPassed(NewFile("DSC_0002.jpg", 500)));
            Assert.False(Run.IsImageNameAndSizeFilterTestPassed(NewFile("IMG_0003.jpg", 2048)));
        }

        [Fact]
        public void KeywordFilterMatchesTheImagesKeywordsAndRejectsAFileThatIsNoImage()
        {
            Set("isKeywordFilterEnabled", true);
            string portrait = NewImage("portrait.jpg", 10, 10, "Portrait");

            // Spaces and letter case in the typed list do not matter.
            Set("keywords", "People, portrait ");
            Assert.True(Run.IsKeyWordFilterTestPassed(portrait));
            // A zero-filled file named .jpg cannot be read as an image; the filter returns false
            // for it instead of throwing.
            Assert.False(Run.IsKeyWordFilterTestPassed(NewFile("renamed.jpg")));

            // With only Landscape listed, the image's Portrait keyword no longer matches.
            Set("keywords", "Landscape");
            Assert.False(Run.IsKeyWordFilterTestPassed(portrait));
        }
    }
}
