using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using BribeFen.View;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.Database.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Control;
using log4net;
using System.Windows;
using RenneZa.His.YiBao.ViewModel.GuiZhou;
using RenneZa.His.YiBao.RequestArg;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Utils;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Services;
using RenneZa.His.YiBao.Util;
using System.Windows.Controls;
using RenneZa.His.YiBao.Plug.GuiZhou.JieSuanService;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Control.Fragment;
using RenneZa.His.YiBao.ViewModel;
using BribeFen.Util;
using RenneZa.His.YiBao.YbPrintView;
using RenneZa.His.YiBao.Conf;
using RenneZa.His.YiBao.Model.Gz.Result;
using RenneZa.His.YiBao.YbLog;
using RenneZa.His.YiBao.Common;
using RenneZa.His.YiBao.YbXinFengZongYuan;
using RenneZa.His.YiBao.Model.Gz.Result.M3602;
using RenneZa.His.YiBao.View.Mz;
using RenneZa.Emr.Models;
using RenneZa.His.YiBao.Util.Gif;
using RenneZa.His.Download;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Model.Gz.Request;
using RenneZa.His.YiBao.Model.Gz.Request.M5204;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// Inventory-service operations that delegate straight to GzOrgListViewModel.
    /// </summary>
    public class GzOrgYbJinXiaoCunPlug : IYBJinXiaoCunInterface
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<Paged<object>> ListPatientXiaoShouDetail(Dictionary<string, object> data, int size, int page)
        {
            // Lists one page of a patient's drug-sale details from the filter in data; size and
            // page are passed through unchanged.
            return GzOrgListViewModel.ListPatientXiaoShouDetail(data, size, page);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<int> UploadXiaoShou(string mzOrZy, string registerId, List<object> recList,
            bool onlyUploadBindingTRC = true, Action<int,object> uploadPreCall = null, bool errContinu = true)
        {
            // registerId is not passed on, and the last flag passed to GzOrgListViewModel is
            // always false here.
            return GzOrgListViewModel.UploadXiaoShou(mzOrZy, recList, onlyUploadBindingTRC,  uploadPreCall, errContinu, false);
        }
    }
}
