// Stand-in for ThoughtWorks.QRCode.Codec.QRCodeEncoder: the settings the program gives it, and
// Encode, which has QRCoder build the code and draws its modules in black
// on the background colour into a 32 bpp ARGB bitmap.
using System;
using System.Drawing;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            BYTE
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H
        }

        // QRCoder picks the most compact mode that holds the text, so any text can be encoded.
        public ENCODE_MODE QRCodeEncodeMode { get; set; } = ENCODE_MODE.BYTE;

        /// <summary>Size of one module in pixels.</summary>
        public int QRCodeScale { get; set; } = 4;

        public int QRCodeVersion { get; set; } = 7;

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; } = ERROR_CORRECTION.M;

        public Color QRCodeBackgroundColor { get; set; } = Color.White;

        /// <summary>Throws when the text does not fit into QRCodeVersion at the chosen error correction.</summary>
        public Bitmap Encode(string content)
        {
            using (QRCodeData data = QRCodeGenerator.GenerateQrCode(content, (QRCodeGenerator.ECCLevel)Enum.Parse(typeof(QRCodeGenerator.ECCLevel), QRCodeErrorCorrect.ToString()), requestedVersion: QRCodeVersion))
            {
                int size = data.ModuleMatrix.Count;
                Bitmap bitmap = new Bitmap(size * QRCodeScale, size * QRCodeScale);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (SolidBrush dark = new SolidBrush(Color.Black))
                {
                    graphics.Clear(QRCodeBackgroundColor);
                    for (int y = 0; y < size; y++)
                    {
                        for (int x = 0; x < size; x++)
                        {
                            if (data.ModuleMatrix[y][x])
                                graphics.FillRectangle(dark, x * QRCodeScale, y * QRCodeScale, QRCodeScale, QRCodeScale);
                        }
                    }
                }
                return bitmap;
            }
        }
    }
}
