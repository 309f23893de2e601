/*
 * Declares two void callback signatures, one with no arguments and one receiving a response
 * string.
 */
namespace Galvonix.DesktopTodo.Sync
{
    public delegate void DoNotifyResponse();

    public delegate void DoParseResponse(string response);
}
