namespace 下载必应每日图片
{
    /// <summary>
    /// The archive's tooltips object; nothing reads its members.
    /// </summary>
    public class Tooltips
    {
    }
}
