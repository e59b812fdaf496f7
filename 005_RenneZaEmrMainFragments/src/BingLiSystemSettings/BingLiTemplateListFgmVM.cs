/*
 * Loads a tree of template types, selects a node in it, and fills TemplateList from
 * DictCaseTmplApi.List. The query combines that node, the checkbox filters for use type and sex,
 * Keywords, and an optional standard type picked in a dialog. The tree, the selection and the list
 * come from the BingLiTemplateFragmentVM base class. LoadData must finish LoadBLT before FindType
 * can search BLTypes. Searching, or picking a node in the base class, then calls LoadTemplateList
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Controls.Component;
using RenneZa.Emr.Models.Db;
using System.Windows.Controls;
using RenneZa.Emr.Main.Controls;
using System.Windows.Documents;
using Xceed.Wpf.Toolkit;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models;
using RenneZa.Api.V2.Emr.Api;
using System.Windows.Interactivity;
using RenneZa.His.Common;
using Newtonsoft.Json;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    public class BingLiTemplateListFgmVM : BingLiTemplateFragmentVM
    {
        public BingLiTemplateListFgmVM()
        {
            Title = "病历模板列表";
            StandardTypeCommand = new Common.Command.ActionCommand(OnStandardTypeCommand, 500, null);
            SearchCommand = new Common.Command.ActionCommand(OnSearchCommand, 500, null);
            DeleteStandardTypeCommand = new Common.Command.ActionCommand(OnDeleteStandardTypeCommand, 500, null);
        }

        /// <summary>
        /// Values are stored through GetValue/SetValue under a key that repeats the property name,
        /// so keep the key string in step when renaming.
        /// </summary>
        public ICommand StandardTypeCommand { 
            get => (ICommand)GetValue("StandardTypeCommand"); 
            set => SetValue(value, "StandardTypeCommand"); 
        }

        public ICommand SearchCommand {
            get => (ICommand)GetValue("SearchCommand");
            set => SetValue(value, "SearchCommand");
        }

        public ICommand DeleteStandardTypeCommand {
            get => (ICommand)GetValue("DeleteStandardTypeCommand");
            set => SetValue(value, "DeleteStandardTypeCommand");
        }

        public string StandardTypeName { get => GetString("StandardTypeName"); set => SetValue(value, "StandardTypeName"); }

        public string StandardTypeId { get => GetString("StandardTypeId"); set => SetValue(value, "StandardTypeId"); }

        /// <summary>
        /// These six checkboxes are only read when LoadTemplateList builds its filters. Changing
        /// one does not reload the list by itself.
        /// </summary>
        public bool UseTypeAll { get => GetBool("UseTypeAll"); set => SetValue(value, "UseTypeAll"); }
        public bool UseTypeDoctor { get => GetBool("UseTypeDoctor"); set => SetValue(value, "UseTypeDoctor"); }
        public bool UseTypeNurse { get => GetBool("UseTypeNurse"); set => SetValue(value, "UseTypeNurse"); }

        public bool UseSexAll { get => GetBool("UseSexAll"); set => SetValue(value, "UseSexAll"); }
        public bool UseSexMale { get => GetBool("UseSexMale"); set => SetValue(value, "UseSexMale"); }
        public bool UseSexFemale { get => GetBool("UseSexFemale"); set => SetValue(value, "UseSexFemale"); }

        public string Keywords { get => GetString("Keywords"); set => SetValue(value, "Keywords"); }

        /// <summary>
        /// Owner passed to StandardTypeFragment.Show, so it must be set before StandardTypeCommand
        /// runs.
        /// </summary>
        private BingLiTemplateListFgm _bingLiTemplateListFgm;

        public BingLiTemplateListFgm BingLiTemplateListFgm { get => _bingLiTemplateListFgm; internal set => _bingLiTemplateListFgm = value; }

        /// <summary>
        /// Awaits the type tree first, because FindType needs BLTypes populated.
        /// </summary>
        public async void LoadData(string typeId, string typeName)
        {
            await LoadBLT();
            // For id 101, it tries the given name, then two fixed names, and stops at the first
            // that matches. Each call also matches on the id, so the fallbacks only differ in the
            // name they search for.
            if ("101".Equals(typeId))
            {
                if (!FindType(typeId, typeName) &&
                !FindType(typeId, "门诊住院病历"))
                {
                    FindType(typeId, "病程记录");
                }
            }
            else
            {
                FindType(typeId, typeName);
            }
        }

        /// <summary>
        /// Returns false without selecting anything when BLTypes is empty or both id and name are
        /// empty.
        /// </summary>
        private bool FindType(string typeId, string typeName)
        {
            if (BLTypes.Count > 0)
            {
                if (!string.IsNullOrEmpty(typeId) || !string.IsNullOrEmpty(typeName))
                {
                    // Roots are searched from index 3 down to 0, so a match in a later root wins
                    // over one in an earlier root. BLTypes must hold at least four roots here.
                    var find = FindType(BLTypes[3], typeId, typeName);
                    if (find == null)
                    {
                        find = FindType(BLTypes[2], typeId, typeName);
                    }
                    if (find == null)
                    {
                        find = FindType(BLTypes[1], typeId, typeName);
                    }
                    if (find == null)
                    {
                        find = FindType(BLTypes[0], typeId, typeName);
                    }
                    if (find != null)
                    {
                        // Selecting the match in the base class (with true) is what leads to its
                        // templates loading.
                        SelectType(find, true);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Searches depth-first: a node matches when its StandardId text equals id, or when name is
        /// non-empty and the node's Name contains it.
        /// </summary>
        public BingLiTemplateType FindType(BingLiTemplateType root, string id, string name)
        {
            // && binds tighter than ||, so this reads (id match) || (name match).
            if (root != null && root.StandardId.ToString().Equals(id) || !string.IsNullOrEmpty(name) && root?.Name.Contains(name) == true)
            {
                return root;
            }
            // Select is lazy, so FirstOrDefault stops walking siblings at the first child subtree
            // that returns a match.
            return root.Children.Select(child => FindType(child, id, name)).FirstOrDefault(find => find != null);
        }


        /// <summary>
        /// Loads with no tree node, so only the standard type and the checkbox and keyword filters
        /// narrow the query.
        /// </summary>
        public void LoadTemplateListWith(string standardTypeId)
        {
            StandardTypeId = standardTypeId;
            LoadTemplateList(null);
        }

        /// <summary>
        /// Turns the node and the checkbox states into nullable API arguments, where null means the
        /// filter is not applied.
        /// </summary>
        protected override async void LoadTemplateList(BingLiTemplateType type)
        {
            long? standardTypeId = null;
            var standardType = "";
            if (type != null)
            {
                // A system node keeps id 0. A non-system node replaces it with its own Id further
                // down.
                standardTypeId = 0;
                // The first group code found in TypePath picks the template kind, with checks in
                // this order. If none match, standardType stays empty.
                if (TypePath.IndexOf(DictCaseClworkGroup.Codes.ProgressRound) > -1)
                {
                    standardType = DictCaseTmpl.BiShiMuBan;

                }
                else if (TypePath.IndexOf(DictCaseClworkGroup.Codes.PathologyRecord) > -1)
                {
                    standardType = DictCaseTmpl.BingLiMuBan;
                }
                else if (TypePath.IndexOf(DictCaseClworkGroup.Codes.SurgicalRecord) > -1)
                {
                    standardType = DictCaseTmpl.ShouSHuJiLuMuBan;
                }
                else if (TypePath.IndexOf(DictCaseClworkGroup.Codes.InHospital) > -1)
                {
                    standardType = DictCaseTmpl.ZhuYuanMuBan;
                }
                if (!type.IsSystemNode)
                {
                    standardTypeId = type.Id;
                }
            }

            int? typeFilter = null;
            int? typeCond = null;
            // All three checked, or none, leaves both values null. Otherwise, All+Doctor gives
            // (0,1), All+Nurse gives (0,2), and no All gives (1,2).
            if ((UseTypeAll && UseTypeDoctor && UseTypeNurse) == false)
            {
                if (UseTypeAll || UseTypeDoctor || UseTypeNurse)
                {
                    if (UseTypeAll)
                    {
                        typeFilter = 0;
                    }
                    if (typeFilter.HasValue)
                    {
                        if (UseTypeDoctor)
                        {
                            typeCond = 1;
                        }
                        else
                        {
                            typeCond = 2;
                        }
                    }
                    else
                    {
                        typeFilter = 1;
                        typeCond = 2;
                    }
                }
            }

            int? sexFilter = null;
            int? sexCond = null;
            // Same mapping as the use type: All+Male gives (0,1), All+Female gives (0,2), and no
            // All gives (1,2). All three checked, or none, leaves it unfiltered.
            if ((UseSexAll || UseSexMale || UseSexFemale))
            {
                if ((UseSexAll && UseSexMale && UseSexFemale) == false)
                {
                    if (UseSexAll)
                    {
                        sexFilter = 0;
                    }
                    if (sexFilter.HasValue)
                    {
                        if (UseSexMale)
                        {
                            sexCond = 1;
                        }
                        else
                        {
                            sexCond = 2;
                        }
                    }
                    else
                    {
                        sexFilter = 1;
                        sexCond = 2;
                    }
                }
            }

            try
            {
                // Hospital, department and user come from the shared His session. StandardTypeId
                // is passed as its raw string, including "" after clearing.
                var list = await DictCaseTmplApi.List(standardType, His.Common.His.his.HospitalCode, His.Common.His.his.DepartmentIdInt, His.Common.His.his.UserId, "0",
                    standardTypeId, Keywords, typeFilter, typeCond, sexFilter, sexCond, StandardTypeId);
                TemplateList = list;
            }
            catch (Exception e)
            {
                // On failure TemplateList keeps its previous contents, and only the message is
                // set.
                Message = "! 列表读取异常：" + e.Message;
                MessageLevel = IconType.Error;
            }
        }

        /// <summary>
        /// WaitMessage shows during the dialog and is cleared in finally, whether the dialog
        /// succeeds or throws.
        /// </summary>
        private async void OnStandardTypeCommand(object obj)
        {
            try
            {
                WaitMessage = "选择标准病历..";
                await new StandardTypeFragment().Show(BingLiTemplateListFgm, vm =>
                {
                    // The dialog's view model is cast to TreeDialogFragmentVM. The chosen item's
                    // name and ID feed the next LoadTemplateList call, and the list does not
                    // reload here.
                    var mvm = (TreeDialogFragmentVM)vm;
                    StandardTypeName = mvm.SelectedItem.Name;
                    StandardTypeId = mvm.SelectedItem.ID;
                }, "0");
            }
            catch (Exception e)
            {
                Message = "! 选择标准病历异常：" + e.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                WaitMessage = null;
            }
        }

        private void OnSearchCommand(object obj)
        {
            // Reloads for the base class's currently selected node. With none selected, it behaves
            // like LoadTemplateListWith.
            LoadTemplateList(SelectedType);
        }

        private void OnDeleteStandardTypeCommand(object obj)
        {
            // Clears the standard type filter only. The list changes on the next search.
            StandardTypeName = "";
            StandardTypeId = "";
        }
    }
}
