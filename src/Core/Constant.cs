/// <summary>
/// Shared constants: room-rule bits of ComRoomInfo.dwRoomRule / RoomInfo.dwRoomRule and the
/// login failure texts indexed by the handle code of ASS_GP_LOGONBYNAME.
/// </summary>
public static class Constant
{
    //房间规则
    public const uint GRR_MATCH_REG = 0x00000001;       //比赛报名
    public const uint GRR_VIP_ROOM = 0x00000002;        //VIP房间
    public const uint GRR_PK_ROOM = 0x00000004;         //PK房间
    public const uint GRR_UNITY3D = 0x00000008;         //U3D房间
    public const uint GRR_AUTO_SIT_DESK = 0x00000010;   //自动坐下
    public const uint GRR_QUEUE_GAME = 0x00000020;      //排队游戏
    public const uint GRR_EXPERCISE_ROOM = 0x00000040;  //体验场

    //登录失败提示（下标为错误码）
    public static readonly string[] ERR_RP_STRING = new string[]
    {
        "登陆失败！",
        "登陆失败！",
        "用户不存在！",                 //ERR_GP_USER_NOEXIST
        "用户密码错误！",               //ERR_GP_USER_PASS
        "用户账号已被禁用！",           //ERR_GP_USER_FROBID
        "用户验证失败！",               //ERR_GP_USER_VALIDATA
    };
}
