/*
 * Delegate carrying an operation's option name and an untyped parameter.
 */
using System.Windows.Controls;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public delegate void HuanZheMgrOperateEventHandler(string option, object param);
}
