/*
 * Message IDs of the lobby server (Z). Main IDs: NetZServer's switch handles its own cases and passes
 * every other main ID (default) to HallManager.HandleData, so the two sets of case labels stay
 * distinct:
 *   NetZServer: 1 heartbeat (= MDM_CONNECT: other assistant IDs go on to HallManager), 102 user,
 *               103 logon elsewhere, 104 marquee, 105 web pushes, 106 ranking, 107 bank results,
 *               108 transfer, 113 lottery wheel, 99999/100000 version check
 *   HallManager: 1 connect, 100 logon, 101 lists, 109 GM advice, 110 level, 111 lottery/cut info,
 *               112 exchange, 140 props, 0x01000009 VIP
 *   requests only: 160 bank (MAIN_CMD.MDM_GR_BANK)
 * Literals in the code: 100/11 register, 140/3 prop buy, 0x01000009/8 and /12 VIP gifts,
 * 99999 version check.
 */

public enum MDM_CONNECT
{
    MDM_CONNECT = 1,                        //连接消息
}

public enum ASS_CONNECT
{
    ASS_NET_TEST = 1,                       //网络测试
    ASS_CONNECT_SUCCESS = 2,                //连接成功
    ASS_CONNECT_CHECK = 3,                  //连接检测
}

public enum MDM_GP_LON
{
    MDM_GP_LON = 100,                       //登录/注册
}

/// <summary>
/// Assistant IDs under MDM_GP_LON, and the handle codes of a refused connect or logon.
/// </summary>
public enum ASS_GP_LON
{
    ASS_GP_LON_LOGONBYNAME = 1,             //通过用户名字登录
    ASS_GP_LOGONBYNAME = 1,                 //登录失败返回 (同一消息)
    ASS_GP_LON_LOGONSUCCESS = 2,            //登录成功
    ASS_GP_LOGONORDER = 3,                  //地区和代理信息
    ASS_GP_REGISTER = 11,                   //注册

    ERR_GP_USER_NOEXIST = 2,                //用户不存在
    ERR_GP_USER_PASS = 3,                   //用户密码错误
    ERR_GP_USER_FROBID = 4,                 //用户禁用
    ERR_GP_USER_VALIDATA = 5,               //用户验证失败
    ERR_GP_LONGIN_NUMBER_OVER = 100,        //密码错误次数过多
    ERR_GP_LONGIN_PASS_ERROR = 101,         //密码错误
    ERR_GP_LONGIN_RUN_REACH = 102,          //同一电脑登入用户数量过多
}

/// <summary>
/// Handle codes of the ASS_GP_REGISTER reply.
/// </summary>
public enum GP_LON
{
    ERR_GP_REGISTER_SUCCESS = 0,
    ERR_GP_REGISTER_NAME_REGIST = 1,
    ERR_GP_REGISTER_NAME_ISNULL = 2,
    ERR_GP_REGISTER_PASS_ISNULL = 3,
    ERR_GP_REGISTER_NICKNAME_REGIST = 4,
    ERR_GP_REGISTER_REGIST_REACH = 5,
    ERR_GP_REGISTER_RECOMMENDER_REACH = 6,
    ERR_GP_REGISTER_REGIST_IDCARD_SAVED = 7,
    ERR_GP_REGISTER_EMAIL_ADDRESS = 8,
    ERR_GP_REGISTER_RECOMMENDER_ID = 9,
    ERR_GP_REGISTER_HASACCOUNT = 10,
}

public enum MDM_GP_LIST
{
    MDM_GP_LIST = 101,                      //房间列表
}

public enum ASS_GP_LIST
{
    ASS_GP_LIST_ROOMSCORELIST = 1,          //MSG_GP_GETROOMList1 -> MSG_GP_SR_GetRoomStruct + ComRoomInfo[]
}

public enum MDM_GP_PLAYER_2_GM
{
    MDM_GP_PLAYER_2_GM = 109,               //玩家反馈
}

public enum ASS_GP_PLAYER2GM
{
    ASS_GP_PLAYER2GM_ADVICE_RESPONSE = 2,
}

public enum PLAYER2GM_ADVICE_RESULT
{
    ACT_SUC = 0,
    STR_SHORT = 1,
    NO_USER = 2,
    ACT_FAIL = 3,
}

/// <summary>
/// TagMDM.MDM_GR_LEVEL (request) and MDM_GR_LEVEL.MDM_GR_LEVEL (reply) are one main ID.
/// </summary>
public enum TagMDM
{
    MDM_GR_LEVEL = 110,
}

public enum MDM_GR_LEVEL
{
    MDM_GR_LEVEL = 110,                     //等级
}

public enum ASS_LEVEL
{
    ASS_LEVELLIST_REQ = 1,                  //Msg_LevelReq
    ASS_LEVELLIST_RSP = 2,                  //int count + MSG_LEVEL_ITEM[]
    ASS_LEVELREWARD_RSP = 3,                //int count + MSG_LEVEL_REWARDITEM[]
    ASS_LEVEL_GRADE_RSP = 4,                //int count + MSG_LEVEL_RELATE_GRADE_ITEM[]
}

public enum MDM_GR_LLM
{
    MDM_LOTTERY = 111,                      //游戏断线信息
}

public enum ASS_LLM
{
    ASS_GR_SYS_ACTIVE_INFO = 1,             //MSG_C_GAME_NET_CUT_FINISH_INFO
    ASS_GR_SYS_ACTIVE_INFO_RSP = 2,         //MSG_S_GAME_NET_CUT_FINISH_INFO (dwHandleCode 0)
}

public enum MDM_GR_SELECT
{
    MDM_GR_SELECT = 112,                    //兑换富贵豆
}

public enum ASS_GR_SELECT
{
    ASS_GR_SELECT_BUY = 1,                  //MSG_BuyFuiGuiDou, dwHandleCode 0 成功
}

public enum MDM_GP_PROP
{
    MDM_GP_PROP = 140,                      //道具
}

/// <summary>
/// ASS_GET_GIVE_MONEY_INFO is the gift-money info request that HallManager sends under MDM_GP_PROP;
/// NetZServer sends the same request as (MessageCodeType.MDM_GP_USER, ASS_GP_USER_GIVE), and the
/// reply always comes as (MDM_GP_USER, ASS_GP_USER_GIVE). Both assistant IDs have one value.
/// </summary>
public enum ASS_GP_PROP
{
    ASS_GET_GIVE_MONEY_INFO = 2,            //MSG_C_GET_GIVE_MONEY_INFO
    ASS_GP_PROP_BUY = 3,                    //TAG_PROP_BUY, dwHandleCode 80 成功 / 20 钱不足 / 10 失败
}

public enum MDM_GR_VIP
{
    MDM_GR_VIP = 0x01000009,
}

public enum ASS_GR_VIP
{
    ASS_GR_VIP_PRIVILAGELIST_RSP = 3,       //int count + PRIVILEGE_ITERM[]
    ASS_GR_VIP_VIRTUALUSER_RSP = 5,         //int count + VIPVirtualPeople[]
    ASS_C_REFRASH_VIP_INFO_REQ = 6,         //MSG_C_REFRASH_VIP_INFO_REQ
    ASS_S_REFRASH_VIP_INFO_RSP = 7,         //MSG_S_REFRASH_VIP_INFO_RSP
    ASS_C_OPEN_VIP_GOLDSPREE_REQ = 8,       //MSG_C_OPEN_VIP_GOLDSPREE_REQ (UIVIP sends the literal 8)
    ASS_S_OPEN_VIP_GOLDSPREE_RSP = 9,       //MSG_S_OPEN_VIP_GOLDSPREE_RSP + REWARD_GOLD_SPRESS_ITERM[]
    ASS_S_OPEN_VIP_RECIVESPREET_RSP = 11,   //MSG_S_OPEN_VIP_RECIVESPREET_RSP
    ASS_C_OPEN_VIP_DIAMONDSPREE_REQ = 12,   //MSG_C_OPEN_VIP_DIAMONDSPREE_REQ (UIVIP sends the literal 12)
    ASS_S_OPEN_VIP_DIAMONDSPREE_RSP = 13,   //MSG_S_OPEN_VIP_DIAMONDSPREE_RSP
}

/// <summary>
/// Assistant ID of the version check, sent under main ID 99999 (NetMsgType.GC_Login_VERSION) with
/// the client version as handle code.
/// </summary>
public enum MDM_GR_SYS
{
    MDM_GR_SYS = 1,
}

/// <summary>
/// Main ID of the bank requests on Z (UIBank); the results come under
/// MessageCodeType.MDM_GP_OPERATION_RECORD and MessageCodeType.MDM_GP_FEIDEE.
/// </summary>
public enum MAIN_CMD
{
    MDM_GR_BANK = 160,
}

public enum SUB_CMD
{
    SUB_GR_SAVE_MONEY = 1,                  //MSG_GR_S_CheckMoney -> ASS_GR_SAVE_MONEY
    SUB_GR_TAKE_MONEY = 2,                  //MSG_GR_S_CheckMoneyWithPwd_t -> ASS_GR_GET_MONEY
    SUB_GR_ACCOUNT_TRANS = 3,               //MSG_TRANS_MONEY -> ASS_GP_FEIDEE_TRANS_MONEY
    SUB_GR_USERID_TRANS = 4,                //MSG_TRANS_MONEY_BYUSERID -> ASS_GP_FEIDEE_TRANS_MONEY
    SUB_GR_UNLOCK_GIVE_MONEY = 5,           //MSG_C_UNLOCK_GIVE_MONEY -> ASS_GP_FEIDEE_WITHDRAW_GIFT_MONEY
}

/// <summary>
/// Main IDs that NetZServer handles itself, their assistant IDs, and handle codes of the bank
/// replies (under W the same bank handle codes come with MainID_t.MDM_GR_MONEY).
/// </summary>
public enum NetMsgType
{
    DMC_HeatBest = 1,                       //服务器心跳 (= MDM_CONNECT)
    DMJ_HeatBest = 1,                       //客户端心跳
    MDM_GP_USERLOGON = 103,
    MDM_GP_SERVICE = 104,
    MDM_GP_SO = 105,                        //网站推送
    MDM_GP_RANKING = 106,
    MDM_GP_HALL_CJ = 113,                   //大厅抽奖 (UIHallCJMgr)
    GC_Login_VERSION = 99999,               //版本检测 (HallManager sends the literal 99999)
    GC_Login_RESULTS = 100000,              //版本检测结果, dwHandleCode = 版本

    ASS_GP_LOGONANOTHER = 1,                //MDM_GP_USERLOGON: 账号在别处登录
    ASS_GP_CALL_NEW_NOTICE = 1,             //MDM_GP_SERVICE: int + MSG_MAQ_MSG[]

    ASS_GR_SAVE_MONEY = 1,                  //存钱结果
    ASS_GR_GET_MONEY = 2,                   //取钱结果 (W: 107/2)

    ASS_GR_GET_MONEY_SUCCESS = 0,
    ASS_GR_GET_MONEY_ERR = 1,
    ASS_GR_PASSWORD_ERR = 2,
    ASS_GR_PASSWORD_ERR_LOCK = 3,
    ASS_GR_GAME_ROOM_ERR = 4,
    ASS_GR_NO_MONEY = 5,

    ASS_GR_SAVE_MONEY_SUCCESS = 0,
    ASS_GR_SAVE_MONEY_ERR = 1,
    ASS_GR_SAVE_MONEY_GAMEROOM_ERR = 4,

    ASS_GR_TRANS_INFO_SECCESS = 0,
    ASS_GR_TRANS_ERR_NOT_REG = 1,
    ASS_GR_TRANS_ERR_PASS = 2,
    ASS_GR_TRANS_ERR_NO_MONEY = 3,
    ASS_GR_TRANS_ERR_LESS_MIN = 4,
    ASS_GR_TRANS_ERR_NO_OPEN = 5,
    ASS_GR_TRANS_ERR_LOCK = 6,
    ASS_GR_TRANS_ERR_ECODE = 7,
    ASS_GR_ERR_MAX_GIVE = 8,

    ASS_GR_GET_GIVE_MONEY_INFO_SUCCESS = 0,
    ASS_GR_WITHDRAW_GIFT_MONEY_PARAM_ERR = 1,
    ASS_GR_WITHDRAW_GIFT_MONEY_NO_BALANCE = 2,
}

public enum MessageCodeType
{
    DMC_HeatBest_COPYRIGHT = 4,             //服务器心跳 (under NetMsgType.DMC_HeatBest)
    DMJ_HeatBest_COPYRIGH = 4,              //客户端心跳 (under NetMsgType.DMJ_HeatBest)

    MDM_GP_USER = 102,                      //用户信息
    MDM_GP_OPERATION_RECORD = 107,          //银行存取结果 (as W's MDM_GR_MONEY)
    MDM_GP_FEIDEE = 108,                    //转账

    ASS_GP_USER_REFLASH = 1,                //MSG_GP_USER_REFLASH
    ASS_GP_USER_GIVE = 2,                   //赠币信息 (= ASS_GP_PROP.ASS_GET_GIVE_MONEY_INFO)

    ASS_WEB_RECHAGE = 1,                    //ASS_WEB_RECHARGE
    ASS_WEB_EXHANGE = 2,                    //MSG_WEB_EXCHANGE
    ASS_WEB_EMAIL = 3,                      //UnReadEmailNotify
    ASS_WEB_MESSAGE = 4,

    ASS_GP_FEIDEE_UER_MENOY_CONFIG = 1,     //MSG_MONEY_TRANS_CONFIG
    ASS_GP_FEIDEE_TRANS_MONEY = 2,          //MSG_TRANS_MONEY_RES
    ASS_GP_FEIDEE_WITHDRAW_GIFT_MONEY = 3,  //MSG_S_UNLOCK_GIVE_MONEY

    ASS_GR_GET_RANKING_SUCCESS = 1,         //2 x MSG_GR_RS_RANKING
}

/// <summary>
/// Messages NetController sends by name (NetController.SendData(MessageID, int, ServerTypes)).
/// </summary>
public enum MessageID
{
    MESSAGE_S_Z_CONNECT = 1,                //回应 Z 的 ASS_NET_TEST
}
