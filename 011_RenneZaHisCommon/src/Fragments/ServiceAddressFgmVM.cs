/*
 * Backs a modal dialog that loads the service addresses configured for the app's group ids and
 * probes each one, storing a latency or timeout text in each entry's Ping field.
 */
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using Renneza.Service.Client.Network;

namespace RenneZa.His.Common.Fragments
{
    public class ServiceAddressFgmVM : ModalViewModel
    {

        public ServiceAddressFgmVM()
        {
            Title = "服务探测";


        }



        public ObservableCollection<ExpandoObject> AddressList
        {
            get { return (ObservableCollection<ExpandoObject>)GetValue("AddressList"); }
            set { SetValue(value, "AddressList"); }
        }
        public dynamic Address
        {
            get => GetValue("Address");
            set => SetValue(value, "Address");
        }

        /// <summary>
        /// async void, so callers cannot await it; probes run one after another with a 10 ms pause
        /// between them.
        /// </summary>
        public async void Init()
        {
            try
            {
                AddressList = NetUtils.AddressJsons((AppConfig.Config.GroupIds));
                foreach (dynamic item in AddressList)
                {
                    double b = await NetUtils.IsConnectAsync(item.Address);
                    // A probe result of -1 becomes the timeout text; any other value is stored as
                    // its string.
                    item.Ping = b == -1 ? "超时" : b.ToString();
                    await Task.Delay(10);
                }
            }
            catch (Exception ex)
            {

                // Any exception stops the remaining probes, and entries already probed keep their
                // Ping.
                ShowErrorMsg("服务配置异常，请联系系统管理员", RenneZa.Common.Constant.IconType.Info);
                Console.WriteLine(ex.Message);
            }


        }
    }
}
