using System.Runtime.InteropServices;

namespace RenneZa.Main.Windows
{
    /// <summary>
    /// user32 GetLastInputInfo 的参数：cbSize 为结构大小，dwTime 为最后一次输入时的系统启动毫秒数
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LastInputInfo
    {
        public int cbSize;

        public uint dwTime;
    }
}
