/*
 * Wire structs of the bank: Z (MAIN_CMD.MDM_GR_BANK requests) and W (107/2).
 */

/// <summary>
/// 存钱 (MDM_GR_BANK, SUB_GR_SAVE_MONEY)
/// </summary>
public struct MSG_GR_S_CheckMoney
{
    public uint uCount;
    public int UserID;
}

/// <summary>
/// 取钱 (Z: MDM_GR_BANK, SUB_GR_TAKE_MONEY; W: 107/2)
/// </summary>
public struct MSG_GR_S_CheckMoneyWithPwd_t
{
    public uint uCount;
    public int UserID;
    [MyType(50)]
    public byte[] szMD5Pass;        //银行密码 MD5

    public MSG_GR_S_CheckMoneyWithPwd_t(int size) : this()
    {
        szMD5Pass = new byte[50];
    }
}

/// <summary>
/// 存取结果 (ASS_GR_SAVE_MONEY / ASS_GR_GET_MONEY, dwHandleCode SUCCESS)
/// </summary>
public struct MSG_GR_CheckMoney
{
    public int dwUserID;
    public int dwCheckOut;          //存入或取出的数额
}

/// <summary>
/// 按账号转账 (MDM_GR_BANK, SUB_GR_ACCOUNT_TRANS)
/// </summary>
public struct MSG_TRANS_MONEY
{
    [MyType(61)]
    public byte[] szDestName;
    public uint uMoney;
    [MyType(50)]
    public byte[] szMD5Pass;
    [MyType(50)]
    public byte[] szCertifyCode;    //手机验证码
}

/// <summary>
/// 按ID转账 (MDM_GR_BANK, SUB_GR_USERID_TRANS)
/// </summary>
public struct MSG_TRANS_MONEY_BYUSERID
{
    public uint uDestUserID;
    public uint uMoney;
    [MyType(50)]
    public byte[] szMD5Pass;
    [MyType(50)]
    public byte[] szCertifyCode;
}

/// <summary>
/// 转账结果 (MDM_GP_FEIDEE, ASS_GP_FEIDEE_TRANS_MONEY, dwHandleCode ASS_GR_TRANS_INFO_SECCESS), sent to
/// both users
/// </summary>
public struct MSG_TRANS_MONEY_RES
{
    public int iUserID;             //转出
    public int iDestUserID;         //转入
    public uint uMoney;
    public int iTranTax;            //税收 (从转出方银行另扣)
    [MyType(61)]
    public byte[] szDestName;
    [MyType(61)]
    public byte[] szSrcName;
}

/// <summary>
/// 转账配置 (MDM_GP_FEIDEE, ASS_GP_FEIDEE_UER_MENOY_CONFIG)
/// </summary>
public struct MSG_MONEY_TRANS_CONFIG
{
    public int iTransTax;
    public int iTransMin;           //最少转账
    public int iTransFlag;          //0 关闭转账
}

/// <summary>
/// 提取赠币 (MDM_GR_BANK, SUB_GR_UNLOCK_GIVE_MONEY)
/// </summary>
public struct MSG_C_UNLOCK_GIVE_MONEY
{
    public int iUserID;
    public int iUnlockMoneyCnt;
}

/// <summary>
/// 提取赠币结果 (MDM_GP_FEIDEE, ASS_GP_FEIDEE_WITHDRAW_GIFT_MONEY), absolute values
/// </summary>
public struct MSG_S_UNLOCK_GIVE_MONEY
{
    public int iUserID;
    public int iWalletMoney;
    public int iTotalGiveMoney;
    public int iUnlockGiveMoney;
}
