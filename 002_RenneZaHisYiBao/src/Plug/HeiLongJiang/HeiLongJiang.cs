/*
 * Implements IYBJinXiaoCunInterface by forwarding ListPatientXiaoShouDetail and UploadXiaoShou
 * straight to static DrugListViewModel methods, with no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.YiBao.Interface;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
    }
    public class DrJinXiaoCunPlug : IYBJinXiaoCunInterface
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this method, so it keeps its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<Paged<object>> ListPatientXiaoShouDetail(Dictionary<string, object> data, int size, int page)
        {
            // The size and page values pass through unchecked, so any limits on them are applied
            // by DrugListViewModel.
            return DrugListViewModel.ListPatientXiaoShouDetail(data, size, page);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<int> UploadXiaoShou(string mzOrZy, string registerId, List<object> recList, bool onlyUploadBindingTRC = true, Action<int, object> uploadPreCall = null, bool errContinu = true)
        {
            // Passes mzOrZy, recList and the option arguments through unchanged, including the
            // defaults true, null and true when callers omit them.
            return DrugListViewModel.UploadXiaoShou(
                    mzOrZy,
                    recList,
                    onlyUploadBindingTRC,
                    uploadPreCall,
                    errContinu
                );
        }
    }
}
