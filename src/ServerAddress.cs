// 服务器地址
public class ServerAddress
{
    /// <summary>
    /// Null until set; a port must lie in 0–65535 to build an IPEndPoint.
    /// </summary>
    public System.Net.IPAddress ServerIPAddress;    // 服务器IP地址
    public int ServerPort;                          // 服务器端口号
}
