namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// QR code made from QRCodeText, placed like a picture watermark.
    /// </summary>
    public class QRCodeWatermarkModel : GraphicsWatermarkModel
    {
        public string QRCodeText { get; set; }
        public QRCodeErrorCorrection.Options SelectedErrorCorrection { get; set; }

        public QRCodeWatermarkModel(string name)
        {
            Type = WatermarkTypes.ios_QR_CODE;
            Name = name;
            QRCodeText = string.Empty;
            SelectedErrorCorrection = QRCodeErrorCorrection.Options.M;
        }

        public QRCodeWatermarkModel(WatermarkItem item) : base(item)
        {
            QRCodeText = item.Text;
            // The file stores the level as its number: 0 L, 1 M, 2 Q, 3 H.
            SelectedErrorCorrection = (QRCodeErrorCorrection.Options)item.QRCodeError;
        }

        public override WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            item = base.ToWatermarkItem(item);
            item.Text = QRCodeText;
            item.QRCodeError = (int)SelectedErrorCorrection;
            return item;
        }
    }
}
