/// <summary>
/// 游戏信息
/// </summary>
public class GameInfo
{
    //游戏顺序
    public int SortIndex;

    //游戏基本信息
    public GameItemInfo GameStruct;
}
