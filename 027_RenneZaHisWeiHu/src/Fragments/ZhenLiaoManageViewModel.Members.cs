using System;
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments
{
    // Members the treatment page's pieces call and no piece holds, written from their callers.
    public partial class ZhenLiaoManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 当前维护的医院 (set from the hospital chooser)
        /// </summary>
        public int CurrentHospital
        {
            get { return GetInt(nameof(CurrentHospital)); }
            set { SetValue(value, nameof(CurrentHospital)); }
        }

        /// <summary>
        /// 第三方诊疗项目类型
        /// </summary>
        public List<ThirdZhenliaoInfo> ThirdZhenLiaoTypes
        {
            get { return (List<ThirdZhenliaoInfo>)GetValue(nameof(ThirdZhenLiaoTypes)); }
            set { SetValue(value, nameof(ThirdZhenLiaoTypes)); }
        }

        /// <summary>
        /// 通过省市获取第三方诊疗项目类型; -1: every region.
        /// </summary>
        private async void get_third_zhenliao_type(int regionId)
        {
            try
            {
                ThirdZhenLiaoTypes = await ServiceRequestV2.Get(AdminApi.api_get_third_zhenliao_type)
                    .Arg("regionId", regionId.ToString())
                    .RequestList<ThirdZhenliaoInfo>();
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
        }

        /// <summary>
        /// The page asked for: the number handed in, else the first page.
        /// </summary>
        private void ConfigPageIndex(object parameter)
        {
            PageIndex = (parameter as int?) ?? PageIndexStart;
        }
    }
}
