/*
 * Prism event type; subscribers receive the string passed to Publish.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class SetThumbnailsFolderEvent : PubSubEvent<string>
    {

    }
}
