/*
 * Posts the selected patient's codes and the hospital code to the service, then stores the
 * returned integer on the patient and shows a success or error message.
 */
using System;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<Object>
    {
        //上传双通道 
        public async void OnSave(object obj)
        {
            try
            {
                // With no patient, the thrown message is shown through the catch below and nothing
                // is posted.
                if (Patient == null)
                    throw new Exception("请选择患者！");
                Dictionary<string, object> post = new Dictionary<string, object>();
                post.Add("HospitalCode", RenneZa.His.Common.His.his.HospitalCode);
                // Patient is read through dynamic, so a missing member fails only at run time and
                // is reported by the catch.
                post.Add("B_JBDM", ((dynamic)Patient).JBDM);
                post.Add("B_JBMC", ((dynamic)Patient).JBMC);
                int result = await RaldaVioYbApi.UpdatePatientXiaoShouStatus(post);
                ((dynamic)Patient).ZlzxShfs = result;
                ShowInfoMsg("上传双通道成功");
            }
            catch (Exception ex)
            {
                ShowErrorMsg($@"上传双通道失败！{ex.Message}");
            }
        }
    }
}
