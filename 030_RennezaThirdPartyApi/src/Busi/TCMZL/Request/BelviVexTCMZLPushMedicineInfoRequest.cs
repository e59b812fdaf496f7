/*
 * Pushes medicine information. It adds one MedicineInfo under medicineinfo after the base
 * parameters and validates it after the base checks; the reply is a BelviVexTCMZLNoResultResponse
 * judged by its result code.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    /// <summary>
    /// 推送药品信息
    /// </summary>
    public class BelviVexTCMZLPushMedicineInfoRequest : TCMZLReqBase<BelviVexTCMZLNoResultResponse>
    {
        #region 请求参数

        private MedicineInfo _medicineInfo;

        /// <summary>
        /// 客户端Service名称
        /// </summary>
        public override string ServiceName
        {
            get
            {
                // The client uses this name to look up the service method command.
                return "UploadServiceAction5";
            }
        }

        /// <summary>
        /// 药品信息
        /// </summary>
        public MedicineInfo Medicine
        {
            get { return _medicineInfo; }
            set { _medicineInfo = value; }
        }

        #endregion

        /// <summary>
        /// 准备参数
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            // Add throws ArgumentException if the base already put a medicineinfo key into the
            // dictionary.
            paramters.Add("medicineinfo", Medicine);
        }

        /// <summary>
        /// 验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // Medicine must be set; a null value throws NullReferenceException, which escapes the
            // client's WdException catch.
            Medicine.Validate();
        }
    }
}
