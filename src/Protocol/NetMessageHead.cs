/// <summary>
/// Header of every frame on the Z and W sockets: 24 bytes, followed by the body.
/// </summary>
public struct NetMessageHead
{
    public uint uMessageSize;   //整个包的长度（包头 + 包体）
    public uint dwMainID;       //主消息ID
    public uint dwAssistantID;  //辅助消息ID
    public uint dwHandleCode;   //处理代码
    public uint bReserve;       //保留
    public uint dwReserve;      //保留
}
