/*
 * Writes a message through the caller's log4net logger and raises LogViewEvent with a timestamped
 * copy, so a GUI subscriber can show the same line. The class keeps no logger of its own; its only
 * state is the static event, which every caller shares.
 */
using log4net;
using System;
using log4net.Core;

namespace SELSALIO.SuperSignQueuing.Common
{
    /**
    * @class 
    * @brief log4net을 이용하여 로그양식과 분류를 설정하여 로그를 작성하는 클래스
    */
    public static class LogViewManager
    {
        // 에러 구분자
        public enum LogType
        {
            Debug, Info, Warn, Error
        }

        /// <summary>
        /// Raised with a null sender and a SendLog GUIEventArgs whose eventData holds the line;
        /// with no subscriber, only the log4net write happens.
        /// </summary>
        public static event EventHandler LogViewEvent;

        // 에러로그를 작성하는 메서드
        public static void SetLogger (ILog log_, LogType Type, object msg)
        {
            // 로거 오브젝트 이름을 획득하고 점 "."을 기준으로 분할
            // 만들어지는 ["경로"."네임스페이스"."클래스명"] 뭐 이런식으로 만들어지니까
            // 분할해서 배열마지막에담기는 클래스명을 따로 변수에담아뒀음
            string[] className = log_.Logger.Name.Split('.');
            // For a logger named A.B.ReadRegistry this gives ReadRegistry; a name without dots
            // gives the whole name.
            string logName = className[className.Length - 1];
            string sendMsg;
            switch (Type)
            {
                case LogType.Debug:
                    log_.Debug(msg);
                    sendMsg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [DEBUG] " + logName + " " + msg;
                    LogViewEvent?.Invoke(null, new GUIEventArgs(GUIEventType.SendLog, sendMsg));
                    break;
                case LogType.Info:
                    log_.Info(msg);
                    // Unlike the other three levels, the Info line leaves out the class name.
                    sendMsg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [INFO] " + msg;
                    LogViewEvent?.Invoke(null, new GUIEventArgs(GUIEventType.SendLog, sendMsg));
                    break;
                case LogType.Warn:
                    log_.Warn(msg);
                    sendMsg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + logName + ": [WARN] " + msg;
                    LogViewEvent?.Invoke(null, new GUIEventArgs(GUIEventType.SendLog, sendMsg));
                    break;
                case LogType.Error:
                    log_.Error(msg);
                    sendMsg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + logName + ": [ERROR] " + msg;
                    LogViewEvent?.Invoke(null, new GUIEventArgs(GUIEventType.SendLog, sendMsg));
                    break;
                // Reached only by an out-of-range cast value, in which case nothing is logged and
                // no event is raised.
                default:
                    sendMsg = "";
                    break;
            }
        }
    }
}
