/*
 * Alert message identifiers as string constants, each value spelled exactly as its member name;
 * the class holds no state or behaviour.
 */
namespace SELSALIO.SuperSignQueuing.Language
{
    public class AlertMessage
    {
        public const string DeleteQueue = "DeleteQueue";
        public const string ResetQueue = "ResetQueue";
        public const string DeleteQueueByQSR = "DeleteQueueByQSR";
        public const string ReissueQueue = "ReissueQueue";
        public const string IncorrectQueue = "IncorrectQueue";
    }
}
