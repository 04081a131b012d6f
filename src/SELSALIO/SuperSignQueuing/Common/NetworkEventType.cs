/*
 * Network event kinds with fixed numeric values zero through two.
 */
namespace SELSALIO.SuperSignQueuing.Common
{
    public enum NetworkEventType
    {
        Response = 0,
        Logout = 1,
        Login = 2
    };
}
