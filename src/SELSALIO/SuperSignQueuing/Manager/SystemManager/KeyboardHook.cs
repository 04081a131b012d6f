using SELSALIO.SuperSignQueuing.Common;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Input;

namespace SELSALIO.SuperSignQueuing.Manager.SystemManager
{
    /// <summary>
    /// Registers system-wide hot keys (user32 RegisterHotKey) on a hidden message window and raises
    /// KeyPressed when one is pressed, even while the program's windows are hidden.
    /// </summary>
    public sealed class KeyboardHook : IDisposable
    {
        private const int WM_HOTKEY = 0x0312;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// A message-only window that receives WM_HOTKEY. Its lParam holds the modifiers in the low
        /// word, whose bits (Alt 1, Control 2, Shift 4, Windows 8) match ModifierKeys, and the
        /// virtual key in the high word.
        /// </summary>
        private class MessageWindow : NativeWindow
        {
            public event EventHandler<KeyPressedEventArgs> KeyPressed;

            public MessageWindow()
            {
                CreateHandle(new CreateParams { Parent = new IntPtr(-3) });
            }

            protected override void WndProc(ref Message m)
            {
                base.WndProc(ref m);
                if (m.Msg == WM_HOTKEY)
                {
                    long lParam = m.LParam.ToInt64();
                    Keys key = (Keys)((lParam >> 16) & 0xFFFF);
                    ModifierKeys modifier = (ModifierKeys)(lParam & 0xFFFF);
                    KeyPressed?.Invoke(this, new KeyPressedEventArgs(modifier, key));
                }
            }
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(KeyboardHook));

        private readonly MessageWindow window = new MessageWindow();
        private int currentId;

        public event EventHandler<KeyPressedEventArgs> KeyPressed;

        public KeyboardHook()
        {
            window.KeyPressed += (sender, e) => KeyPressed?.Invoke(this, e);
        }

        public void RegisterHotKey(ModifierKeys modifier, Keys key)
        {
            currentId++;
            // A key that another program holds stays unregistered; the program runs on without it.
            if (!RegisterHotKey(window.Handle, currentId, (uint)modifier, (uint)key))
                LogViewManager.SetLogger(log, LogViewManager.LogType.Warn, "RegisterHotKey failed : " + modifier + "+" + key);
        }

        public void Dispose()
        {
            for (int i = currentId; i > 0; i--)
            {
                UnregisterHotKey(window.Handle, i);
            }
            window.DestroyHandle();
        }
    }

    public class KeyPressedEventArgs : EventArgs
    {
        public KeyPressedEventArgs(ModifierKeys modifier, Keys key)
        {
            Modifier = modifier;
            Key = key;
        }

        public ModifierKeys Modifier { get; private set; }
        public Keys Key { get; private set; }
    }
}
