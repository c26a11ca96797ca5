
/*
 * Pairs a display name with one of the four QR code error-correction levels: L, M, Q or H.
 */
namespace iWatermarkProWinApp.Models
{
    public class QRCodeErrorCorrection
    {
        public enum Options { L, M, Q, H }

        public string Name { get; set; }
        public Options Option { get; set; }

        public QRCodeErrorCorrection(string name, Options option)
        {
            Name = name;
            Option = option;
        }
    }
}
