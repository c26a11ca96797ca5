using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Catalogue of the ICC profiles in the folders the program looks in (Windows, Nikon, Canon and
    /// its own), sorted by the colour space written in each profile's header. In this namespace the
    /// name hides ImageMagick.ColorProfile, so Magick profiles must be written out in full here.
    /// </summary>
    public class ColorProfile
    {
        /// <summary>
        /// The order matches the header signatures in _colorSpaceSignatures.
        /// </summary>
        public enum ColorSpaces { SPACE_RGB, SPACE_CMYK, SPACE_GRAY }

        private static readonly string[] _colorSpaceSignatures = { "RGB ", "CMYK", "GRAY" };

        public string _systemColorDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "spool", "drivers", "color");
        public string _nikonColorDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Nikon", "Color Profiles");
        public string _canonColorDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Canon", "Color Profiles");
        public string _iWatermarkProColorDirectory = globalDefines.getiWatermarkProColorDirectory();

        /// <summary>
        /// The .icc and .icm files directly in the folder whose 128-byte ICC header ('acsp' at
        /// offset 36) names the colour space at offset 16. A missing folder gives an empty list;
        /// the name is the file name without its extension.
        /// </summary>
        public List<ICSProfile> GetProfiles(ColorSpaces colorSpace, string directory)
        {
            List<ICSProfile> profiles = new List<ICSProfile>();
            if (!Directory.Exists(directory))
            {
                return profiles;
            }
            foreach (string file in Directory.GetFiles(directory))
            {
                string extension = Path.GetExtension(file).ToLower();
                if (extension != ".icc" && extension != ".icm")
                {
                    continue;
                }
                byte[] header = new byte[128];
                using (FileStream stream = File.OpenRead(file))
                {
                    if (stream.Read(header, 0, header.Length) < header.Length)
                    {
                        continue;
                    }
                }
                if (Encoding.ASCII.GetString(header, 36, 4) == "acsp" &&
                    Encoding.ASCII.GetString(header, 16, 4) == _colorSpaceSignatures[(int)colorSpace])
                {
                    profiles.Add(new ICSProfile { Name = Path.GetFileNameWithoutExtension(file), FilePath = file });
                }
            }
            return profiles;
        }
    }
}
