using SELSALIO.SuperSignQueuing.Common;
using SELSALIO.SuperSignQueuing.Manager.DataManager.DAO;
using SELSALIO.SuperSignQueuing.Manager.DataManager.VO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// Interaction logic for ServerPage.xaml, the login page shown at start.
    /// </summary>
    public partial class ServerPage : Page
    {
        /// <summary>
        /// Culture names in the order of GeneralSettingPage's language list, whose index is what
        /// the information row "language" stores.
        /// </summary>
        private static readonly string[] languages =
        {
            "en", "ko", "fr", "zh_CN", "zh_TW", "ru", "es", "de", "tr", "cs", "nl",
            "it", "pt", "pt_BR", "el", "ja", "ar", "iw", "hi", "hu", "in", "fa"
        };

        public event System.EventHandler ConnectEvent;

        /// <summary>
        /// The culture that MainWindow selects at start: the stored language, else the installer's
        /// language from the registry (1042 is Korean, anything else English).
        /// </summary>
        public string selectedLanguage = "en";

        public ServerPage()
        {
            InitializeComponent();

            Dictionary<string, string> information = InformationDAO.GetInformation();
            serverUrl.Text = information["URL"];
            autoStart.IsChecked = information["auto"] == "1";

            int index;
            if (information["language"] == "")
            {
                if (ReadRegistry.GetRegistryValue(RegistryAttr.LANG_REGISTRY_VALUENAME, RegistryAttr.LANG_REGISTRY_KEY) == "1042")
                    selectedLanguage = "ko";
            }
            else if (int.TryParse(information["language"], out index) && index >= 0 && index < languages.Length)
            {
                selectedLanguage = languages[index];
            }
        }

        /// <summary>
        /// Stores the address and the auto-start choice, then asks MainWindow to connect.
        /// </summary>
        private void Connect_Click(object sender, RoutedEventArgs e)
        {
            InformationDAO.Update(new InformationVO { infoKey = "URL", infoValue = serverUrl.Text });
            InformationDAO.Update(new InformationVO { infoKey = "auto", infoValue = autoStart.IsChecked == true ? "1" : "0" });
            ConnectEvent?.Invoke(this, new GUIEventArgs(GUIEventType.ConnectServer, serverUrl.Text));
        }
    }
}
