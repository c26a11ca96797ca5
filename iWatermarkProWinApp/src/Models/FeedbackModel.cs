namespace iWatermarkProWinApp.Models
{
    /// <summary>
    /// The feedback form: the sender, the comments and the parts the user ticks to go with the
    /// ticket. The texts start empty, never null, so the send command's checks can read them at
    /// once; the weaver raises the change notifications.
    /// </summary>
    public class FeedbackModel : BaseModel
    {
        public string UserName { get; set; } = string.Empty;

        public string EMail { get; set; } = string.Empty;

        public string Comments { get; set; } = string.Empty;

        /// <summary>
        /// Adds the OS, CPU, GPU and memory rows of the system information.
        /// </summary>
        public bool IsOSDetails { get; set; }

        /// <summary>
        /// Adds the registration state, the enabled panels and the current watermark's kind.
        /// </summary>
        public bool IsAppSettings { get; set; }

        /// <summary>
        /// Attaches the last selected watermark's file.
        /// </summary>
        public bool IsCurrentWatermark { get; set; }
    }
}
