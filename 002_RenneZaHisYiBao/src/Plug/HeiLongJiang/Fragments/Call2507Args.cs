/*
 * Wraps one untyped value, exposed through the settable Data property.
 */
using System.Data.SqlClient;
using Newtonsoft.Json;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public class Call2507Args
    {
        public object Data { get; set; }

    }
}
