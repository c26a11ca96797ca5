using ImageMagick;
using iWatermarkProWinApp;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.ViewModels;
using System.IO;
using System.Reflection;
using Xunit;
using Settings = iWatermarkProWinApp.Properties.iWatermarkProWinApp;

namespace iWatermarkPro.Tests
{
    /// <summary>
    /// The parts of the registration, stego viewer, feedback and filter screens that load no WPF
    /// type. Files go to a temporary folder.
    /// </summary>
    [Collection("Settings")]
    public class ScreensTests : TemporaryFilesTest
    {
        [Fact]
        public void WellFormedKeyIsRefusedAndLeavesTheProgramUnregisteredMalformedOneIsStoppedFirst()
        {
            // The key's setter also asks WPF to re-query the commands, which cannot run here, so
            // the key is put where the binding leaves it.
            var register = new RegisterModel();
            FieldInfo key = typeof(RegisterModel).GetField("_registrationKey", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (string malformed in new[] { "iw_abcde_fghij_rm", "iw-abcde-fghij" })
            {
                key.SetValue(register, malformed);
                Assert.False(register.IsRegisterationKeyFormatValid());
            }

            const string wellFormed = "iw-abcde-fghij-rm";
            key.SetValue(register, wellFormed);
            Assert.True(register.IsRegisterationKeyFormatValid());
            string storedKey = Settings.Default.LicenseRegistrationKey;

            // A registration link or the Register window hands the key to the key check.
            Assert.False(LicenseCheck.RegisterLicense("Ann", "ann@example.com", wellFormed));
            Assert.False(globalDefines.isRegistered);
            Assert.Equal(storedKey, Settings.Default.LicenseRegistrationKey);

            // A stored key is checked again at every start.
            Set("LicenseeFullName", "Ann");
            Set("LicenseeEmail", "ann@example.com");
            Set("LicenseRegistrationKey", wellFormed);
            LicenseCheck.CheckRegistration();
            Assert.False(globalDefines.isRegistered);
        }

        [Fact]
        public void StegomarkMadeWithoutPasswordIsRevealedWithTheViewersFallbackOnly()
        {
            string source = Path.Combine(_folder, "source.jpg");
            using (var image = new MagickImage(MagickColors.SkyBlue, 400, 300))
            {
                image.Write(source, MagickFormat.Jpeg);
            }
            string output = Path.Combine(_folder, "output.jpg");

            using (var stegoMarking = new StegoMarking())
            {
                Assert.Equal(StegoMarkingState.successful, stegoMarking.ApplyStegoMark(null, "Shot by Ann", "", source, output, true));
                Assert.Equal(StegoMarkingState.short_password, stegoMarking.ApplyStegoMark(null, "Shot by Ann", "abc", source, Path.Combine(_folder, "short.jpg"), true));
            }

            // The viewer reveals with the typed password, or the fallback when none is typed.
            Assert.Equal("Shot by Ann", new iWatermarkPro.Stegomark.Stegomark().RecoverText(StegoMarking.DefaultPassword, output));
            Assert.Null(new iWatermarkPro.Stegomark.Stegomark().RecoverText("not the password", output));
        }

        [Fact]
        public void FeedbackIsSentOnlyWithANameAnEmailAndAComment()
        {
            var form = new FeedbackViewModel();
            Assert.False(form.OpenTicketsCommand.CanExecute(null));

            form.Feedback.UserName = "Ann";
            form.Feedback.EMail = "ann@example.com";
            form.Feedback.Comments = "The arc text is lovely.";
            Assert.True(form.OpenTicketsCommand.CanExecute(null));

            form.Feedback.EMail = "ann.example.com";
            Assert.False(form.OpenTicketsCommand.CanExecute(null));
            form.Feedback.EMail = "ann@example.com";
            form.Feedback.UserName = " ";
            Assert.False(form.OpenTicketsCommand.CanExecute(null));
            form.Feedback.UserName = "Ann";
            form.Feedback.Comments = "";
            Assert.False(form.OpenTicketsCommand.CanExecute(null));
        }

        [Fact]
        public void FilterPageReopensWithTheSavedNameFilterChoice()
        {
            Set("isFileNameContains", true);
            Set("isLargerFilesEnabled", false);

            var page = new FilterViewModel();

            Assert.True(page.Filter.IsFilesNameEnabled);
            Assert.False(page.Filter.IsFilesLargerEnabled);
        }
    }
}
