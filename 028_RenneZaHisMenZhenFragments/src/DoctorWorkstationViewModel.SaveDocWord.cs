#pragma warning disable 1591

namespace RenneZa.His.MenZhen.Fragments
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using Microsoft.CSharp.RuntimeBinder;
    using Renneza.Service.Client;
    using RenneZa.Api.V2;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.DocView;
    using RenneZa.Emr.View;
    using RenneZa.His.Common;
    using RenneZa.His.Common.Views;
    using RenneZa.His.MenZhen.Models;
    using RenneZa.His.Models.Db;
    using RenneZa.His.YiBao;
    using RenneZa.Controls;

    /// <summary>
    /// 电子病例
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's SaveDocWord: nothing calls it; it names BaseResp<>, FileResult, datas, WordControl, ConfigProvider and more, which no part has
        /// <summary>
        /// 提交处方
        /// </summary>
        /// <param name="registerId"></param>
        /// <param name="rxNo"></param>
        /// <returns></returns>
        public async Task SaveDocWord(string registerId, string rxNo)
        {
            // Signs off a visit: renders and uploads each of its prescriptions as a PDF, then
            // reports them with the visit details to the insurance service.
            RenneZa.His.Models.Db.PwPrescription prescription;
            RenneZa.His.Models.Db.PwMdtrtInfo mdInfo = null;

            dynamic data = new ExpandoObject();

            data.MdtrtId = registerId;
            ResponseEntityV2 entity = await PatientWebServiceClient.GetHisMGService().GetPatientWithPrescriptionById(data, "prescriptionsign");

            prescription = JsonEntHelper<RenneZa.His.Models.Db.PwPrescription>.ConvertEntity(entity.Data);

            Dictionary<string, object> paramers = new Dictionary<string, object>();
            object jstrRx = new { RxNo = rxNo, MdtrtId = registerId };

            paramers.Add("jsonEntity", Newtonsoft.Json.JsonConvert.SerializeObject(jstrRx));
            // datas is a field, so the local function below reads rows from it by index after this
            // assignment.
            datas = (await PatientWebServiceClient.GetHisMGHttpService().Search<dynamic>(paramers, "get_PwPrescription_by_condition")).ToList();

            // Only the first row's template is checked here; later rows are parsed without this
            // guard.
            if (datas != null && datas.Count > 0
                && ConfigProvider.GetSourceByString(datas[0].Prescription_Tmpl_Content) != null)
            {
                // Renders row index of datas and uploads it; no is the prescription number
                // recorded once the upload is stored.
                void funcSaveDocWord(string no, int index)
                {
                    var source = ConfigProvider.GetSourceByString(datas[index].Prescription_Tmpl_Content);

                    dynamic docPath = new ExpandoObject();
                    var idcard = source.preson_info_idcard;
                    // A null ID card is turned into an empty string only when the template has
                    // that key.
                    if (source.Exists("preson_info_idcard") && idcard == null)
                        idcard = "";
                    // The template is handed over through a static field before the control is
                    // built, so renders share one slot and must run one at a time.
                    RenneZa.Controls.WordControl.sourceDifc = source;
                    RenneZa.Controls.WordControl word = new RenneZa.Controls.WordControl();
                    word.ssArgs = new List<string>() { prescription.MdtrtId, prescription.RxNo, "处方" };

                    dynamic sourceSava = new ExpandoObject();
                    sourceSava.patient_name = source.preson_info_name;
                    sourceSava.patient_mdtrtid = prescription.MdtrtId;
                    sourceSava.patient_rxno = rxNo;
                    sourceSava.patient_name_sex = source.preson_info_sex;
                    sourceSava.patient_name_age = source.preson_info_age;
                    sourceSava.patient_type = "处方";
                    sourceSava.patient_from = "door";
                    sourceSava.idcards = idcard;
                    sourceSava.paperno = rxNo;
                    sourceSava.doct_id = source.doct_id;
                    sourceSava.patient_elm = "Prescription29;Prescription1;Prescription4;Prescription5;Prescription9;Prescription10;Prescription13;Prescription16;Prescription20";
                    sourceSava.Pati_Info_dept_name = "";
                    sourceSava.Pati_Info_bed_no = "";
                    sourceSava.File_Id = "";

                    // For a patient name A and rxNo R01 this gives AR01_处方.pdf.
                    string filePath = source.preson_info_name + rxNo + "_处方.pdf";
                    RenneZa.Api.V2.BaseResp<FileResult> rpf = null;

                    word.ConvertToJson(sourceSava, (path) =>
                    {
                        docPath.file_name = filePath;
                        docPath.file_path = path;

                        rpf = PatientWebServiceClient.GetWordHttpService().Upload(docPath);
                        // A null response ends this prescription without recording anything.
                        if (rpf == null)
                        {
                            return;
                        }
                        // Only a Message of "999" counts as stored; any other message renders and
                        // uploads this prescription again.
                        if (rpf.Message != "999")
                        {
                            funcSaveDocWord(no, index);
                            return;
                        }

                        // These three lists are appended together so their entries stay aligned by
                        // index.
                        RequestModel.prescription_doc_path.Add(rpf.Data.FilePath);
                        RequestModel.prescription_doc_name.Add(rpf.Data.FileName);
                        RequestModel.prescription_no.Add(no);

                    });
                };

                for (int i = 0; i < datas.Count; i++)
                {
                    var s = datas[i];
                    RenneZa.Controls.WordControl.sourceDifc = ConfigProvider.GetSourceByString(s.Prescription_Tmpl_Content);

                    funcSaveDocWord(s["RxNo"], i);
                }
            }

            // Failures from here on are only written to the console; RequestModel is then not
            // reset.
            try
            {
                paramers["jsonEntity"] = Newtonsoft.Json.JsonConvert.SerializeObject(new { MdtrtId = registerId });
                object r = await PatientWebServiceClient.GetHisMGHttpService().SearchList<dynamic>(paramers, "get_pi_mdtrt_by_mdtrt_id");

                mdInfo = JsonEntHelper<RenneZa.His.Models.Db.PwMdtrtInfo>.ConvertEntity(r);

                // The registration type must be on RequestModel before it is reported.
                RequestModel.janType = YiBaoServer.GetYibaoRegType();

                RenneZaApi.Service.ReportPrevious.ReportPrevious.ReportPreviousData(
                    prescription, mdInfo, RequestModel,
                    RenneZaApi.Service.Common.DataConvUtil.YiKaFlag(),
                    (_, _2) => { MessageShow("预览数据上传失败，原因：" + _2); });

                // Runs only after ReportPreviousData returns without throwing.
                RequestModel.Reset();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
#endif

#if false // another version's Confim: nothing calls it; it names RequestModel, which no part has
        /// <summary>
        /// 签名确认
        /// </summary>
        /// <param name="registerId"></param>
        /// <param name="rxNo"></param>
        /// <returns></returns>
        public async Task Confim(string registerId, string rxNo)
        {
            try
            {
                // The first call raises the flag to 1 and saves; later calls skip saving unless
                // something else lowers the flag.
                ++RequestModel.RefundFlag;
                if (RequestModel.RefundFlag <= 1)
                {
                    await SaveDocWord(registerId, rxNo);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                MessageBox.Show(this.GetType().ToString() + ":" + e.ToString());
            }
        }
#endif
    }
}
