/*
 * Backs a diagnosis editor: it picks a diagnosis type, filters a cached illness list for that
 * type, and keeps an ordered ICDList of MzDiagRecord entries whose order and types follow set
 * rules. InitData must run first, because it creates the commands, copies the diagnosis type
 * dictionary from CommDataCache, loads the illness list and sets the column headers. Choosing an
 * illness through SelZhenDuan adds it at once via OnCommandAddZhenDuan. That method places each
 * record by its type, with one rule set for hospital codes starting with a fixed prefix and
 * another for all other hospitals. The delete and move commands guard the first position, and
 * CheckICDList checks the finished list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Renneza.Service.Client.Data;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// Each property reads and writes a value through the inherited GetValue/SetValue helpers,
    /// keyed by the property's own name.
    /// </summary>
    public class DiagnosisControlViewModel : ListViewModel<dynamic>
    {
        /// <summary>
        /// Supplies Messager for every warning and error, so it must be set before any command or
        /// CheckICDList runs, as those dereference it.
        /// </summary>
        public Fragment Fragment;

        /// <summary>
        /// 预览,用于病历书写时
        /// </summary>
        public bool IsPreview { get { return GetBool("IsPreview"); } set { SetValue(value, "IsPreview"); } }

        #region 控件属性
        /// <summary>
        /// 诊断类型
        /// </summary>
        public Dictionary<dynamic, dynamic> DiagTypeDict { get => (Dictionary<dynamic, dynamic>)GetValue("DiagTypeDict"); set => SetValue(value, "DiagTypeDict"); }
        /// <summary>
        /// 诊断类型的默认值
        /// </summary>
        public int SelDiagTypeIndex { get => GetInt("SelDiagTypeIndex"); set => SetValue(value, "SelDiagTypeIndex"); }

        /// <summary>
        /// 诊断类型的选择值
        /// </summary>
        public string SelDiagTypeValue
        {
            get => GetString("SelDiagTypeValue");
            set
            {
                SetValue(value, "SelDiagTypeValue");
                // An empty or blank value is still stored, but IllnessDatas is left as it was.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Types 1 and 3 list illnesses whose FLAG is "1"; every other type lists FLAG
                    // "3". Both lists are sorted by name length and then by PY_CODE length, so a
                    // 2-character name comes before a 5-character one.
                    if (string.Equals(value, "1") || string.Equals(value, "3"))
                    {
                        IllnessDatas = HisLocalCacheUtil.FindIllnessDatas().FindAll((dynamic t) => { return string.Equals(t.FLAG + "", "1"); }).OrderBy((dynamic c) => (c.NAME + "").Length).ThenBy(c => DataUtil.GetItemValue(c, "PY_CODE").Length).ToList<dynamic>();
                    }
                    else
                    {
                        IllnessDatas = HisLocalCacheUtil.FindIllnessDatas().FindAll((dynamic t) => { return string.Equals(t.FLAG + "", "3"); }).OrderBy((dynamic c) => (c.NAME + "").Length).ThenBy(c => DataUtil.GetItemValue(c, "PY_CODE").Length).ToList<dynamic>();
                    }
                }
            }
        }
        /// <summary>
        /// 疾病诊断的名称采用病人输入值
        /// </summary>
        public string ICDName { get { return GetString("ICDName"); } set { SetValue(value, "ICDName"); } }
        /// <summary>
        /// 选择的诊断
        /// </summary>
        public dynamic SelZhenDuan
        {
            get => GetValue("SelZhenDuan");
            set
            {
                SetValue(value, "SelZhenDuan");
                // Only a non-null value triggers an add. OnCommandAddZhenDuan ends by setting this
                // back to null, and that null assignment does not add again.
                if (value != null)
                {
                    // ICDName is filled before the add because the add refuses a blank name.
                    ICDName = value.NAME;
                    OnCommandAddZhenDuan(null);
                }
            }
        }
        /// <summary>
        /// 选择的诊断
        /// </summary>
        public MzDiagRecord SelICDItem { get => (MzDiagRecord)GetValue("SelICDItem"); set => SetValue(value, "SelICDItem"); }
        /// <summary>
        /// 选择的数据表格疾病
        /// </summary>
        public dynamic SelZhenDuanDgv
        {
            get => GetValue("SelZhenDuanDgv");
            set
            {
                SetValue(value, "SelZhenDuanDgv");
                if (value != null)
                {
                    // With no record selected in ICDList, the picked illness is ignored.
                    if (SelICDItem == null)
                    {
                        return;
                    }
                    // Overwrites only the code and name of the selected record; its national code,
                    // national name and diagnosis type stay as they were.
                    SelICDItem.Icd = DataUtil.GetItemValue(value, "ICD"); 
                    SelICDItem.IcdName = DataUtil.GetItemValue(value, "NAME"); 
                }
            }
        }

        /// <summary>
        /// 疾病名称的样式
        /// </summary>
        public string IllnessItemStyle { get { return GetString("IllnessItemStyle"); } set { SetValue(value, "IllnessItemStyle"); } }

        /// <summary>
        /// 疾病名称的样式
        /// </summary>
        public string IllnessItemStyleDgv { get { return GetString("IllnessItemStyleDgv"); } set { SetValue(value, "IllnessItemStyleDgv"); } }

        /// <summary>
        /// 疾病列表
        /// </summary>
        public List<dynamic> IllnessDatas { get => (List<dynamic>)GetValue("IllnessDatas"); set => SetValue(value, "IllnessDatas"); }
        #endregion
        public string ICDHeader { get { return GetString("ICDHeader"); } set { SetValue(value, "ICDHeader"); } }
        public string ICDNameHeader { get { return GetString("ICDNameHeader"); } set { SetValue(value, "ICDNameHeader"); } }

        public string ICDCountryHeader { get { return GetString("ICDCountryHeader"); } set { SetValue(value, "ICDCountryHeader"); } }
        public string ICDNameCountryHeader { get { return GetString("ICDNameCountryHeader"); } set { SetValue(value, "ICDNameCountryHeader"); } }
        public ObservableCollection<MzDiagRecord> ICDList { get => (ObservableCollection<MzDiagRecord>)GetValue("ICDList"); set => SetValue(value, "ICDList"); }

        public ICommand CommandMoveUp { get => (ICommand)GetValue("CommandMoveUp"); set => SetValue(value, "CommandMoveUp"); }
        public ICommand CommandMoveDown { get => (ICommand)GetValue("CommandMoveDown"); set => SetValue(value, "CommandMoveDown"); }
        public ICommand CommandAddZhenDuan { get => (ICommand)GetValue("CommandAddZhenDuan"); set => SetValue(value, "CommandAddZhenDuan"); }
        public ICommand CommandDelZhenDuan { get => (ICommand)GetValue("CommandDelZhenDuan"); set => SetValue(value, "CommandDelZhenDuan"); }

        /// <summary>
        /// The commands are built first; the rest fills the bound properties.
        /// </summary>
        internal void InitData()
        {
            CommandMoveUp = new ActionCommand(OnCommandMoveUp);
            CommandMoveDown = new ActionCommand(OnCommandMoveDown);
            CommandAddZhenDuan = new ActionCommand(OnCommandAddZhenDuan);
            CommandDelZhenDuan = new ActionCommand(OnCommandDelZhenDuan);

            // Copies the cached entries into a new dictionary, so adding or removing keys here
            // leaves the cache's dictionary untouched.
            var dict = new Dictionary<dynamic, dynamic>();
            foreach (var key in CommDataCache.DiagTypeDict.Keys)
            {
                dict[key] = CommDataCache.DiagTypeDict[key];
            }
            DiagTypeDict = dict;

            // Selecting the first key also runs the setter's filtering. DiagTypeDict must hold at
            // least one entry, because First throws on an empty sequence.
            SelDiagTypeValue = DiagTypeDict.First().Key.ToString();
            // Then loads the FLAG "1" list, whatever the first key was.
            IllnessDatas = HisLocalCacheUtil.FindIllnessDatas().FindAll((dynamic t) => { return string.Equals(t.FLAG + "", "1"); }).OrderBy((dynamic c) => (c.NAME + "").Length).ThenBy(c => DataUtil.GetItemValue(c, "PY_CODE").Length).ToList<dynamic>();
            // The prefix check picks the header texts; both branches set the same item styles.
            if (RenneZa.His.Common.His.his.HospitalCode.StartsWith("syvavio"))
            {
                // XAML style text for the list items: the tooltip is bound to PY_CODE, and the
                // foreground comes from FLAG through a converter resource that the view must
                // provide.
                IllnessItemStyle = @"<Style TargetType='ListBoxItem'><Setter Property='ToolTip' Value='{Binding 
                            PY_CODE}'/><Setter Property='Foreground' Value='{Binding FLAG, Converter={StaticResource IllnessForeGroundConvert}}'/></Style>";
                IllnessItemStyleDgv = @"<Style TargetType='ListBoxItem'><Setter Property='ToolTip' Value='{Binding 
                            PY_CODE}'/><Setter Property='Foreground' Value='{Binding FLAG, Converter={StaticResource IllnessForeGroundConvert}}'/></Style>";
                ICDHeader = "病名编码";
                ICDNameHeader = "中文病名";
                ICDCountryHeader = "卫生部病名编码";
                ICDNameCountryHeader = "卫生部中文病名";
            }
            else
            {
                IllnessItemStyle = @"<Style TargetType='ListBoxItem'><Setter Property='ToolTip' Value='{Binding 
                            PY_CODE}'/><Setter Property='Foreground' Value='{Binding FLAG, Converter={StaticResource IllnessForeGroundConvert}}'/></Style>";
                IllnessItemStyleDgv = @"<Style TargetType='ListBoxItem'><Setter Property='ToolTip' Value='{Binding 
                            PY_CODE}'/><Setter Property='Foreground' Value='{Binding FLAG, Converter={StaticResource IllnessForeGroundConvert}}'/></Style>";
                ICDHeader = "ICD码";
                ICDNameHeader = "病名";
                ICDCountryHeader = "ICD国标码";
                ICDNameCountryHeader = "ICD国标病名";
            }

        }

        /// <summary>
        /// Runs from the add command and from SelZhenDuan's setter.
        /// </summary>
        internal void OnCommandAddZhenDuan(object obj)
        {
            if (ICDList == null)
            {
                ICDList = new ObservableCollection<MzDiagRecord>();
            }
            // A free-text entry with no selected illness is accepted only once the list already
            // holds something.
            if (ICDList.Count < 1 && SelZhenDuan == null)
            {
                Fragment.Messager.Warning("必须先从数据库中选择一个疾病和编码");
                return;
            }
            if (string.IsNullOrWhiteSpace(ICDName))
            {
                Fragment.Messager.Warning("请输入诊断的名称");
                return;
            }
            var objICD = new MzDiagRecord();
            // A selected illness supplies its code, name, national code and national name.
            // Otherwise the typed ICDName is stored with empty codes.
            if (SelZhenDuan != null)
            {
                objICD.Icd = SelZhenDuan.ICD;
                objICD.IcdName = SelZhenDuan.NAME;
                objICD.IcdCountry = DataUtil.GetItemValue(SelZhenDuan, "ICDGB");
                objICD.IcdNameCountry = DataUtil.GetItemValue(SelZhenDuan, "NAMEGB");
            }
            else
            {
                objICD.Icd = "";
                objICD.IcdName = ICDName;
                objICD.IcdCountry = "";
                objICD.IcdNameCountry = "";
            }
            // The record's type comes from the current type selection.
            objICD.DiagnosisType = NumberUtil.ToInt(SelDiagTypeValue);
            // Duplicates are detected by code only, so free-text records with empty codes can
            // repeat.
            if (!string.IsNullOrWhiteSpace(objICD.Icd) && ICDList.Where(t => string.Equals(objICD.Icd, t.Icd)).Count() > 0)
            {
                Fragment.Messager.Warning("已经存在相应的疾病诊断");
                return;
            }
            // Holds the last index of each type in the current list, or -1 if that type is absent;
            // these positions decide where the new record goes.
            var posZhubing = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 1));
            var posZhuyao = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 2));
            var posWeizhubing = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 3));
            var posWeizhuyao = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 4));
            // The first branch holds the rules for hospitals whose code starts with the prefix;
            // the else branch holds the rules for all others.
            if (RenneZa.His.Common.His.his.HospitalCode.StartsWith("syvavio"))
            {
                // A type 1 record is appended, or it replaces the last existing type 1 record.
                if (objICD.DiagnosisType == 1)
                {
                    if (posZhubing < 0)
                    {
                        ICDList.Add(objICD);
                    }
                    else
                    {
                        ICDList[posZhubing] = objICD;
                    }
                }
                else if (objICD.DiagnosisType == 2)
                {
                    // A type 2 record is refused while any type 3 or type 4 record exists.
                    if (posWeizhubing < 0 && posWeizhuyao < 0)
                    {
                        ICDList.Add(objICD);
                    }
                    else
                    {
                        Fragment.Messager.Warning("此类型只能有一个诊断");
                        return;
                    }
                }
                else if (objICD.DiagnosisType == 3 || objICD.DiagnosisType == 4)
                {
                    // Adding type 3 or 4 while type 2 records exist asks the user first. Yes
                    // removes every type 2 record; No cancels the add.
                    if (posZhuyao > -1)
                    {
                        if (WdWinUtils.AskYesNo("只能选择编码+动词形式,如果选择的是编码+病名的形式则可以替换为现有病名") == MessageBoxResult.Yes)
                        {
                            // Walks backwards so that RemoveAt does not shift indexes not yet
                            // visited.
                            for (int i = ICDList.Count - 1; i >= 0; i--)
                            {
                                if (ICDList[i].DiagnosisType == 2)
                                {
                                    ICDList.RemoveAt(i);
                                }
                            }
                            // The positions are recomputed because the removals shifted them.
                            posZhubing = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 1));
                            posWeizhubing = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 3));
                            posZhuyao = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 2));
                            posWeizhuyao = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 4));
                        }
                        else
                        {
                            //用户取消替换
                            return;
                        }
                    }
                    // A type 3 record goes to the front, or replaces the record at index 0 when a
                    // type 3 record already exists.
                    if (objICD.DiagnosisType == 3)
                    {
                        if (posWeizhubing < 0)
                        {
                            ICDList.Insert(0, objICD);
                        }
                        else
                        {
                            ICDList[0] = objICD;
                        }
                    }
                    else if (objICD.DiagnosisType == 4)
                    {
                        // With no type 4 present, the record is inserted just before the last type
                        // 1 record, or appended if there is none. Example: for [type 3, type 1],
                        // posZhubing is 1, so the result is [type 3, type 4, type 1].
                        if (posWeizhuyao < 0)
                        {
                            if (posZhubing == 0)
                            {
                                ICDList.Insert(0, objICD);
                            }
                            else if (posZhubing > 0)
                            {
                                ICDList.Insert(posZhubing, objICD);
                            }
                            else
                            {
                                ICDList.Add(objICD);
                            }

                        }
                        else
                        {
                            // Otherwise it replaces the last type 4 record.
                            ICDList[posWeizhuyao] = objICD;
                        }
                    }
                }
            }
            else
            {
                // For other hospitals, a second type 1 becomes type 2 and a second type 3 becomes
                // type 4, so this path never adds a second type 1 or type 3.
                if (posZhubing > -1)
                {
                    //逻辑调整1 首诊替换为次诊
                    if (objICD.DiagnosisType == 1)
                    {
                        objICD.DiagnosisType = 2;
                    }
                }
                if (posWeizhubing > -1)
                {
                    //逻辑调整2 未知诊替换为未知次要诊断
                    if (objICD.DiagnosisType == 3)
                    {
                        objICD.DiagnosisType = 4;
                    }
                }

                // Type 1 goes first, or second when a type 3 record sits at index 0. Example:
                // adding type 1 to [type 3] gives [type 3, type 1].
                if (objICD.DiagnosisType == 1)
                {
                    var insertPos = 0;
                    if (posWeizhubing == 0)
                    {
                        insertPos = 1;
                    }
                    ICDList.Insert(insertPos, objICD);
                }
                else if (objICD.DiagnosisType == 3)
                {
                    // Type 3 goes right after a type 1 record at index 0, and otherwise to the
                    // front. Example: adding type 3 to [type 1, type 2] gives [type 1, type 3,
                    // type 2].
                    if (posZhubing == 0)
                    {
                        ICDList.Insert(posZhubing + 1, objICD);
                    }
                    else
                    {
                        ICDList.Insert(0, objICD);
                    }
                }
                else
                {
                    // Types 2 and 4, and any other value, are appended.
                    ICDList.Add(objICD);
                }
            }
            // Clears the inputs for the next entry. The null assignment goes through SelZhenDuan's
            // setter, which skips the add for null.
            SelZhenDuan = null;
            ICDName = "";
        }

        /// <summary>
        /// Deletes the record selected in the grid, not one passed in obj.
        /// </summary>
        internal void OnCommandDelZhenDuan(object obj)
        {
            if (SelICDItem == null)
            {
                Fragment.Messager.Warning("未选择疾病，无法删除");
                return;
            }
            // The record is removed only after the user confirms.
            if (WdWinUtils.WinConfirm("是否确认移除疾病[" + SelICDItem.IcdName + "]"))
            {
                ICDList.Remove(SelICDItem);
                // When one record is left, it is promoted: type 2 becomes 1, type 4 becomes 3, and
                // other types stay unchanged. This lets a lone record of either kind still pass
                // CheckICDList.
                if (ICDList?.Count == 1)
                {
                    ICDList[0].DiagnosisType = ICDList[0].DiagnosisType == 2 ? 1 : ICDList[0].DiagnosisType == 4 ? 3 : ICDList[0].DiagnosisType;
                }
            }
        }

        /// <summary>
        /// item is the record to move. A record not in the list gives index -1, and nothing moves.
        /// </summary>
        internal void OnCommandMoveUp(object item)
        {
            MzDiagRecord objICD = (MzDiagRecord)item;
            int pos = this.ICDList.IndexOf(objICD);
            if (pos > 0)
            {
                // Moving into index 0 is refused when the record there is type 1 or 3, so those
                // records stay first.
                if (pos == 1)
                {
                    var preItem = ICDList[0];
                    if (preItem.DiagnosisType == 1 || preItem.DiagnosisType == 3)
                    {
                        // The type's display name for the message is looked up using the type
                        // number as a string.
                        var tName = DiagTypeDict[preItem.DiagnosisType.ToString()];
                        Fragment.Messager.Warning(string.Format("第一个疾病必须是[{0}]类型，不能上移", tName));
                        return;
                    }
                }
                ICDList.Move(pos, pos - 1);
            }
        }

        internal void OnCommandMoveDown(object item)
        {
            MzDiagRecord objICD = (MzDiagRecord)item;
            // The name is looked up before any check, so the record's type must be found in
            // DiagTypeDict.
            var tName = DiagTypeDict[objICD.DiagnosisType.ToString()];
            var posIndex = ICDList.IndexOf(objICD);
            // A type 1 or type 3 record at index 0 cannot move down.
            if (posIndex == 0)
            {
                if (objICD.DiagnosisType == 1 || objICD.DiagnosisType == 3)
                {
                    Fragment.Messager.Warning(string.Format("不允许调整[{0}]疾病，为第一个疾病", tName));
                    return;
                }
            }
            // The last record stays where it is.
            if (posIndex < ICDList.Count - 1)
            {
                ICDList.Move(posIndex, posIndex + 1);
            }
        }

        /// <summary>
        /// Returns true only when the list passes all three rules; each failure shows an error and
        /// returns false.
        /// </summary>
        internal bool CheckICDList()
        {
            try
            {
                // Following the messages below, posZhuyaoOld holds type 2, posZhuyao type 1,
                // posWeiZhuyaoOld type 4 and posWeiZhuyao type 3.
                var posZhuyaoOld = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 2));
                var posZhuyao = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 1));
                var posWeiZhuyaoOld = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 4));
                var posWeiZhuyao = ICDList.ToList().FindLastIndex(c => object.Equals(c.DiagnosisType, 3));
                //次诊有，首诊没有
                if (posZhuyaoOld > -1 && posZhuyao < 0)
                {
                    Fragment.Messager.Error("有次要诊断时，必须包含首要诊断");
                    return false;
                }
                if (posWeiZhuyaoOld > -1 && posWeiZhuyao < 0)
                {
                    Fragment.Messager.Error("有未知次要诊断时，必须包含未知首要诊断");
                    return false;
                }
                // An empty list fails here.
                if (posZhuyao < 0 && posWeiZhuyao < 0)
                {
                    Fragment.Messager.Error("至少含有首要诊断或者未知首要诊断 的一项");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null ICDList reaching ToList, is reported and counts
                // as a failed check.
                Fragment.Messager.Error("疾病列表校验异常:" + ex.Message);
                return false;
            }
            return true;
        }
    }
}
