/*
 * Shows the general settings page, with a language list, a caller name box and a recall count
 * list, all loaded from the InformationDAO key–value store when the page is built. The language
 * index comes from the stored "language" value or, when that value is empty, from an installer
 * code in the registry; Page_Loaded makes the same choice again each time the page loads. Changing
 * the language raises GeneralSetEvent with a language tag, and the recall count is saved as soon
 * as it changes. Close_Click saves the language and caller before raising the event that returns
 * to the main queue. While the caller text is shown it carries left-to-right marks around
 * brackets, and the marks are stripped while it is being edited.
 */
using SELSALIO.SuperSignQueuing.Common;
using SELSALIO.SuperSignQueuing.Manager.DataManager.DAO;
using SELSALIO.SuperSignQueuing.Manager.DataManager.VO;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SELSALIO.SuperSignQueuing
{
    /// <summary>
    /// Interaction logic for GeneralSettingPage.xaml
    /// </summary>
    public partial class GeneralSettingPage : Page
    {
        // log4net
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(GeneralSettingPage));

        public GeneralSettingPage()
        {
            InitializeComponent();

            // set language setting
            Dictionary<string, string> infomation = InformationDAO.GetInformation();

            // An empty stored language means none has been saved yet, so the installer code picks
            // the index: 1033 gives 0, 1042 gives 1, and any other code leaves the list's default
            // selection in place.
            if (infomation["language"].ToString() == "")
            {
                int langNumberCode = int.Parse(GetLanguageCodeFromRegistry());

                if (langNumberCode == 1033)
                    language.SelectedIndex = 0;
                else if (langNumberCode == 1042)
                    language.SelectedIndex = 1;
            }
            else
            {
                try
                {
                    // The stored value is the index string written by Close_Click, so "3" selects
                    // the fourth entry; text that is not a number lands in the catch and falls
                    // back to index 0.
                    language.SelectedIndex = int.Parse(infomation["language"].ToString());
                }
                catch (System.Exception ex)
                {
                    LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, ex);
                    language.SelectedIndex = 0;
                }
            }

            // set caller information
            if (infomation["caller"].ToString() != "")
            {
                try
                {
                    string callerString = infomation["caller"].ToString();
                    
                    // Marks saved with the text by Close_Click are removed first, so adding them
                    // again below does not stack them.
                    callerString = callerString.Replace("\u200E", "");

                    // U+200E is the Unicode left-to-right mark, and placing it next to a bracket
                    // ties that bracket to left-to-right text under the bidirectional algorithm.
                    // In left-to-right flow a mark goes before every bracket, so "A(1)" becomes
                    // "A‹LRM›(1‹LRM›)". Otherwise the mark goes before each opening bracket and
                    // after each closing one, so "A(1)" becomes "A‹LRM›(1)‹LRM›". Each pass only
                    // inserts marks, so the second pass never sees new brackets.
                    if (FlowDirection == FlowDirection.LeftToRight)
                    {
                        callerString = callerString.Replace("]", "\u200E]").Replace(")", "\u200E)").Replace("}", "\u200E}").Replace(">", "\u200E>");
                        callerString = callerString.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                    }
                    else
                    {
                        callerString = callerString.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                        callerString = callerString.Replace("]", "]\u200E").Replace(")", ")\u200E").Replace("}", "}\u200E").Replace(">", ">\u200E");
                    }

                    callerName.Text = callerString;
                }
                catch (System.Exception ex)
                {
                    // A failure here is only logged at debug level, and the caller box keeps its
                    // designed content.
                    LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, ex);
                }
            }

            // set call and recall information
            if (infomation["itemCnt"].ToString() != "")
            {
                try
                {
                    // Like the language, the recall count is stored as the list index, and
                    // non-numeric text falls back to index 0.
                    recallcnt.SelectedIndex = int.Parse(infomation["itemCnt"].ToString());
                }
                catch (System.Exception ex)
                {
                    LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, ex);
                    recallcnt.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Raised with GUIEventArgs, carrying LanguageChange and a language tag when the language
        /// list changes, and MainQueue when the page is closed.
        /// </summary>
        public event System.EventHandler GeneralSetEvent;
        
        public void Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Moves keyboard focus to the title, so the input controls lose focus before their
            // values are read and saved.
            Keyboard.Focus(settingTitle);

            // required common field info
            InformationVO subVO = new InformationVO();
            // One InformationVO is reused for both keys, and each Update call is made before its
            // key and value are overwritten for the next one.
            subVO.infoKey = "language";
            subVO.infoValue = language.SelectedIndex.ToString();
            
            // save language information
            InformationDAO.Update(subVO);

            // save caller information
            subVO.infoKey = "caller";
            // The text is saved as shown, marks included; the constructor strips them again when
            // it loads the value.
            subVO.infoValue = callerName.Text;
            
            // save caller information
            InformationDAO.Update(subVO);

            GeneralSetEvent.Invoke(this, new GUIEventArgs(GUIEventType.MainQueue, "GeneralSetting"));
        }

        /// <summary>
        /// Returns the installer language code as a string, which the callers turn into a number
        /// with int.Parse.
        /// </summary>
        private string GetLanguageCodeFromRegistry()
        {
            try
            {
                // open the local machine registry.
                RegistryKey localMachineKey;

                // Opens the registry view that matches the OS bitness, so on 64-bit Windows a
                // 32-bit process reads the 64-bit hive rather than the redirected one.
                if (Environment.Is64BitOperatingSystem)
                {
                    localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else
                {
                    localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }

                //registry key
                using (localMachineKey)
                using (RegistryKey item = localMachineKey.OpenSubKey(@"Software\SELSALIO SuperSign Q-Manager", false))
                {
                    // OpenSubKey returns null for a missing key and GetValue returns null for a
                    // missing value, so either case throws here and becomes the default below.
                    return item.GetValue("Installer_Language").ToString();
                }
            }
            catch (System.Exception ex)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, ex);

                // Any failure yields "1033", which the callers map to index 0.
                return "1033";
            }            
        }

        /// <summary>
        /// Creates the key if it does not exist and writes the code as a string value; errors, such
        /// as lacking write rights to the machine hive, are logged and ignored.
        /// </summary>
        private void WriteRegistry(string lanCode)
        {
            try
            {
                //registry key
                using (RegistryKey item = Registry.LocalMachine.CreateSubKey(@"Software\SELSALIO SuperSign Q-Manager", RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    item.SetValue("Installer_Language", lanCode, RegistryValueKind.String);
                }
            }
            catch (System.Exception ex)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, ex);
            }
        }

        /// <summary>
        /// Repeats the constructor's language choice every time the page loads, so a value saved
        /// since construction is shown again; "0" and "1" are matched directly before the general
        /// parse.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {            
            // set language setting
            try
            {
                Dictionary<string, string> infomation = InformationDAO.GetInformation();

                if (infomation["language"].ToString() == "0")
                {
                    language.SelectedIndex = 0;
                }
                else if (infomation["language"].ToString() == "1")
                {
                    language.SelectedIndex = 1;
                }
                else if (infomation["language"].ToString() == "")
                {
                    // A registry value that is not a number throws from int.Parse here; the outer
                    // handler catches it, logs it and keeps the current selection.
                    int langNumberCode = int.Parse(GetLanguageCodeFromRegistry());

                    if (langNumberCode == 1033)
                        language.SelectedIndex = 0;
                    else if (langNumberCode == 1042)
                        language.SelectedIndex = 1;
                }
                else
                {
                    try
                    {
                        language.SelectedIndex = int.Parse(infomation["language"].ToString());
                    }
                    catch (System.Exception ex)
                    {
                        LogViewManager.SetLogger(log, LogViewManager.LogType.Debug, ex);
                        language.SelectedIndex = 0;
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, ex);
            }
            
        }

        private void Release_Click(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(settingTitle);

            // The relative file name is resolved against the process's working directory and
            // opened with its associated program.
            Process.Start("ReleaseNotes.html");
        }

        /// <summary>
        /// Maps the selected index to a language tag and raises LanguageChange with that tag; a
        /// matching numeric code is also picked for each entry.
        /// </summary>
        private void Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Keyboard.Focus(settingTitle);

                string lang;
                string langNumberCode = null;

                // Indexes 1 to 21 each have their own tag; index 0, -1 when nothing is selected,
                // and any higher index reach the final branch and give "en".
                if (language.SelectedIndex == 1)
                {
                    lang = "ko";
                    langNumberCode = "1042";
                }
                else if (language.SelectedIndex == 2)
                {
                    //fr
                    lang = "fr";
                    langNumberCode = "1036";
                }
                else if (language.SelectedIndex == 3)
                {
                    //zh_CN
                    lang = "zh_CN";
                    langNumberCode = "2052";
                }
                else if (language.SelectedIndex == 4)
                {
                    //zh_TW
                    lang = "zh_TW";
                    langNumberCode = "1028";
                }
                else if (language.SelectedIndex == 5)
                {
                    //ru
                    lang = "ru";
                    langNumberCode = "1049";
                }
                else if (language.SelectedIndex == 6)
                {
                    //es
                    lang = "es";
                    langNumberCode = "1034";
                }
                else if (language.SelectedIndex == 7)
                {
                    //de
                    lang = "de";
                    langNumberCode = "1031";
                }
                else if (language.SelectedIndex == 8)
                {
                    //tr
                    lang = "tr";
                    langNumberCode = "1055";
                }
                else if (language.SelectedIndex == 9)
                {
                    //cs
                    lang = "cs";
                    langNumberCode = "1029";
                }
                else if (language.SelectedIndex == 10)
                {
                    //nl
                    lang = "nl";
                    langNumberCode = "1043";
                }
                else if (language.SelectedIndex == 11)
                {
                    //it
                    lang = "it";
                    langNumberCode = "1040";
                }
                else if (language.SelectedIndex == 12)
                {
                    //pt
                    lang = "pt";
                    langNumberCode = "2070";
                }
                else if (language.SelectedIndex == 13)
                {
                    //pt_BR
                    lang = "pt_BR";
                    langNumberCode = "1046";
                }
                else if (language.SelectedIndex == 14)
                {
                    //el
                    lang = "el";
                    langNumberCode = "1032";
                }
                else if (language.SelectedIndex == 15)
                {
                    //ja
                    lang = "ja";
                    langNumberCode = "1041";
                }
                else if (language.SelectedIndex == 16)
                {
                    //ar
                    lang = "ar";
                    langNumberCode = "1025";
                }
                else if (language.SelectedIndex == 17)
                {
                    //iw
                    lang = "iw";
                    langNumberCode = "1037";
                }
                else if (language.SelectedIndex == 18)
                {
                    //hi
                    lang = "hi";
                    langNumberCode = "1081";
                }
                else if (language.SelectedIndex == 19)
                {
                    //hu
                    lang = "hu";
                    langNumberCode = "1038";
                }
                else if (language.SelectedIndex == 20)
                {
                    //in
                    lang = "in";
                    langNumberCode = "1057";
                }
                else if (language.SelectedIndex == 21)
                {
                    //fa
                    lang = "fa";
                    langNumberCode = "1065";
                }
                else
                {
                    //en
                    lang = "en";
                    langNumberCode = "1033";
                }

                // The ?. invoke does nothing when no handler is attached.
                GeneralSetEvent?.Invoke(this, new GUIEventArgs(GUIEventType.LanguageChange, lang));
            }
            catch (System.Exception ex)
            {
                LogViewManager.SetLogger(log, LogViewManager.LogType.Error, ex);
            }
        }

        /// <summary>
        /// Saves the recall count on every change, as the list index under "itemCnt", without
        /// waiting for Close_Click.
        /// </summary>
        private void Recallcnt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InformationVO subVO = new InformationVO();
            subVO.infoKey = "itemCnt";
            subVO.infoValue = recallcnt.SelectedIndex.ToString();

            InformationDAO.Update(subVO);
        }

        #region CallerName Position Set

        /// <summary>
        /// Puts the left-to-right marks back when editing ends, using the same rules as the
        /// constructor; CallerName_GotFocus removed them when editing began.
        /// </summary>
        private void CallerName_LostFocus(object sender, RoutedEventArgs e)
        {
            string callerString = callerName.Text;

            if (FlowDirection == FlowDirection.LeftToRight)
            {
                callerString = callerString.Replace("]", "\u200E]").Replace(")", "\u200E)").Replace("}", "\u200E}").Replace(">", "\u200E>");
                callerString = callerString.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
            }
            else
            {
                callerString = callerString.Replace("[", "\u200E[").Replace("(", "\u200E(").Replace("{", "\u200E{").Replace("<", "\u200E<");
                callerString = callerString.Replace("]", "]\u200E").Replace(")", ")\u200E").Replace("}", "}\u200E").Replace(">", ">\u200E");
            }

            callerName.Text = callerString;
        }

        private void CallerName_GotFocus(object sender, RoutedEventArgs e)
        {
            // Strips every left-to-right mark so the user edits only the visible characters.
            callerName.Text = callerName.Text.Replace("\u200E", "");
        }

        #endregion
    }
}
