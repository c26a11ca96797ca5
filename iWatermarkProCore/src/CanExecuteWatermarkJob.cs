/*
 * Prism event type; publishers pass one bool that each subscriber receives.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public class CanExecuteWatermarkJob : PubSubEvent<bool>
    {
    }
}
