namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Hidden text embedded in the saved JPEG (steganography), with an optional password.
    /// </summary>
    public class StegomarkWatermarkModel : WatermarkCommonModel
    {
        public string Text { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Not edited here; kept so that a saved file keeps the strength it was read with.
        /// </summary>
        public int EmbeddedStrength { get; set; } = 50;

        public StegomarkWatermarkModel(string name)
        {
            Type = WatermarkTypes.ios_HIDDENStego;
            Name = name;
            Text = string.Empty;
            Password = string.Empty;
        }

        public StegomarkWatermarkModel(WatermarkItem item) : base(item)
        {
            Text = item.Text;
            Password = item.StegomarkPassword;
            EmbeddedStrength = item.StegomarkEmbeddedStrength;
        }

        public override WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            item = base.ToWatermarkItem(item);
            item.Text = Text;
            item.StegomarkPassword = Password;
            item.StegomarkEmbeddedStrength = EmbeddedStrength;
            return item;
        }
    }
}
