/*
 * Each method returns a constant and touches no state: clear and delete report true, and the
 * online count reports zero.
 */
using System;

public class CGameUserManage
{
    public CGameUserManage()
    {
    }

    //删除内存中的全部玩家信息
    public Boolean CleanUserInfo()
    {
        return true;
    }

    //取得在线玩家总数
    public int GetOnLineUserCount()
    {
        return 0;
    }

    //根据用户的索引删除用户的详细内存
    public Boolean DeleteGameUser(int dwUserID)
    {
        return true;
    }
}
