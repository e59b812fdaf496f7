using BribeFen;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.GX;
using System.Windows;
using System.Runtime;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    public partial class GzHxElectronicInvoicePlug : InvoiceBase
    {
        
    }
}
