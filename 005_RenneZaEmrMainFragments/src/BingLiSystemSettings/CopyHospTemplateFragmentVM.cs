/*
 * Holds the source and target hospital for a template copy dialog. Setting the source hospital
 * code reloads that hospital's template list from the case-template API and updates the count
 * shown with it; the target name and code are plain stored values.
 */
using System;
using System.Collections.Generic;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings {
    public class CopyHospTemplateFragmentVM : ModalViewModel {
        public CopyHospTemplateFragmentVM() {
            Title = "选择医院模板";
        }

        public string HospName {
            get => (string)GetValue("HospName");
            set => SetValue(value, "HospName");
        }

        public string HospCode {
            get => (string)GetValue("HospCode");
            set {
                SetValue(value, "HospCode");
                // Each set starts a new load without waiting, because LoadTemplate is async void;
                // its errors surface through ShowErrorMsg rather than reaching this setter.
                LoadTemplate(value);
            }
        }

        public string ToHospName {
            get => (string)GetValue("ToHospName");
            set => SetValue(value, "ToHospName");
        }
        public string ToHospCode {
            get => (string)GetValue("ToHospCode");
            set => SetValue(value, "ToHospCode");
        }

        public List<DictCaseTmpl> TemplateList {
            get => (List<DictCaseTmpl>)GetValue("TemplateList");
            set => SetValue(value, "TemplateList");
        }
        public int TemplateCount {
            get => GetInt("TemplateCount");
            set => SetValue(value, "TemplateCount");
        }

        private async void LoadTemplate(string hospCode) {
            try {
                // Clearing first means the previous hospital's list and count are not shown while
                // the new list is awaited.
                TemplateList = null;
                TemplateCount = 0;
                TemplateList = await DictCaseTmplApi.List("", hospCode);
                // A null result leaves the count at the 0 set above.
                if (TemplateList != null) {
                    TemplateCount = TemplateList.Count;
                }
            } catch (Exception err) {
                ShowErrorMsg("加载列表数据失败\n" + err.Message);
            }
        }
    }
}
