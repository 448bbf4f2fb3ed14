/*
 * User-facing Chinese texts for upload status and errors, held as constants so the form and the
 * tests compare the same strings.
 */
namespace Talsanix.Util
{
    /// <summary>
    /// 界面提示文字
    /// </summary>
    public static class ResourceKeys
    {
        public const string NotLoaclFile = "本地文件不存在";
        public const string NotUploadFile = "没有要上传的文件";
        public const string FileUpLoading = "文件上传中……";
        public const string Completed = "上传完成";
        public const string UpLoadFileSuccess = "上传成功";
        public const string UploadFileFail = "上传失败";
    }
}
