/*
 * Shows log lines in a draggable window that collects them only while it is visible. ViewTools
 * shows the window and turns collection on, and the close button hides it and turns collection
 * off. ViewLog appends through the window's dispatcher, so it can be called from any thread.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// Interaction logic for LogViewerWindow.xaml
    /// </summary>
    public partial class LogViewerWindow : Window
    {
        // log4net
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(LogViewerWindow));

        private bool isShow = false;

        public LogViewerWindow()
        {
            InitializeComponent();
        }

        public void ViewTools()
        {
            try
            {
                isShow = true;
                Show();
            }
            catch (Exception)
            {
                
            }
        }

        public void ViewLog(string data)
        {
            // Invoke blocks the calling thread until the UI thread has run the append, and lines
            // that arrive while the window is hidden are dropped.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate ()
                {
                    if (isShow)
                    {
                        logView.Items.Add(data);
                    }
                }
            ));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                delegate ()
                {
                    isShow = false;
                    Hide();
                }
            ));
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            
            // DragMove needs the left button held down, which is true inside this handler.
            DragMove();
        }
    }
}
