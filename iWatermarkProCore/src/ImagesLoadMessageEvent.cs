/*
 * Prism event type whose payload is a Tuple holding two ints.
 */
using Prism.Events;
using System;

namespace iWatermarkPro.Core
{
    public class ImagesLoadMessageEvent : PubSubEvent<Tuple<int, int>>
    {
    }
}
