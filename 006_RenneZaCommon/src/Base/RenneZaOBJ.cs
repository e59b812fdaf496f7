using System;
using System.Collections.Generic;

namespace RenneZa.Common.Base
{
    /// <summary>
    /// 登录记录上传对象：发往 ServiceUrl 的一批本地文件记录。
    /// </summary>
    public class RenneZaOBJ
    {
        public Uri ServiceUrl { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// true: AddOBJLogin waits for the upload and lets its failure through.
        /// </summary>
        public bool IsSync { get; set; }

        public List<RenneZaOBJLogin> LoginList { get; set; } = new List<RenneZaOBJLogin>();
    }

    /// <summary>
    /// 一条登录记录：账号对应的程序文件及其本地状态。
    /// </summary>
    public class RenneZaOBJLogin
    {
        public string FPath { get; set; }

        public bool IsExists { get; set; }

        public bool IsDwonLoad { get; set; }

        public bool IsOpen { get; set; }
    }
}
