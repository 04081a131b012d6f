/*
 * Shows an information window with the software version, a rights line and a statement, all filled
 * from string resources. OpenInformationPopup runs on the window's dispatcher. It reads the
 * version from InformationDAO, sets the labels, shows the window and focuses the logo.
 * OkButton_Click hides the window and raises InfopopupEvent so subscribers learn it closed.
 */
using log4net;
using SELSALIO.SuperSignQueuing.Common;
using SELSALIO.SuperSignQueuing.Manager.DataManager.DAO;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// InformationPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InformationPopup : Window
    {
        public event EventHandler InfopopupEvent;

        private string SWVersion = "4.1.0";
        private static readonly ILog log = LogManager.GetLogger(typeof(InformationPopup));
        public InformationPopup()
        {
            InitializeComponent();
        }

        public void OpenInformationPopup()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Dictionary<string, string> infomation = InformationDAO.GetInformation();
                // A null value stored under "version" falls back to the built-in SWVersion.
                String version = infomation["version"] == null ? SWVersion : infomation["version"].ToString();

                this.version.Text = "• " + FindLanguage("INFORMATION_POPUP_VERSION", "") + " : SELSALIO SuperSign Q-Manager " + version;
                LGInc.Text = "\u200E ⓒSELSALIO Electronics Inc. (2021) \u200E" + FindLanguage("INFORMATION_POPUP_RIGHTS", "");
                information_msg.Text = FindLanguage("INFORMATION_POPUP_STATEMENTS", "SELSALIO SuperSign Q-Manager");
                this.Show();
                Keyboard.Focus(logo);
            }));
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The owner is cleared before hiding, and only then is the close event raised.
            this.Owner = null;
            this.Hide();
            InfopopupEvent(this, new GUIEventArgs(GUIEventType.MessagePopupClose, null));
        }
        /// <summary>
        /// Looks up a string resource by key and, when arguments are given, formats it with
        /// string.Format. Any failure is logged and yields "". Callers here pass "" as one
        /// argument, so the length is 1 and formatting runs with {0} replaced by an empty string.
        /// </summary>
        public string FindLanguage(string key, params object[] list)
        {
            try
            {
                string find = (string)this.FindResource(key);
                if (list.Length == 0) return find;
                else return string.Format(find, list);
            }
            catch (System.Exception e)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, e);
                return "";
            }
        }

    }
}
