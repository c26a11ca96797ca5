/*
 * Hands out one lazily built Prism EventAggregator shared by every caller of Get.
 */
using Prism.Events;

namespace iWatermarkPro.Core
{
    public static class EventAggregatorManager
    {
        private static IEventAggregator _eventAgreegator;

        public static IEventAggregator Get()
        {
            // The first call creates it; later calls reuse it.
            if (_eventAgreegator == null)
            {
                _eventAgreegator = new EventAggregator();
            }

            return _eventAgreegator;
        }
    }
}
