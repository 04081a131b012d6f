/*
 * Fills a print preview page from the stored settings dictionary returned by
 * InformationDAO.GetInformation, and raises CloseEvent when the close button is clicked. The
 * constructor only builds the XAML, so the host has to call SetPrintinfo to copy the queue type,
 * header and footer onto the page. CloseEvent carries GUIEventType.PrinterSettings, which the
 * subscriber can use to tell which screen to show next.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SELSALIO.SuperSignQueuing.Common;
using log4net;
using SELSALIO.SuperSignQueuing.Manager.DataManager.DAO;
using System.Windows.Markup;

namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// Interaction logic for PrintPreview.xaml
    /// </summary>
    public partial class PrintPreview : Page
    {
        private static ILog log = LogManager.GetLogger(typeof(PrintPreview));

        public event EventHandler CloseEvent;

        public PrintPreview()
        {
            InitializeComponent();
        }

        public void Close_Click(object sender, RoutedEventArgs e)
        {
            // A handler must be attached to CloseEvent before this runs, because the event is
            // invoked with no null check.
            CloseEvent(this, new GUIEventArgs(GUIEventType.PrinterSettings, null));
        }

        public void SetPrintinfo()
        {
            Dictionary<string, string> printInfo = InformationDAO.GetInformation();
            string printEnable;
            // Nothing on the page changes if printEnable is missing or holds anything but "1", so
            // the XAML defaults stay.
            if (printInfo.TryGetValue("printEnable", out printEnable))
            {
                if (printEnable == "1")
                {
                    string QType;
                    if (printInfo.TryGetValue("queueType", out QType))
                    {
                        // Only "A" hides qName; any other value, including "B", shows it. A
                        // missing key leaves its visibility as it was.
                        if (QType == "A")
                            qName.Visibility = Visibility.Collapsed;
                        else
                            qName.Visibility = Visibility.Visible;

                    }

                    string printH;
                    if (printInfo.TryGetValue("printHeader", out printH))
                    {
                        Header.Text = printH;
                    }
                    string printF;
                    if (printInfo.TryGetValue("printFooter", out printF))
                    {
                        Footer.Text = printF;
                    }
                }
            }
        }
    }
}
