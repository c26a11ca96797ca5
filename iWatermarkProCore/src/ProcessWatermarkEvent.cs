/*
 * Prism event whose payload bundles a current count, a total, two paths and elapsed milliseconds.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    /// <summary>
    /// The event class name differs from the payload name, so search by both.
    /// </summary>
    public class ProcessWatermarkEvent : PubSubEvent<WatermarkProcessEventPayload>
    {
    }

    /// <summary>
    /// The constructor sets every value once, but each property stays publicly settable afterward.
    /// </summary>
    public class WatermarkProcessEventPayload
    {
        public int CurrentCount { get; set; }
        public int Total { get; set; }
        public string ThumbnailPath { get; set; }
        public string ImagePath { get; set; }
        public long ElapsedMilliseconds { get; set; }


        /// <summary>
        /// The totalCount argument is stored in Total, and all arguments are stored as given with
        /// no range or null checks.
        /// </summary>
        public WatermarkProcessEventPayload(int currentCount,
            int totalCount,
            string thumbnailPath,
            string imagePath,
            long elapsedMilliseconds)
      {
            CurrentCount = currentCount;
            Total = totalCount;
            ThumbnailPath = thumbnailPath;
            ImagePath = imagePath;
            ElapsedMilliseconds = elapsedMilliseconds;
        }
    }
}
