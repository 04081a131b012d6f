using System;

namespace SELSALIO.SuperSignQueuing.Common
{
    /**
     * @class WebSocketCommand
     * @brief WebSocket Invoke시 Server에서 Target을 찾을 수 있게 약속된 명령어 리스트
     *        Socket.embedded.js에 정의된 것과 동일하게 맞추어야 함.
     */
    public static class WebSocketCommand
    {
        public const String Init = "init";
        public const String CodeVerification = "codeVerification";
        public const String GetQueueStatus = "getQueueStatus";
        public const String ProduceQueue = "produceQueue";
        public const String ConsumeQueue = "consumeQueue";
        public const String Recall = "recall";
        public const String ResetQueue = "resetQueue";
        public const String DeleteQueue = "deleteQueue";
        public const String ReIssueCode = "reIssueCode";
        public const String UpdateQueue = "updateQueue";
    }
}
