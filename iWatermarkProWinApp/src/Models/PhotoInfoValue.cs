/*
 * One row of photo metadata: a display name paired with its text value.
 */
namespace iWatermarkProWinApp.Models
{
    public class PhotoInfoValue
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public PhotoInfoValue(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
