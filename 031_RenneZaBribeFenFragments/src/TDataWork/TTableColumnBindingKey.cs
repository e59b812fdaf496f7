/*
 * A table column that also carries a key string and a database name. Both serialize as "keys" and
 * "database" and are read and written through the inherited GetString and SetValue under those
 * same names.
 */
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using HC.View;
using RenneZa.His.Models;
using RenneZa.His.Common;
using Microsoft.Win32;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Model;
using BribeFen.Utils;
using RenneZa.Common;
using RenneZa.Common.Fragments;

namespace RenneZa.BribeFen.Fragments.TDataWork
{
    public class TTableColumnBindingKey : TTableColumn
    {
        [JsonProperty("keys")]
        public string Keys
        {
            get { return GetString("keys"); }
            set { SetValue(value, "keys"); }
        }

        [JsonProperty("database")]
        public string Database
        {
            get { return GetString("database"); }
            set { SetValue(value, "database"); }
        }

        public TTableColumnBindingKey()
        {
        }
    }
}
