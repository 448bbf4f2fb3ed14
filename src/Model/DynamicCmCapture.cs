namespace Talsanix.Model
{
    using System;

    /// <summary>
    /// 拍摄照片插件的参数：服务器目录 Id 与物种编号
    /// </summary>
    public class DynamicCmCapture
    {
        /// <summary>
        /// args[0] 为服务器目录 Id，args[1] 为物种编号；缺少或不是数字时抛出异常
        /// </summary>
        public DynamicCmCapture(string[] args)
        {
            this.DirId = Convert.ToInt32(args[0]);
            this.SpesiesNo = args[1];
        }

        /// <summary>
        /// 服务器目录 Id
        /// </summary>
        public int DirId { get; private set; }

        /// <summary>
        /// 物种编号
        /// </summary>
        public string SpesiesNo { get; private set; }
    }
}
