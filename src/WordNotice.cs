/// <summary>
/// 文字公告
/// </summary>
public class WordNotice
{
    /// <summary>
    /// 公告ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 标题
    /// </summary>
    public string Title;

    /// <summary>
    /// 日期
    /// </summary>
    public string Date;
}
