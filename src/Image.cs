namespace 下载必应每日图片
{
    /// <summary>
    /// One entry of the archive's images list: its address on the archive host and its caption.
    /// </summary>
    public class Image
    {
        public string url { get; set; }
        public string copyright { get; set; }
    }
}
