/*
 * Implements the stock-sales interface as a stateless pass-through: listing patient sales detail
 * goes to RaldaVioYbApi, and uploading sales records goes to GzOrgListViewModel.UploadXiaoShou.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using log4net;
using System.Windows;
using RenneZa.His.YiBao.Exceptions;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Util;
using System.Windows.Controls;
using RenneZa.His.YiBao.Api;
using RenneZa.Emr.Models;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public class GzOrgYbJinXiaoCunPlug : IYBJinXiaoCunInterface
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<Paged<object>> ListPatientXiaoShouDetail(Dictionary<string, object> data, int size, int page)
        {
            // The API task is returned directly, so paging and failures are whatever that call
            // produces.
            return RenneZa.Api.V2.His.Api.RaldaVioYbApi.ListYbUploadPatientXiaoShouDetail(data, size, page);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<int> UploadXiaoShou(string mzOrZy, string registerId, List<object> recList,
            bool onlyUploadBindingTRC = true, Action<int,object> uploadPreCall = null, bool errContinu = true)
        {
            // The upload options are forwarded in order with a fixed false added last, and the
            // task is returned without awaiting.
            return GzOrgListViewModel.UploadXiaoShou(mzOrZy, recList, onlyUploadBindingTRC,  uploadPreCall, errContinu, false);
        }
    }
}
