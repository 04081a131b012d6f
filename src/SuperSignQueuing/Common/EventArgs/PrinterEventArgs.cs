/*
 * Bundles print settings and content for one print request as strings. The constructor's
 * parameters come in a different order from the fields, so check positions when calling it.
 */
using System;

namespace SuperSignQueuing.Common.EventArgs
{
    class PrinterEventArgs : System.EventArgs
    {
        public string printerName;
        public string printHeader;
        public string printFooter;
        public string printContent;
        public string printType;

        public string queueName;

        public PrinterEventArgs(string printerName, string type, string header, string footer, string qName, string content)
        {
            this.printerName = printerName;
            this.printType = type;
            this.printHeader = header;
            this.printFooter = footer;
            this.queueName = qName;
            this.printContent = content;
        }
    }
}
