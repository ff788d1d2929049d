// The game's server is not rebuilt: ServerIO only keeps the player's server id for the save.
public static class ServerIO
{
    public static string id { get; private set; }

    public static void Init(string sid)
    {
        // "-1" is the marker for no server id.
        id = sid == null ? "-1" : sid;
    }
}

namespace GProtocol
{
    //服务器协议(未重建)
    public class Protocol
    {
    }
}
