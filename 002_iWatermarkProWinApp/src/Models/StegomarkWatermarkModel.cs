namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// Hidden text embedded in the saved JPEG (steganography), with an optional password.
    /// </summary>
    public class StegomarkWatermarkModel : WatermarkCommonModel
    {
        public string Text { get; set; }
        public string Password { get; set; }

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
        }

        public override WatermarkItem ToWatermarkItem(WatermarkItem item)
        {
            item = base.ToWatermarkItem(item);
            item.Text = Text;
            item.StegomarkPassword = Password;
            return item;
        }
    }
}
