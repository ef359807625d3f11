/*
 * Image notice record that sorts by ID descending: CompareTo returns -1 when this ID is larger, so
 * ID 9 comes before ID 3.
 */
using System;

/// <summary>
/// 图片公告信息
/// </summary>
public class ImageNotice:IComparable<ImageNotice>
{
    public int ID;
    public string Name;
    public string WebUrl;
    public string ImgUrl = string.Empty;
    public string PhoneImgUrl = string.Empty;
    public int Version;
    public int CompareTo(ImageNotice other)
    {
        if (this.ID > other.ID)
        {
            return -1;
        }
        else if (this.ID == other.ID)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }
}
