/*
 * Shows a small popup for queue actions, centred over a rectangle given by the caller.
 * OpenMessagePopup stores the message type and, when one is given, the queue code. On the UI
 * thread it then picks the title, text, height and a one- or two-button layout before showing the
 * popup. Each button hides the popup rather than closing it, so the same window can be reopened,
 * and reports the stored type through MessagePopupEvent. Only the delete button also passes the
 * code, and cancel passes an empty type.
 */
using SELSALIO.SuperSignQueuing.Common;
using System;
using System.Windows;

namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// Interaction logic for MessagePopup.xaml
    /// </summary>
    public partial class MessagePopup : Window
    {
        // log4net
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(MessagePopup));

        public event System.EventHandler MessagePopupEvent;
        private string messageType;
        private string selectedCode = "";
                        
        public MessagePopup()
        {
            InitializeComponent();
        }
        
        public void OpenMessagePopup(string type, string code, string qname, double left, double top, double w, double h)
        {
            // An empty code keeps the code from an earlier call, so the delete button reports the
            // last non-empty code it was given.
            if(code != "") selectedCode = code;
            
            messageType = type;

            string queueName = qname;
            // Names longer than 20 characters are cut to the first 20 plus "...", so a
            // 25-character name shows as 23 characters; the tooltip holds the full name, though
            // only two of the cases attach it.
            if (queueName.Length > 20)
            {
                queueName = string.Format("{0}...", queueName.Substring(0, 20));
            }

            System.Windows.Controls.ToolTip tip = new System.Windows.Controls.ToolTip();
            tip.Content = qname;

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
            delegate ()
            {
                // An unknown type sets the default height and returns before positioning and Show,
                // so nothing appears.
                switch (type)
                {
                    case "DeleteQueue":
                        popupTitle.Visibility = Visibility.Visible;
                        this.Height = 180;
                        SetTwoButtonPopup();
                        // The empty string is passed as a format argument, so the resource text
                        // still goes through string.Format, and a resource without placeholders
                        // comes back unchanged.
                        popupTitle.Text = FindLanguage("DELETE_QUEUE", "");
                        popupMsg.Text = FindLanguage("DELETE_QUEUE_MSG", "");
                        OK.Content = FindLanguage("QUEUE_SETTING_DELETE", "");
                        break;
                    case "ResetQueue":
                        popupTitle.Visibility = Visibility.Visible;
                        this.Height = 180;
                        SetTwoButtonPopup();
                        popupTitle.Text = FindLanguage("RESET_QUEUE", "");
                        popupMsg.Text = FindLanguage("RESET_QUEUE_MSG", "");
                        OK.Content = FindLanguage("SERVER_RESET_BUTTON", "");
                        break;
                    case "DeleteQueueByQSR":
                        popupTitle.Visibility = Visibility.Visible;
                        this.Height = 180;
                        SetOneButtonPopup();
                        popupTitle.Text = FindLanguage("DELETE_QUEUE", "");
                        popupMsg.Text = FindLanguage("QUEUE_DELETED", queueName);
                        popupMsg.ToolTip = tip;
                        break;
                    case "ReissueQueue":
                        popupTitle.Visibility = Visibility.Visible;
                        this.Height = 180;
                        SetOneButtonPopup();
                        popupTitle.Text = FindLanguage("QUEUE_REISSUED", "");
                        popupMsg.Text = FindLanguage("QUEUE_REISSUED_MSG", queueName);
                        popupMsg.ToolTip = tip;
                        break;                    
                    case "IncorrectQueue":
                        // Collapsed removes the title from the layout, and this case uses the
                        // shorter height of 150.
                        popupTitle.Visibility = Visibility.Collapsed;
                        this.Height = 150;
                        SetOneButtonPopup();
                        popupTitle.Text = "";
                        popupMsg.Text = FindLanguage("QUEUE_VERIFICATION", queueName);                        
                        break;
                    default:
                        this.Height = 180;
                        popupTitle.Visibility = Visibility.Visible;
                        return;
                }
                                                
                // Centres the popup on the given rectangle using the height just set for the case;
                // for example, with left 100, width 800 and a popup 400 wide, Left is 100 + 400 −
                // 200 = 300.
                this.Left = left + w / 2 - this.Width / 2;
                this.Top = top + h / 2 - this.Height / 2;

                LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, "open message " + this.Left + ", " + this.Top);

                Show();
            }
            ));
        }
        
        public string FindLanguage(string key, params object[] list)
        {
            // FindResource throws when the key is not found, and the cast expects a string
            // resource.
            string value = (string)this.FindResource(key);

            if (list.Length == 0)
                return value;
            else
                return string.Format(value, list);
        }

        private void SetOneButtonPopup()
        {
            oneButton.Visibility = Visibility.Visible;
            // Hidden keeps the unused panel's layout space, unlike Collapsed.
            twoButton.Visibility = Visibility.Hidden;
        }

        private void SetTwoButtonPopup()
        {
            oneButton.Visibility = Visibility.Hidden;
            twoButton.Visibility = Visibility.Visible;
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            Owner = null;
            popupMsg.Focus();
            Hide();
            
            MessagePopupEvent.Invoke(this, new GUIEventArgs(GUIEventType.MessagePopupClose, messageType, selectedCode));
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Owner = null;
            popupMsg.Focus();
            Hide();

            MessagePopupEvent.Invoke(this, new GUIEventArgs(GUIEventType.MessagePopupClose, messageType));
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Owner = null;
            popupMsg.Focus();
            Hide();

            MessagePopupEvent.Invoke(this, new GUIEventArgs(GUIEventType.MessagePopupClose, ""));
        }
    }
}
