/*
 * Starts an external program with the given arguments and blocks the caller until it exits.
 * Nothing runs if either the path or the arguments are blank.
 */
using System.Diagnostics;

namespace RenneZa.His.YiJi.Fragments.PACS
{
    public class WeldaNexPacs
    {
        public static void RunExe(string path,string para)
        {
            if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(para))
            { return; }
            Process p = new Process();
            ProcessStartInfo info = new ProcessStartInfo(path,para);
            p.StartInfo = info;
            p.Start();
            while (!p.HasExited)
            {
                p.WaitForExit();
            }

            int ExitCode = p.ExitCode;
        }
    }
}
