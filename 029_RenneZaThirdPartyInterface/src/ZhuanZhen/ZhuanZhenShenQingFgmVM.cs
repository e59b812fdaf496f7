/*
 * Runs a referral dialog for one patient. InitData notes the logged-in user as the doctor, picks
 * an outpatient or inpatient endpoint by mzOrZy, fetches the record for id and copies its fields
 * into the bound properties. CommandZhuanZhen then joins doctor and patient fields into key=value
 * pairs, GB2312-encodes and Base64-encodes them, appends the result to a configured URL, opens it
 * in Chrome and closes the dialog. Set mzOrZy and id before calling InitData, because the command
 * relies on the dlxx and brxx it leaves behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    public class ZhuanZhenShenQingFgmVM : ModalViewModel
    {
        public ZhuanZhenShenQingFgm Install;

        //门诊还是住院  1是门诊，2是住院
        public int mzOrZy = 0;

        //就诊号
        public string id;

        //医生信息
        dynamic dlxx;
        /// <summary>
        /// Raw patient record from InitData; the command reads it again, including HKLB and GHLB,
        /// which are never shown in the view.
        /// </summary>
        dynamic brxx;

        /// <summary>
        /// These display properties are set only by initView.
        /// </summary>
        public string Name { get => GetString("Name"); set => SetValue(value); }

        public string Sex { get => GetString("Sex"); set => SetValue(value); }

        public string Csrq { get => GetString("Csrq"); set => SetValue(value); }

        public string Lxdh { get => GetString("Lxdh"); set => SetValue(value); }

        public string Sfzh { get => GetString("Sfzh"); set => SetValue(value); }

        public string Ybkh { get => GetString("Ybkh"); set => SetValue(value); }

        public string Address { get => GetString("Address"); set => SetValue(value); }

        public string Mzhm { get => GetString("Mzhm"); set => SetValue(value); }

        public string Zyzd { get => GetString("Zyzd"); set => SetValue(value); }

        public string Jzsj { get => GetString("Jzsj"); set => SetValue(value); }

        public string MzOrZyLab { get => GetString("MzOrZyLab"); set => SetValue(value); }

        public async Task InitData()
        {

            try
            {
                Loading?.Show();

                // The doctor is the one logged in; with no login the referral stops at "请在医生站登陆".
                var his = RenneZa.His.Common.His.his;
                if (!string.IsNullOrEmpty(his?.UserAccount))
                {
                    dynamic doctor = new ExpandoObject();
                    doctor.DOC_NAME = his.UserName;
                    doctor.LOGIN_NAME = his.UserAccount;
                    dlxx = doctor;
                }

                // Any value other than 1, including the default 0, gets the inpatient label.
                MzOrZyLab = mzOrZy == 1 ? "门诊病人信息" : "住院病人信息";

                string url = "/hys-sjbdxx-core/appointmentRegister/patientInfo?id=";
                // Only 2 selects the inpatient endpoint, so 0 and 1 both use the outpatient one.
                if (mzOrZy == 2) url = "/hys-sjbdxx-core/appointmentRegister/inpatientDoctorInquiryInfo?id=";

                // id is appended to the query as it is.
                brxx = await ServiceRequestV2.Get(url + id).RequestOne();
                initView(brxx);

            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }

        }

        //初始化数据
        private void initView(dynamic brxx)
        {

            // On a null result the properties keep their earlier values and brxx stays null.
            if (brxx == null)
            {
                Messager?.Error("获取病人信息错误");
                return;
            }

            Name = brxx.BRXM;
            Sex = brxx.BRXB;
            Csrq = brxx.CSRQ;
            Lxdh = brxx.SJH;
            Sfzh = brxx.SFZHM;
            Ybkh = brxx.YBKH;
            Address = brxx.BRZZ;
            Mzhm = brxx.MODE_ID;
            Zyzd = brxx.ZYZD;
            Jzsj = brxx.JZRQ;

        }

        public ICommand CommandZhuanZhen => new ActionCommand(QueRenZhuanZhen, 500);

        /// <summary>
        /// 生成参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private string GetParam(Dictionary<string, string> param)
        {

            StringBuilder sb = new StringBuilder(500);

            foreach (KeyValuePair<string, String> kv in param)
            {
                // A separator goes before every pair except the first, so {a=1, b=2} yields
                // "a=1&b=2"; keys and values are written without escaping.
                if (sb.Length > 0)
                {
                    sb.Append("&");
                }
                sb.Append(kv.Key).Append("=").Append(kv.Value);
            }

            return EncodeBase64(Encoding.GetEncoding("gb2312"), sb.ToString());
        }

        /// <summary> 
        /// 将源数据编码成base64格式 
        /// </summary> 
        /// <param name="encode">编码格式</param>
        /// <param name="source"></param> 
        /// <returns></returns> 
        public static string EncodeBase64(Encoding encode, string source)
        {

            byte[] bytes = encode.GetBytes(source);

            string str = "";

            try
            {
                // If conversion throws, the plain source text is returned instead of Base64.
                str = Convert.ToBase64String(bytes);
            }
            catch
            {
                str = source;
            }

            return str;

        }

        /// <summary>
        /// 确认转诊
        /// </summary>
        /// <param name="param"></param>

        private void QueRenZhuanZhen(object param)
        {

            // dlxx is null when no account was logged in at the time InitData ran.
            if (dlxx == null)
            {
                Messager.Warning("请在医生站登陆");
                return;
            }

            // The target address comes from a system parameter, and the referral stops if that
            // parameter is empty.
            string url = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100096, "", false);

            if (string.IsNullOrEmpty(url))
            {
                Messager.Warning("无最新转诊链接，请在参数配置中配置");
                return;
            }

            Dictionary<string, string> dic = new Dictionary<string, string>();

            // Dictionary.Add throws on a repeated key; every key below is distinct. Pairs are
            // joined in insertion order.
            dic.Add("hospitalName", "示例医院");

            dic.Add("doctorName", dlxx.DOC_NAME);
            dic.Add("doctorCode", dlxx.LOGIN_NAME);

            dic.Add("receiveHospitalCode", "ZZYYID");

            dic.Add("BRXM", brxx.BRXM);
            dic.Add("patGender", brxx.BRXB);
            dic.Add("CSRQ", brxx.CSRQ);
            dic.Add("SJH", brxx.SJH);
            dic.Add("SFZHM", brxx.SFZHM);
            dic.Add("ybkh", brxx.YBKH);
            dic.Add("patAddress", brxx.BRZZ);
            dic.Add("residentType", brxx.HKLB);
            dic.Add("GHLB", brxx.GHLB);
            dic.Add("zyzd", brxx.ZYZD);

            dic.Add("jzrq", brxx.JZRQ);

            dic.Add("bcrs", "");
            dic.Add("receiveDept", "");

            // For example, "a=1&b=2" becomes GB2312 bytes 61 3D 31 26 62 3D 32, and then
            // "YT0xJmI9Mg==".
            string paramStr = GetParam(dic);

            try
            {
                //跳转链接
                WdCommUtil.OpenChromeBrowserUrl(url + "?" + paramStr);

                // The dialog closes only after the browser call returns; if it throws, the dialog
                // stays open and shows the error.
                CommandCancel?.Execute(null);
            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }

        }

    }
}
