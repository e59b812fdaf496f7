/*
 * Lists inspection and test upload records page by page and sends one row at a time to the medical
 * insurance interface. Load queries by hospital code, date range, key and upload status, then
 * stores the page number, total and rows on the view model. Upload reads row fields through a
 * shared RowContext and checks the institution, patient and application ids. It then builds a
 * parameter dictionary with data, image, imageinfo and fj sections and passes it to HuaXinYbPlug.
 * The nested ImageInfoBuilder turns dynamic items into imageinfo-style dictionaries and collects
 * them in imageinfoDict.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models;
using System.Dynamic;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// 检查检验
    /// </summary>
    public partial class CsvUploadViewModel : ListViewModel<object>
    {
        private sealed partial class ImageInfoBuilder
        {
            /// <summary>
            /// Item members are resolved only at run time, so if any of the ten members fails to
            /// bind, the call stops before anything is appended.
            /// </summary>
            internal void AddImageInfo(dynamic item)
            {
                // The keys match the fj entry that Upload builds, except that shczy is read from
                // item.opcode rather than from a member of the same name.
                var imageinfo2 = new Dictionary<string, object>
                    {
                        {"shczy", item.opcode},
                        {"yjyjzbh", item.yjyjzbh},
                        {"jglx", item.jglx},
                        {"LABREQUESTNO", item.LABREQUESTNO},
                        {"rylsh", item.rylsh},
                        {"SIGNDOCTORNAME", item.SIGNDOCTORNAME},
                        {"LABSAMPLENO", item.LABSAMPLENO},
                        {"CHKITEMCODE", item.CHKITEMCODE},
                        {"SIGNDOCTOR", item.SIGNDOCTOR},
                        {"SAMPLEDOCTOR", item.SAMPLEDOCTOR},
                    };
                // Each call appends one new dictionary, so an item added twice appears twice.
                imageinfoDict.Add(imageinfo2);
            }
        }

        public async Task Load(int index)
        {
            // PageIndex, PageTotal and RecList are set only after this query returns, so if it
            // throws, the previous page state stays in place.
            var paged = await HuaXinYbApi.ListYbUploadJianChaInfo(new Dictionary<string, object>
            {
                {"jgid", RenneZa.His.Common.His.his.HospitalCode},
                {"begin", Begin},
                {"end", End},
                {"key", Key},
                {"status", UploadStatus},

            }, PageSize, index);
            PageIndex = index;
            PageTotal = paged.Total;
            RecList = paged.DataList;

        }

        public async Task Upload(Dictionary<string, string> row)
        {
            // One RowContext is created per upload and passed by ref to every ReadRowField call
            // below.
            var context = new RowContext { Owner = this, row = row };

            var jgid = ReadRowField("jgid", ref context);
            // A blank or whitespace jgid stops the upload before any payload is built.
            if (string.IsNullOrWhiteSpace(jgid))
            {
                throw new Exception("机构ID不详");
            }

            var patid = ReadRowField("patid", ref context);
            var visitid = ReadRowField("visitid", ref context);
            // A visit needs a patient: visitid "V1" with an empty patid throws, while both empty
            // passes and both are sent as "".
            if (!string.IsNullOrWhiteSpace(visitid) && string.IsNullOrWhiteSpace(patid))
            {
                throw new Exception("患者不详");
            }

            var djid = ReadRowField("djid", ref context);
            var opcode = ReadRowField("opcode", ref context);
            var opname = ReadRowField("opname", ref context);
            // CHKITEMFINDTIME fills modtime, mxtime and sjydrq. The requesting department code is
            // mapped to its insurance code through HisUtils, and most other keys are sent as empty
            // strings.
            var data = new Dictionary<string, object>
            {
                {"jgid", jgid},
                {"patid", string.IsNullOrWhiteSpace(patid) ? "" : patid},
                {"visitid", string.IsNullOrWhiteSpace(visitid) ? "" : visitid},
                {"xmlb", djid},
                {"shsj", ""},
                {"shczy", opcode},
                {"jglb", ""},
                {"modtime", ReadRowField("CHKITEMFINDTIME", ref context)},
                {"czy", string.IsNullOrWhiteSpace(opname) ? "" : opname},
                {"czyxm", ""},
                {"bz", ""},
                {"mxopname", ""},
                {"hislrry", ""},
                {"remark", ""},
                {"jcbgz", ""},
                {"shjgcz", ""},
                {"jcbgcs", ""},
                {"mxtime", ReadRowField("CHKITEMFINDTIME", ref context)},
                {"zdbmxzm", ReadRowField("DIAGCONCLUDE", ref context)},
                {"sjydrq", ReadRowField("CHKITEMFINDTIME", ref context)},
                {"readme", ""},
                {"rylb", ""},
                {"mxunit", ""},
                {"mxop", ""},
                {"jgmc", RenneZa.His.Common.His.his.PointOrgName},
                {"ksorgcode", HisUtils.FindDeptYBCodeById(ReadRowField("REQDEPTCODE", ref context))},
                {"sfqm", ""},
                {"fkkssj", ""},
                {"bgqmys", ""},
                {"ysqm", ReadRowField("SAMPLEDOCTOR", ref context)},
                {"ysxm", ReadRowField("SAMPLEDOCTORNAME", ref context)},
                {"jscbjgqr", RenneZa.His.Common.His.his.PointOrgName},
                {"ywbsh", "no"},
            };

            // The sections are added in order: data, image, imageinfo and fj.
            var parm = new Dictionary<string, object>
            {
                {"data",data},
            };

            var imageList = new List<IDictionary<string, object>>();
            // The single image entry sends DIAGCONCLUDE under both shjgcz and zdbmxzm, with a
            // fixed zt of "1".
            var image = new Dictionary<string, object>
            {
                {"xmlb", djid},
                {"shczy", opcode},
                {"shjgcz", ReadRowField("DIAGCONCLUDE", ref context)},
                {"mxtime", ReadRowField("CHKITEMFINDTIME", ref context)},
                {"zdbmxzm", ReadRowField("DIAGCONCLUDE", ref context)},
                {"sjydrq", ReadRowField("CHKITEMFINDTIME", ref context)},
                {"zt", "1"},
            };
            imageList.Add(image);
            parm.Add("image", imageList);

            var imgList = new List<IDictionary<string, object>>();

            var image2 = new Dictionary<string, object>
            {
                {"shczy", opcode},
                {"xmlb", djid},
                {"mxopname", opname},
                {"hislrry", ""},
                {"remark", ""},
            };
            imgList.Add(image2);
            parm.Add("imageinfo", imgList);

            var applyId = ReadRowField("CHKAPPLYPKID", ref context);
            // This check runs after data, image and imageinfo are built but before any upload, so
            // a blank application id throws and nothing is sent.
            if (string.IsNullOrWhiteSpace(applyId))
            {
                throw new Exception("检查申请单不详");
            }

            // This single entry uses the same layout as AddImageInfo, with yjyjzbh taken from the
            // application id and rylsh from djid.
            var fj = new List<IDictionary<string, object>>
            {
                new Dictionary<string, object>
                {
                    {"shczy", opcode},
                    {"yjyjzbh", applyId},
                    {"jglx", ""},
                    {"LABREQUESTNO", ReadRowField("LABREQUESTNO", ref context)},
                    {"rylsh", djid},
                    {"SIGNDOCTORNAME", string.IsNullOrWhiteSpace(opname) ? "" : opname},
                    {"LABSAMPLENO", ""},
                    {"CHKITEMCODE", ""},
                    {"SIGNDOCTOR", ReadRowField("SIGNDOCTOR", ref context)},
                    {"SAMPLEDOCTOR", ReadRowField("SAMPLEDOCTOR", ref context)},
                }
            };
            // The plug call that follows casts the service interface to HuaXinYbPlug, which throws
            // InvalidCastException if YBService returns another type.
            parm.Add("fj", fj);

            ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).UploadJianChaInfo(parm);
        }
    }
}
