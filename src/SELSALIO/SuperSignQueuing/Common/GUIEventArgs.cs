/*
 * Carries a GUIEventType plus an optional payload. Each constructor sets the type and one subset
 * of eventData, eventBool, eventInt and qCode, leaving the rest at their defaults, so a receiver
 * must know from the type which field holds the data.
 */
using System;

namespace SELSALIO.SuperSignQueuing.Common
{
    public class GUIEventArgs : EventArgs
    {
        public GUIEventType eventType;
        public string eventData;
        public bool eventBool = false;
        /// <summary>
        /// -1 marks that no integer was supplied; only the string-and-int constructor changes it.
        /// </summary>
        public int eventInt = -1;
        public string qCode;

        public GUIEventArgs(GUIEventType type)
        {
            this.eventType = type;
        }

        public GUIEventArgs(GUIEventType type, bool data)
        {
            this.eventType = type;
            this.eventBool = data;
        }
        

        public GUIEventArgs(GUIEventType type, String data)
        {
            this.eventType = type;
            this.eventData = data;
        }

        public GUIEventArgs(GUIEventType type, String data, int integer)
        {
            this.eventType = type;
            this.eventData = data;
            this.eventInt = integer;
        }

        /// <summary>
        /// A call with two strings lands here, and the second string goes into qCode rather than
        /// eventData.
        /// </summary>
        public GUIEventArgs(GUIEventType type, String msgType, string qcode)
        {
            this.eventType = type;
            this.eventData = msgType;
            this.qCode = qcode;
        }
    }
}
