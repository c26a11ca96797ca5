using Prism.Events;
using System;

namespace iWatermarkPro.Core
{
    /// <summary>
    /// Published and subscribed through the shared aggregator; the payload type carries severity
    /// and text.
    /// </summary>
    public class ApplicationMessageEvent : PubSubEvent<ApplicationMessageEventPayload>
    {
    }

    public class ApplicationMessageEventPayload
    {
        /// <summary>
        /// Severity level (INFO, DEBUG, ERROR, CRITICAL) or the kind of app message.
        /// </summary>
        public ApplicationMessageTypes Type { get; set; }
        public string Message { get; set; }
    }

    public enum ApplicationMessageTypes
    {
        INFO,
        DEBUG,
        ERROR,
        CRITICAL,
        Info,
        None,
        BackgroundProcessing,
        UpdateRegisterLabel
    }
}
