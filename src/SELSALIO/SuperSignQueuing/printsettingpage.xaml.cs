/*
 * Lets the user turn printing on or off, choose an installed printer, a queue type (A or B),
 * header and footer text and a remote-printer flag, all stored as string key/value pairs through
 * InformationDAO. Onload reads the stored values into the controls and then syncs which controls
 * are enabled with the print checkbox. SavePrinterInfo writes every control back, and both buttons
 * call it before raising PreviewEvent, so whatever page opens next reads current values. The
 * header and footer boxes add U+200E marks around brackets when they lose focus and remove all of
 * them when they gain focus.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SELSALIO.SuperSignQueuing.Common;
using log4net;
using SELSALIO.SuperSignQueuing.Manager.DataManager.DAO;
using SELSALIO.SuperSignQueuing.Manager.DataManager.VO;
using System.Windows.Threading;
using System.Windows.Markup;

namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// Interaction logic for PrinterSettingPage.xaml
    /// </summary>
    public partial class PrintSettingPage : Page
    {
        private static ILog log = LogManager.GetLogger(typeof(PrintSettingPage));

        public event EventHandler PreviewEvent;

        public PrintSettingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On loading the page.
        /// Check if previously saved printer settings and load UI accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Onload(object sender, System.Windows.RoutedEventArgs e)
        {
            //get available printers
            printList.ItemsSource = PrinterSettings.InstalledPrinters;
            Dictionary<string, string> printInfo = InformationDAO.GetInformation();

            //set printer settings
            string printEnable;
            // Only a stored printEnable key triggers the enabled-state sync below; without it the
            // widgets keep their XAML enabled state.
            if (printInfo.TryGetValue("printEnable", out printEnable))
            {
                if (printEnable == "1")
                {
                    printserviceCbx.IsChecked = true;
                }
                else
                {
                    printserviceCbx.IsChecked = false;
                }
                // CheckBox_Checked ignores its sender and arguments, so passing nulls here is
                // allowed.
                CheckBox_Checked(null, null);
            }

            //assign printer name
            string printerName;
            if (printInfo.TryGetValue("printerName", out printerName))
            {
                printList.Text = printerName;
            }
            else
            {
                // This placeholder stays in printList.Text, so SavePrinterInfo will store it as
                // printerName if no printer is picked.
                printList.Text = "------------select printer------------";
            }

            //set printer type
            string printerType;
            // Any stored value other than "B", or no value at all, selects type A, matching the
            // "A"/"B" values SavePrinterInfo writes.
            if (printInfo.TryGetValue("queueType", out printerType))
            {
                if (printerType == "B")
                {
                    TypeA.IsChecked = false;
                    TypeB.IsChecked = true;
                }
                else
                {
                    TypeA.IsChecked = true;
                    TypeB.IsChecked = false;
                }
            }
            else
            {
                TypeA.IsChecked = true;
                TypeB.IsChecked = false;
            }

            //print header 
            string printH;
            if (printInfo.TryGetValue("printHeader", out printH))
            {
                Header.Text = printH;
            }

            //print footer
            string printF;
            if (printInfo.TryGetValue("printFooter", out printF))
            {
                Footer.Text = printF;
            }

            //remote printer
            string remotePrinter;
            if (printInfo.TryGetValue("remotePrinter", out remotePrinter))
            {
                remotePrint.IsChecked = remotePrinter == "1";
            }
        }

        /// <summary>
        /// Check box checked. Enable the widgets.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Dispatcher.Invoke runs the lambda synchronously on the page's UI thread, and the
            // lambda sets all seven input controls to the same enabled state.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (printserviceCbx.IsChecked == true)
                {
                    printList.IsEnabled = true;
                    TypeA.IsEnabled = true;
                    TypeB.IsEnabled = true;
                    Header.IsEnabled = true;
                    Footer.IsEnabled = true;
                    Preview.IsEnabled = true;
                    remotePrint.IsEnabled = true;
                }
                else
                {
                    printList.IsEnabled = false;
                    TypeA.IsEnabled = false;
                    TypeB.IsEnabled = false;
                    Header.IsEnabled = false;
                    Footer.IsEnabled = false;
                    Preview.IsEnabled = false;
                    remotePrint.IsEnabled = false;
                }
            }));

        }

        /// <summary>
        /// Save printer settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Pre_Click(object sender, RoutedEventArgs e)
        {
            // Keyboard focus moves to printList first, so a header or footer box that was being
            // edited loses focus before SavePrinterInfo reads its text.
            Keyboard.Focus(printList);
            SavePrinterInfo();
            // A handler must be attached to PreviewEvent, because it is raised with no null check.
            PreviewEvent(this, new GUIEventArgs(GUIEventType.MainQueue));
        }

        /// <summary>
        /// Save printer info according to UI data.
        /// </summary>
        private void SavePrinterInfo()
        { 
            // A single InformationVO is reused for all six keys: its key and value are replaced
            // before each Update call, in the order printEnable, printerName, queueType,
            // printHeader, printFooter, remotePrinter.
            InformationVO info = new InformationVO
            {
                infoKey = "printEnable",
            };

            if (printserviceCbx.IsChecked == true)
            {
                info.infoValue = "1";
            }
            else
            {
                info.infoValue = "0";
            }
            InformationDAO.Update(info);

            // The combo box text is saved exactly as it appears, with no check that it names an
            // installed printer.
            info.infoKey = "printerName";
            info.infoValue = printList.Text;
            InformationDAO.Update(info);

            info.infoKey = "queueType";
            // TypeB is never read here, so any state other than TypeA being checked is saved as
            // "B".
            if (TypeA.IsChecked == true)
            {
                info.infoValue = "A";
            }
            else
            {
                info.infoValue = "B";
            }
            InformationDAO.Update(info);

            // Header and Footer text is saved with any U+200E marks added by the LostFocus
            // handlers.
            info.infoKey = "printHeader";
            info.infoValue = Header.Text;
            InformationDAO.Update(info);

            info.infoKey = "printFooter";
            info.infoValue = Footer.Text;
            InformationDAO.Update(info);

            info.infoKey = "remotePrinter"; 
            if (remotePrint.IsChecked == true)
            {
                info.infoValue = "1";
            }
            else
            {
                info.infoValue = "0";
            }
            InformationDAO.Update(info);
        }

        /// <summary>
        /// Preview print settings for testing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Preview_Click(object sender, RoutedEventArgs e)
        {
            // Saving first lets a reader of InformationDAO, such as PrintPreview.SetPrintinfo,
            // show the values just entered.
            SavePrinterInfo();
            PreviewEvent(this, new GUIEventArgs(GUIEventType.Preview));
        }

        private void RemotePrint_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// RTL languages text wrapping.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Header_LostFocus(object sender, RoutedEventArgs e)
        {

            string translation = Header.Text;

            if (this.FlowDirection == FlowDirection.LeftToRight)
            {
                translation = translation.Replace("]", "\u200E]").Replace(")", "\u200E)").Replace("}", "\u200E}").Replace(">", "\u200E>");
                translation = translation.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
            }
            else
            {
                translation = translation.Replace("]", "]\u200E").Replace(")", ")\u200E").Replace("}", "}\u200E").Replace(">", ">\u200E");
                translation = translation.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
            }


            Header.Text = translation;
        }

        /// <summary>
        /// RTL languages text wrapping.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Footer_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same bracket marking as Header_LostFocus, applied to the footer text.
            string translation = Footer.Text;

            if (this.FlowDirection == FlowDirection.LeftToRight)
            {
                translation = translation.Replace("]", "\u200E]").Replace(")", "\u200E)").Replace("}", "\u200E}").Replace(">", "\u200E>");
                translation = translation.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
            }
            else
            {
                translation = translation.Replace("]", "]\u200E").Replace(")", ")\u200E").Replace("}", "}\u200E").Replace(">", ">\u200E");
                translation = translation.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
            }

            Footer.Text = translation;
        }

        /// <summary>
        /// Remove the left-to-right marks when user get focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Header_GotFocus(object sender, RoutedEventArgs e)
        {
            // Removes every U+200E, including any the user typed, so a repeated LostFocus does not
            // stack marks on top of the ones already added.
            Header.Text = Header.Text.Replace("\u200E", "");
        }

        /// <summary>
        /// Remove the left-to-right marks when user get focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Footer_GotFocus(object sender, RoutedEventArgs e)
        {
            // Same mark removal as Header_GotFocus, for the footer.
            Footer.Text = Footer.Text.Replace("\u200E", "");
        }
    }
}
