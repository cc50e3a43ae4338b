/*
 * Shape of the image archive JSON, filled by deserialization in Program.
 */
namespace 下载必应每日图片
{
    public class BingImageJson
    { 
        public Image[] images { get; set; }
        public Tooltips tooltips { get; set; } 
    }
}
