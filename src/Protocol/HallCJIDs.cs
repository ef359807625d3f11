/*
 * 大厅抽奖 (UIHallCJMgr) IDs, shared with the server stand-in.
 */

/// <summary>
/// 大厅抽奖的消息 (main ID NetMsgType.MDM_GP_HALL_CJ); the same assistant ID goes both ways.
/// </summary>
public enum ASS_GP_HALL_CJ
{
    ASS_GP_HALL_CJ_CONFIG = 1,      //转盘配置: 请求无包体; 返回 TagDWRouletteInfo[], dwHandleCode 0 = 可以抽奖
    ASS_GP_HALL_CJ_REWARD = 2,      //抽奖: 请求无包体; 返回 MSG_S_DW_ROULETTE_OPEN_REWARD, dwHandleCode 0 = 成功
}
