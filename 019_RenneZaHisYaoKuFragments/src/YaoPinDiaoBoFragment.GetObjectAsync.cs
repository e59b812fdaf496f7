/*
 * Loads a stock transfer document by its number and copies it into the fragment's view model.
 * GetObjectAsync fetches the record through YkTransferRecApi, then reads its header and item list
 * by member names resolved at runtime through GetDynamicMember. It fills the view model's header
 * fields, selects the author name, places and branch, and replaces the item collection with
 * clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 调拨单 界面片段
    /// </summary>
    public partial class YaoPinDiaoBoFragment : FragmentList
    {
        /// <summary>
        /// 按单据号加载调拨单
        /// </summary>
        private async Task GetObjectAsync(string documentId)
        {
            // The record is looked up by the current hospital code together with the document
            // number; when it comes back null the view model is left unchanged.
            var model = await YkTransferRecApi.GetModel(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, documentId);
            if (model != null)
            {
                // 单据信息
                var documentInfo = GetDynamicMember(model, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23814));
                // 详细信息
                var items = GetDynamicMember(model, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23536));

                // Each field is read from the header object by name through the C# runtime binder,
                // so the result stays dynamic until it is assigned.
                var remark = GetDynamicMember(documentInfo, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(6322));
                var totalCost = GetDynamicMember(documentInfo, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8902));
                var totalRetail = GetDynamicMember(documentInfo, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(8926));
                string author = GetDynamicMember(documentInfo, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23278)) ?? "";

                var number = GetDynamicMember(documentInfo, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(3840));
                string manufacturerId = GetDynamicMember(documentInfo, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5292));
                var manufacturerName = GetDynamicMember(documentInfo, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5292));
                var createDate = GetDynamicMember(documentInfo, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23892));

                // The cached user is matched on hospital code prepended to the raw author, e.g.
                // code "H1" and author "007" give account "H1007"; with no match user is null.
                var user = LocalCachedQuery<CachedUser>.New().Query()
                    .Find(a => a.UserAcct == ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode + author);

                // 数据模型
                var viewModel = Model;
                viewModel.Remark = remark;
                viewModel.TotalCost = (decimal)totalCost;
                viewModel.TotalRetail = (decimal)totalRetail;
                viewModel.DocumentNumber = number;
                viewModel.ManufacturerId = manufacturerId;
                viewModel.ManufacturerName = manufacturerName;
                viewModel.CreateDate = createDate;
                // Every occurrence of the hospital code is removed from the stored author, and
                // that result is also the fallback display name below.
                viewModel.Author = author.Replace(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, "");
                viewModel.AuthorName = user?.Name ?? viewModel.Author;
                // FindIndex yields -1 when no place key equals the id, and both place indexes use
                // the same id.
                viewModel.InPlaceIndex = viewModel.InPlaces.ToList().FindIndex(a => a.Key == manufacturerId);
                viewModel.OutPlaceIndex = viewModel.OutPlaces.ToList().FindIndex(a => a.Key == manufacturerId);
                // 是否有分院
                if (viewModel.Remark?.Contains(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22466)) ?? false)
                {
                    // The remark is split on the marker with empty pieces dropped:
                    // "note<marker>B2" keeps "note" as the remark and looks up branch key "B2".
                    var split = viewModel.Remark.Split(new[] { btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22466) }, StringSplitOptions.RemoveEmptyEntries);
                    viewModel.Remark = split[0];
                    viewModel.HasSubHospital = true;
                    viewModel.BranchIndex = viewModel.Branches.ToList().FindIndex(a => a.Key == split[1]);
                }

                // The dynamic item list converts to List<object>, and each entry passes through
                // CloneItem.
                List<object> modelItems = items;
                viewModel.Items =
                    new System.Collections.ObjectModel.ObservableCollection<object>(
                        modelItems.Select(CloneItem));
                // Choosing the out place is allowed only while the document has no items.
                viewModel.IsEnableOutPlace = viewModel.Items.Count == 0;
            }
        }

        /// <summary>
        /// 按名称读取动态对象的成员
        /// </summary>
        private static dynamic GetDynamicMember(object target, string name)
        {
            // A fresh call site is created on every call, with this class as the binding context.
            var site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, name, typeof(YaoPinDiaoBoFragment),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            // Invoking the site fails with a RuntimeBinderException if the target has no member of
            // that name.
            return site.Target(site, target);
        }

    }
}
