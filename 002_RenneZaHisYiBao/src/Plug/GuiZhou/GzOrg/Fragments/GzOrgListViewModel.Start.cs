/*
 * Start runs a batch upload driven by a comma-separated file. It skips the header row and any row
 * whose key (column 9) is already listed in a companion key file. For every other row it loads the
 * patient, keeps the records whose CNT equals column 12, fetches missing details and sends each
 * record through CheckBinding3502. Outcome lines build up in one string that is appended to a log
 * at the end, and keys of uploaded records go to the key file so later runs skip them. It returns
 * false only when the input file is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        public async Task<bool> Start()
        {
            var txtpath = @"c:/p/3505.txt";
            var keypath = @"c:/p/3505key.txt";
            if (!File.Exists(txtpath))
            {
                return false;
            }
            var arr = File.ReadAllLines(txtpath);
            // A missing key file yields an empty list, so no row is skipped.
            List<string> ksuc = new List<string>(File.Exists(keypath) ? File.ReadAllLines(keypath) : new string[0]);
            List<string> errList = new List<string>();
            string err = "";
            // Index 0 is the header. A row with fewer than 13 fields throws outside any try,
            // ending the run before either file is written.
            for (int i = 1; i < arr.Length; i++)
            {
                var item = arr[i];
                var vs = item.Split(',');
                var key = vs[9];
                var seri = vs[10];
                var cnt = vs[12];
                if (ksuc.Contains(key))
                {
                    continue;
                }
                // PatientList is reset before LoadData(0), so an empty list afterwards means the
                // lookup found nobody.
                this.Key = key;
                this.PatientList = new List<object>();
                await LoadData(0);
                if (this.PatientList.Count == 0)
                {
                    err += seri + ", " + key + ", " + cnt + $"没有查到数据\r\n";
                    continue;
                }
                this.DataList = new List<object>();
                // Only the first matching patient is processed.
                this.Patient = this.PatientList[0];
                await Task.Delay(2000);

                if (this.DataList.Count == 0)
                {
                    await this.EntityData(this.Patient);
                }

                // CNT is read dynamically and compared with the text from column 12.
                this.RecList = this.DataList.FindAll(k => ((dynamic)k).CNT == cnt);
                if (this.RecList.Count == 0)
                {
                    err += seri + ", " + key + ", " + cnt + $"单据找不到\r\n";
                    continue;
                }
                foreach (dynamic rec in this.RecList)
                {
                    try
                    {
                        this.SelectedRec = rec;
                        await Task.Delay(3000);

                        var recList = (List<object>)rec.Details;
                        if (recList == null || !recList.Any())
                        {
                            // Details are fetched only when the record has none.
                            await GetListOfrec(this.Patient.Entity, rec);
                            recList = (List<object>)rec.Details;
                        }

                        if (recList == null || !recList.Any())
                        {
                            err += $"{seri}, {key}, {cnt}找不到没有数据 {rec.OPT_NO_AMT}\r\n";
                            continue;
                        }
                        // DngFlg is cleared before the record is sent, alone in a one-element
                        // list.
                        this.SelectedRec.DngFlg = 0;
                        var uploadList = new List<object> { this.SelectedRec };
                        if (uploadList == null || !uploadList.Any())
                        {
                            throw new Exception("没有需要上传的数据");
                        }

                        this.MgrPanelVm.Loading?.Show("校验中");
                        await Task.Delay(50);

                        int n = await CheckBinding3502(
                            this.Patient.Entity,
                            uploadList,
                            this.OnlyUploadBindingTRC,
                            new Action<int, object>((code, msg) => this.ShowPatientCheckMsg(code, msg)),
                            false,
                            this.IsQuerySeltInfo
                        );

                        this.Patient.uploadType = n.ToString();
                        err += $"{seri}, {key}, {cnt}成功{rec.OPT_NO_AMT}项\r\n";
                        // The key is added once per uploaded record, so a row with two matches
                        // writes its key twice.
                        errList.Add(key);
                        this.ShowInfoMsg("上传成功");
                    } catch (Exception e) {
                        // A failing record is logged and the loop moves on to the next record.
                        err += seri + ", " + key + ", " + cnt + $"错误 {e.Message}" + "\r\n";
                    }
                }
            }
            File.AppendAllText("f:/3505err.txt", err);
            File.AppendAllLines(@"c:/p/3505key.txt", errList);
            return true;
        }
    }
}
