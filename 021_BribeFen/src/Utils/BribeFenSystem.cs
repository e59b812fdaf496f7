/*
 * Holds a process-wide, writable debug switch that starts off.
 */
namespace BribeFen.Utils
{
    public class BribeFenSystem
    {
        /// <summary>
        /// 是否TSoft调试模式
        /// </summary>
        public static bool BRIBEFEN_DEBUG = false;
    }
}
