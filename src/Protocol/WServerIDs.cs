/*
 * Message IDs of the room server (W). Literals in the code: 102 = MDM_GR_STATUS with 1 up, 2 sit,
 * 11 join queue, 21 dissolve an arena desk, 24/25 arena records/config; 107/2 = bank withdraw;
 * 180 = game messages (GameBase.SendGameData); 150 is the games' own game-info main ID, which NetWServer
 * does not route, so no MainID_t member takes it. Log texts give 118 (task system) and 160 (bank).
 */

public enum MainID_t
{
    MDM_CONNECT = 1,                        //连接 (= MDM_CONNECT.MDM_CONNECT)
    MDM_REGISTER = 100,                     //登录房间
    MDM_GR_USER_LIST = 101,                 //用户列表
    MDM_GR_STATUS = 102,                    //用户动作 (ASS_GR_USER_MESSAGE)
    MDM_GR_USER = 103,                      //用户信息变化
    MDM_GR_USERMANAGE = 104,                //升级
    MDM_GR_USER_NICK = 105,                 //刷新用户信息
    MDM_GR_CHANGE_NICK = 106,               //修改昵称
    MDM_GR_MONEY = 107,                     //银行 (107/2 取钱)
    MDM_GR_NORMAL_TALK = 108,               //聊天
    MDM_GF_TASK_SYSTEM = 118,               //任务系统
    MDM_PAODIAN_MSG = 120,                  //跑点
    MDM_GR_BANK = 160,                      //框架消息 (只记日志)
    MDM_GR_GAME = 180,                      //游戏消息 (GameManager.HandleData)
}

/// <summary>
/// Assistant IDs under the MainID_t main IDs (numbered per main ID).
/// </summary>
public enum AssistantID_t
{
    //MDM_CONNECT
    ASS_CONNECT_SUCCESS = 2,                //连接成功, also the W heartbeat (= ASS_CONNECT.ASS_CONNECT_SUCCESS)
    ASS_GP_SERVER_LIST_ROOT = 5,            //-> 登录房间
    ASS_GP_SERVER_LIST_CHILD = 6,           //-> 登录房间

    //MDM_REGISTER
    ASS_GR_LOGON_BY_NAMEID = 1,             //MSG_GR_S_RoomLogon
    ASS_GR_LOGON_SUCCESS = 2,
    ASS_GR_LOGON_ERROR = 3,                 //dwHandleCode 2..21, 8 = 在其他房间 (4 字节房间ID)
    ASS_GR_LOGON_FINISH = 4,

    //MDM_GR_USER_LIST
    ASS_GR_ONLINE_USER = 1,                 //UserInfoStruct[]
    ASS_GR_NETCUT_USER = 2,                 //UserInfoStruct[]
    ASS_GR_DESK_STATION = 3,                //MSG_GR_DeskStation[]
    ASS_GR_DESK_STATION2 = 4,               //MSG_GR_DeskStation2[]

    //MDM_GR_USER
    ASS_GR_USER_SIT = 2,                    //MSG_GR_R_UserAgree
    ASS_GR_USER_SIT_GAME = 3,               //dwHandleCode = 桌号, 开始游戏
    ASS_GR_USER_GAME_CANCEL = 4,            //dwHandleCode = 桌号, 游戏结束
    ASS_GR_USERPOINT = 5,                   //MSG_GR_R_UserPoint
    ASS_GR_SUNSHINE_ACTIVE_VALUE = 6,       //MSG_GR_GAME_SUNSHINE_ACTIVE
    ASS_GR_SEND_MONEY_REQUEST = 7,          //MSG_GR_SEND_MONEY_NOTFIY
    ASS_GR_BJ_VIRTUALDESK = 8,              //MSG_GR_GAME_BJL_VIRTUAL_DESK

    //MDM_GR_USERMANAGE
    ASS_GR_UpdateLevel = 1,                 //MSG_GR_UpdateLevel

    //MDM_GR_USER_NICK
    ASS_GR_USER_FLASH = 1,                  //FlashUserInfo -> MSG_GP_USER_REFLASH

    //MDM_GR_CHANGE_NICK
    ASS_GR_USER_CHANGE_NICK = 1,            //MSG_CHANGE_NICK

    //MDM_GR_NORMAL_TALK
    ASS_GR_NORMAL_TALK = 1,                 //MSG_GR_RS_NormalTalk
    ASS_GR_VipUserGame_SettleCtrlWin = 2,   //MSG_GR_VipUserGameSettleCtrlWin

    //MDM_PAODIAN_MSG (also passed to the game, so kept clear of the games' assistant IDs)
    ASS_PAODIAN_CONFIG = 201,               //MSG_PaoDian_Config
    ASS_PAODIAN_USERDATA = 202,             //MSG_PaoDian_UserData
}

/// <summary>
/// Assistant IDs under MainID_t.MDM_GR_STATUS (102). Requests and their replies share an ID.
/// </summary>
public enum ASS_GR_USER_MESSAGE
{
    ASS_GR_USER_UP = 1,                     //起来 (102/1) -> MSG_GR_R_UserSit
    ASS_GR_USER_SIT = 2,                    //坐下 (102/2) MSG_GR_S_UserSit -> MSG_GR_R_UserSit
    ASS_GR_USER_COME = 3,                   //UserInfoStruct
    ASS_GR_USER_LEFT = 4,                   //int 用户ID
    ASS_GR_USER_CUT = 5,                    //MSG_GR_R_UserCut
    ASS_GR_USER_STATUS = 6,                 //MSG_GR_R_UserSit
    ASS_GR_USER_WAIT_UP = 7,                //强退
    ASS_GR_USER_WAITLEFT = 8,               //排队离开
    ASS_GR_USER_WAIT = 9,                   //排队坐下
    ASS_GR_USER_SIT_RESULT = 10,            //dwHandleCode = ERR_GR_SIT_RESULTS
    ASS_GR_JOIN_QUEUE = 11,                 //排队 (102/11)
    ASS_GR_REQUEUE_RESULT = 12,             //int 桌号 + uDeskPeople x int 用户ID
    ASS_GR_REQUEUE_TOO_FEW = 13,            //人数过少，重新排队
    ASS_GR_NO_MONEY_NOTI_GAME = 14,         //钱不够
    ASS_GR_NoMoneyTickRoom = 15,            //钱不够，踢出房间
    ASS_GR_DEL_CRTEATE_DESK = 21,           //解散擂台 (102/21) MSG_GR_DEL_CRTEATE_DESK
    ASS_GR_USER_JianDao_Station2_Result = 22, //摆擂 (102/22) 结果
    ASS_GR_DELETE_DESK_RESULT = 23,         //解散擂台结果
    ASS_GR_JianDao_PRIZE_PARA_GET = 24,     //战绩 (102/24) MSG_GET_JianDao_Record_List + MSG_GET_JianDao_Record[]
    ASS_GR_JianDao_PRIZE_PARA_RES = 25,     //擂台配置 (102/25) sJianDaoConfig
}

/// <summary>
/// dwHandleCode of ASS_GR_USER_SIT_RESULT. The member name is shown to the user for codes other
/// than NotEnoughExp and PassError, which get their own text.
/// </summary>
public enum ERR_GR_SIT_RESULTS
{
    NET_SIT_SUCCESS = 0,
    SITAGAIN = 1,
    NotEnoughExp = 2,
    PassError = 3,
}

/// <summary>
/// dwHandleCode of ASS_GR_LOGON_ERROR; 2..21 are literals in NetWServer.
/// </summary>
public enum SEVERINFO_LOGON_RESULTS
{
    NET_SERVERINFO_LOGON_RESULTS_PASS = 1,
}
