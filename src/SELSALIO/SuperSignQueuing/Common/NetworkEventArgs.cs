/*
 * Pairs a NetworkEventType with an optional string payload; the one-argument constructor leaves
 * eventData null, so receivers must check it.
 */
using System;

namespace SELSALIO.SuperSignQueuing.Common
{
    public class NetworkEventArgs : EventArgs
    {
        public NetworkEventType eventType;
        public string eventData;

        public NetworkEventArgs(NetworkEventType type)
        {
            this.eventType = type;
        }

        public NetworkEventArgs(NetworkEventType type, String data)
        {
            this.eventType = type;
            this.eventData = data;
        }
    }
}
