namespace RenneZa.His.Common
{
    /// <summary>
    /// 服务器上的程序附件（HisFileUtils.ServiceFileDownload 下载的文件名）
    /// </summary>
    public static class WuPoFilePath
    {
        /// <summary>PDF 查看所需的 64 位本地库（pdfium.dll 等）压缩包</summary>
        public static readonly string X64Dlls = "x64Dlls.zip";
    }
}
