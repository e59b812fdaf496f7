/*
 * Backs a dialog for adding or editing one doctor record (a GyDictDoctorInfo held in DoctorInfo),
 * split over two tabs. InitData fills the lookup dictionaries from the local cache and a job-title
 * request, creates the name-changed command and, when editing, decodes the stored avatar and
 * signature bytes into the WinForms picture boxes. SaveDataAsync picks a save path from
 * TabSelectIndex: tab 0 validates and posts the base record, taking the photo from the file at
 * PhotoName; tab 1 posts the extended record with signature and photo bytes taken from the
 * in-memory images. The remaining commands pick an avatar, read a CA key id, and load, threshold,
 * reset or clear a signature image. The view must assign DoctorInfo and the picture-box properties
 * before these run, because the code dereferences them without null checks; imgPath and mQMBitmap
 * carry signature state from LoadSignImage to RecallSignImage.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Renneza.Service.Client;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu;
using RenneZa.ThirdParty.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Common.Constant;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// Most bindable state is kept through the base class's GetValue/SetValue, keyed by the
    /// property name string. The bitmap and picture-box members are plain fields behind
    /// pass-through properties.
    /// </summary>
    public class AddOrModifyYuanGongVM : ModalViewModel
    {
        /// <summary>
        /// 电子签名Bitmap对象
        /// </summary>
        private System.Drawing.Bitmap qianMingResultBitmap;

        /// <summary>
        /// QMPictureBox
        /// </summary>
        private System.Windows.Forms.PictureBox qmPictureBox;

        /// <summary>
        /// 电子签名PictureBox控件
        /// </summary>
        private System.Windows.Forms.PictureBox qmDstSignPic;

        /// <summary>
        /// 头像Bitmap对象
        /// </summary>
        private System.Drawing.Bitmap photoBitmap;

        /// <summary>
        /// 头像PictureBox控件
        /// </summary>
        private System.Windows.Forms.PictureBox avatarPic;

        /// <summary>
        /// 图片地址
        /// </summary>
        private string imgPath;

        /// <summary>
        /// 电子签名Bitmap对象
        /// </summary>
        public Bitmap mQMBitmap;

        /// <summary>
        /// 电子签名宽
        /// </summary>
        public readonly int intSigImgW;

        /// <summary>
        /// 电子高高
        /// </summary>
        public readonly int intSigImgH;
        /// <summary>
        /// 是否上传过图片
        /// </summary>
        public bool headImageBool;

        /// <summary>
        /// Avatar
        /// </summary>
        public Bitmap mAvatarBitmap;

        /// <summary>
        /// 黑白度值
        /// </summary>
        private int numValue;

        /// <summary>
        /// Static, so one table is shared by every instance of this view model rather than held per
        /// dialog.
        /// </summary>
        public static DataTable YBUseList;

        /// <summary>
        /// 电子签名Img
        /// </summary>
        public Bitmap QianMingResultBitmap
        {
            // SaveDetailInfo tests this only against null to decide whether to send a signature;
            // the bytes it sends come from QianMingPhotoSource.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.qianMingResultBitmap;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.qianMingResultBitmap = value;
            }
        }

        /// <summary>
        /// 当前图片
        /// </summary>
        public System.Windows.Forms.PictureBox QMPictureBox
        {
            // Working signature box. LoadSignImage, ClearSignImage, ClearBackground and
            // RecallSignImage all read or replace its Image, and the zoom steps size the image to
            // its Width and Height.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.qmPictureBox;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.qmPictureBox = value;
            }
        }

        /// <summary>
        /// 电子签名
        /// </summary>
        public System.Windows.Forms.PictureBox QMDstSignPic
        {
            // InitData puts the stored signature here in edit mode; this box is separate from the
            // working box QMPictureBox.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.qmDstSignPic;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.qmDstSignPic = value;
            }
        }
        /// <summary>
        /// 头像Bitmap
        /// </summary>
        public Bitmap PhotoBitmap
        {
            // SelectPicture sets this to the same Bitmap it shows in AvatarPic. SaveDetailInfo
            // converts it to bytes, and sends a null photo when it is null.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.photoBitmap;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.photoBitmap = value;
            }
        }

        /// <summary>
        /// 头像
        /// </summary>
        public System.Windows.Forms.PictureBox AvatarPic
        {
            // Receives the decoded stored photo in InitData and the newly picked file in
            // SelectPicture.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.avatarPic;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.avatarPic = value;
            }
        }
        /// <summary>
        /// 黑白度值
        /// </summary>
        public int NumValue
        {
            // ClearBackground passes this to ImageCut.RGB2WB after a cast to Byte, so only values
            // in 0–255 reach it unchanged.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.numValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.numValue = value;
            }
        }

        /// <summary>
        /// GyDictDoctorInfo
        /// </summary>
        public GyDictDoctorInfo DoctorInfo
        {
            // The record under edit. InitData, NameChanged, both save methods and the checkbox
            // handler read it without a null check, so it must be set before any of them runs, in
            // add mode as well as edit mode.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (GyDictDoctorInfo)this.GetValue(/*OBfuscation: NEVER*/"DoctorInfo");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.SetValue(/*OBfuscation: NEVER*/value, "DoctorInfo");
            }
        }

        /// <summary>
        /// 性别字典集合
        /// </summary>
        public Dictionary<object, object> SexDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "SexDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The factory supplies code-to-label pairs with string codes "1", "0" and "2" when
                // nothing has yet been stored under SexDatas.
                return base.GetValue<Dictionary<object, object>>(/*OBfuscation: NEVER*/()=>new Dictionary<object, object>
                    {
                        { "1", "是" },
                        { "0", "否" },
                        { "2", "不详" }
                    }, "SexDatas");
            }
        }

        public string YBCZY_Param
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Read-only and recomputed on each get from the global His object's HospitalCode.
                return Common.His.his.HospitalCode;
            }
        }
        public Dictionary<object, object> KsDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Filled in InitData with the cached department objects themselves as keys and
                // their Name as the label.
                return (Dictionary<object, object>)this.GetValue(/*OBfuscation: NEVER*/"KsDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.SetValue(/*OBfuscation: NEVER*/value, "KsDatas");
            }
        }

        /// <summary>
        /// 职务字典集合
        /// </summary>
        public Dictionary<object, object> ZwDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Filled in InitData keyed by each job title's Id as a string.
                return (Dictionary<object, object>)this.GetValue(/*OBfuscation: NEVER*/"ZwDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.SetValue(/*OBfuscation: NEVER*/value, "ZwDatas");
            }
        }

        /// <summary>
        /// 证件类型字典集合
        /// </summary>
        public Dictionary<object, object> ZjlxDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Filled in InitData from the CERT_TYPE cache group; the cached objects are the
                // keys.
                return (Dictionary<object, object>)this.GetValue(/*OBfuscation: NEVER*/"ZjlxDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.SetValue(/*OBfuscation: NEVER*/value, "ZjlxDatas");
            }
        }

        /// <summary>
        /// 民族字典集合
        /// </summary>
        public Dictionary<object, object> MzDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Filled in InitData from the M_NATION cache group; the cached objects are the
                // keys.
                return (Dictionary<object, object>)this.GetValue(/*OBfuscation: NEVER*/"MzDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.SetValue(/*OBfuscation: NEVER*/value, "MzDatas");
            }
        }

        /// <summary>
        /// 学历字典集合
        /// </summary>
        public Dictionary<object, object> XlDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // InitData sets a fixed list in which every key equals its label.
                return (Dictionary<object, object>)this.GetValue(/*OBfuscation: NEVER*/"XlDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.SetValue(/*OBfuscation: NEVER*/value, "XlDatas");
            }
        }

        /// <summary>
        /// 是否新增
        /// </summary>
        public bool IsAdd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns true when nothing has been stored yet, so the dialog is in add mode
                // unless the caller sets false before InitData. Only edit mode loads stored
                // images, and only add mode writes the server-returned id back in SaveBaseInfo.
                return base.GetBool(true, "IsAdd");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "IsAdd");
            }
        }

        public string PhotoName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Full path of the avatar file chosen in SelectPicture. SaveBaseInfo reopens this
                // file at save time, so it must still exist then; an empty value makes the base
                // save send a null photo.
                return base.GetString("PhotoName");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.SetValue(/*OBfuscation: NEVER*/value, "PhotoName");
            }
        }

        public object QianMingPhotoSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // SaveDetailInfo reads this as a BitmapSource to build the signature bytes. In
                // this class it is only ever set to null, by ClearSignImage.
                return this.GetValue("QianMingPhotoSource");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.SetValue(/*OBfuscation: NEVER*/value, "QianMingPhotoSource");
            }
        }

        /// <summary>
        /// 医师科室
        /// </summary>
        [Validate]
        public string YsksForm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetString("YsksForm");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The value is stored first so the binding sees it even when validation then
                // fails.
                this.SetValue(/*OBfuscation: NEVER*/value, "YsksForm");
                // A blank or whitespace value records the message "医师科室不能为空" against YsksForm.
                base.Validate(/*OBfuscation: NEVER*/() => !String.IsNullOrWhiteSpace(value), "医师科室不能为空", "YsksForm");
                // Blank values are not copied, so DoctorInfo.Dept keeps its previous value. The
                // assignment goes through dynamic, so the conversion to Dept's type is resolved
                // only at run time.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    ((dynamic)DoctorInfo).Dept = /*OBfuscation: NEVER*/value;
                }
            }
        }

        /// <summary>
        /// 医师类别
        /// </summary>
        public Dictionary<object, object> YslbDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "YslbDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Default pair of codes Z2 and Z3 with their labels, used while nothing else is
                // stored.
                return base.GetValue<Dictionary<object, object>>(/*OBfuscation: NEVER*/()=>new Dictionary<object, object>
                    {
                        { 
                            "Z2", 
                            "西医师类别" 
                        }, 
                        { 
                            "Z3", 
                            "中医师类别" 
                        }
                    }, 
                    "YslbDatas");
            }
        }
        /// <summary>
        /// 用药安全级别
        /// </summary>
        public Dictionary<object, object> ZylbDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "ZylbDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Default list in which each key equals its label.
                return base.GetValue<Dictionary<object, object>>(/*OBfuscation: NEVER*/() => new Dictionary<object, object>
                    {
                        {
                            "护士",
                            "护士"
                        },
                        {
                            "药师",
                            "药师"
                        },
                        {
                            "医师",
                            "医师"
                        }
                    },
                    "ZylbDatas");
            }
        }
        /// <summary>
        /// 医师级别
        /// </summary>
        public Dictionary<object, object> YsjbDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "YsjbDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Default codes "0" to "3", ordered from highest level to lowest.
                return base.GetValue<Dictionary<object, object>>(/*OBfuscation: NEVER*/ () => new Dictionary<object, object>
                    {
                        {
                            "0",
                            "高级"
                        },
                        {
                            "1",
                            "副高级"
                        },
                        {
                            "2",
                            "中级"
                        },
                        {
                            "3",
                            "初级"
                        }
                    },
                    "YsjbDatas");
            }
        }
        /// <summary>
        /// 执业范围
        /// </summary>
        public Dictionary<object, object> ZyfwDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "ZyfwDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Default 19 entries with string codes "0" through "18".
                return base.GetValue<Dictionary<object, object>>(/*OBfuscation: NEVER*/ () => new Dictionary<object, object>
                    {
                        {
                            "0",
                            "注册医师（西医）"
                        },
                        {
                            "1",
                            "助理医师（西医）"
                        },
                        {
                            "2",
                            "助理医师（中医）"
                        },
                        {
                            "3",
                            "注册医师（中医）"
                        },
                        {
                            "4",
                            "护师"
                        },
                        {
                            "5",
                            "主管护师"
                        },
                        {
                            "6",
                            "副主任护师"
                        },
                        {
                            "7",
                            "主任护师"
                        },
                        {
                            "8",
                            "医士"
                        },
                        {
                            "9",
                            "医师"
                        },
                        {
                            "10",
                            "副主任医师（西医）"
                        },
                        {
                            "11",
                            "主任医师（西医）"
                        },
                        {
                            "12",
                            "副主任医师（中医）"
                        },
                        {
                            "13",
                            "主任医师（中医）"
                        },
                        {
                            "14",
                            "士"
                        },
                        {
                            "15",
                            "师"
                        },
                        {
                            "16",
                            "主管药师"
                        },
                        {
                            "17",
                            "副主任药师"
                        },
                        {
                            "18",
                            "主任药师"
                        }
                    },
                    "ZyfwDatas");
            }
        }
        /// <summary>
        /// 专业技术职务
        /// </summary>
        public Dictionary<object, object> ZzzkDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "ZzzkDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Default 22 entries. The literal lists codes 10–14, 20–22 and 30–33 first, then
                // 15, 16, 23–27 and 34–36.
                return base.GetValue<Dictionary<object, object>>(/*OBfuscation: NEVER*/ () => new Dictionary<object, object>
                    {
                        {
                            "10",
                            "实习.试用"
                        },
                        {
                            "11",
                            "员级"
                        },
                        {
                            "12",
                            "初级见习"
                        },
                        {
                            "13",
                            "初级"
                        },
                        {
                            "14",
                            "初级（师级）"
                        },
                        {
                            "20",
                            "中级见习"
                        },
                        {
                            "21",
                            "中级"
                        },
                        {
                            "22",
                            "中级（师级）"
                        },
                        {
                            "30",
                            "高级见习"
                        },
                        {
                            "31",
                            "副高级"
                        },
                        {
                            "32",
                            "副高级（师级）"
                        },
                        {
                            "33",
                            "正高级（师级）"
                        },
                        {
                            "15",
                            "副主任护师（护士长）"
                        },
                        {
                            "16",
                            "主任护师（护士长）"
                        },
                        {
                            "23",
                            "中医士(师承)"
                        },
                        {
                            "24",
                            "医师"
                        },
                        {
                            "25",
                            "主治医师"
                        },
                        {
                            "26",
                            "副主任医师"
                        },
                        {
                            "27",
                            "主任医师"
                        },
                        {
                            "34",
                            "主管师"
                        },
                        {
                            "35",
                            "副主任师"
                        },
                        {
                            "36",
                            "主任师"
                        }
                    },
                    "ZzzkDatas");
            }
        }
        /// <summary>
        /// 执业证书级别
        /// </summary>
        public Dictionary<object, object> ZyjszwjbDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "ZyjszwjbDatas");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Unlike the other lookups, here the key is the constant name and the value is the
                // code, "1" through "7".
                return base.GetValue<Dictionary<object, object>>(/*OBfuscation: NEVER*/ () => new Dictionary<object, object>
                    {
                        {
                            "SOISU_CODE_YSZY",
                            "1"
                        },
                        {
                            "SOISU_CODE_YSZYZL",
                            "2"
                        },
                        {
                            "SOISU_CODE_YSZYZY",
                            "3"
                        },
                        {
                            "SOISU_CODE_HSZY",
                            "4"
                        },
                        {
                            "SOISU_CODE_YSRYZG",
                            "5"
                        },
                        {
                            "SOISU_CODE_YSRYZY",
                            "6"
                        },
                        {
                            "SOISU_CODE_YSRKYZS",
                            "7"
                        }
                    },
                    "ZyjszwjbDatas");
            }
        }
        /// <summary>
        /// 医师类别
        /// </summary>
        public string YslbForm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Plain stored string with no validation.
                return base.GetString("YslbForm");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "YslbForm");
            }
        }

        /// <summary>
        /// 切到P页签
        /// </summary>
        public int TabSelectIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return base.GetInt("TabSelectIndex");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The same index also chooses the save path in SaveDataAsync: 0 saves the base
                // info and 1 saves the detail info.
                this.SetValue(/*OBfuscation: NEVER*/value, "TabSelectIndex");
                // Index 1 shows the button; every other index, including 0, hides it.
                ShowYBBtn = value == 1;//用药安全
            }
        }

        /// <summary>
        /// 是否显示医保按钮
        /// </summary>
        public bool ShowYBBtn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Hidden until a tab change sets index 1.
                return base.GetBool(/*OBfuscation: NEVER*/false, "ShowYBBtn");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "ShowYBBtn");
            }
        }

        /// <summary>
        /// 是否显示的CA按钮
        /// </summary>
        public bool IsShowCA
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Hidden by default; InitData sets it from the user's SYS_Right_5000000004 right.
                return base.GetBool(/*OBfuscation: NEVER*/false, "IsShowCA");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(/*OBfuscation: NEVER*/value, "IsShowCA");
            }
        }
       /// <summary>
       /// 初始化数据
       /// </summary>
       /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void InitData()
        {
            // 是否显示CA按钮
            IsShowCA = RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000004);

            // InitData is async void, so its caller cannot await it, and an exception raised after
            // the first await is not returned to the caller. Departments come from the local
            // cache.
            List<object> deptList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
            // A null or empty department list shows a warning and stops here. Nothing after this
            // point is built, so the other dictionaries, the name command and the edit-mode images
            // all stay unset.
            if ((deptList?.ToList().Count ?? 0) == 0)
            {
                Messager?.Warning("医疗科室(dpt_info)未初始化，请检查！");
                return;
            }
            // Each department object becomes its own key, and its dynamic Name becomes the
            // displayed text.
            KsDatas = deptList.ToDictionary(k => k, v => ((dynamic)v).Name);
            // The only awaited step; every later line runs after this request completes.
            List<BaseJobTitle> data = await ServiceRequestV2.Get("/api/baseinfo/job/pageAll2")
                .RequestList<BaseJobTitle>("data");

            // A null or empty job-title result also ends InitData early, with the same
            // consequences as the department check.
            if (data == null || data.Count == 0)
            {
                Messager?.Warning("职务信息(base_jobtitle)未初始化，请检查！");
                return;
            }
            // Keys are string ids: a title with Id 7 is stored under "7" with its Name as the
            // label.
            ZwDatas = data.ToDictionary<BaseJobTitle, object, object>(k => k.Id.ToString(), v => v.Name);
            // Unlike the department list, these cache groups are turned into dictionaries without
            // an empty or null check.
            List<object> zjlxList = HisLocalCacheUtil.LoadGroupData("CERT_TYPE");
            ZjlxDatas = zjlxList.ToDictionary(k => k, v => ((dynamic)v).Name);

            List<object> mzList = HisLocalCacheUtil.LoadGroupData("M_NATION");
            MzDatas = mzList.ToDictionary(k => k, v => ((dynamic)v).Name);

            // Education levels are fixed here rather than loaded from the cache.
            XlDatas = new Dictionary<object, object>
            {
                { "无", "无" }, 
                { "小学", "小学" }, 
                { "初中/中技", "初中/中技" }, 
                { "高中/中专", "高中/中专" }, 
                { "大专", "大专" }, 
                { "本科", "本科" },
                { "硕士研究生", "硕士研究生" }, 
                { "博士研究生", "博士研究生" }, 
                { "其他", "其他" }
            };

            // CommandNameChanged is null until InitData reaches this line, so an early return
            // above leaves name changes without a handler.
            CommandNameChanged = new ActionCommand(NameChanged);
            // Only edit mode has stored images to show.
            if (!IsAdd)
            {
                GyDictDoctorInfo doctorInfo = DoctorInfo;
                // The stored photo bytes are written into a memory stream, and GDI+ decodes them
                // into the avatar box.
                if (doctorInfo.Photo != null)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        memoryStream.Write(doctorInfo.Photo, 0, doctorInfo.Photo.Length);
                        AvatarPic.Image = System.Drawing.Image.FromStream(memoryStream);
                    }
                }
                // The stored signature goes to QMDstSignPic, not to the working box QMPictureBox.
                if (doctorInfo.QmPhoto != null)
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        memoryStream.Write(doctorInfo.QmPhoto, 0, doctorInfo.QmPhoto.Length);
                        QMDstSignPic.Image = System.Drawing.Image.FromStream(memoryStream);
                    }
                }
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> SaveDataAsync()
        {
            // Stays false when TabSelectIndex is neither 0 nor 1; in that case no request is made.
            bool saved = false;

            // Only the current tab's data is saved; the other tab's edits are not sent by this
            // call.
            if (TabSelectIndex == 0)
                saved = await SaveBaseInfo();

            if (TabSelectIndex == 1)
                saved = await SaveDetailInfo();


            return saved;
        }

        /// <summary>
        /// 根据医师名称生成拼音码
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NameChanged(object obj)
        {
            // Bound through CommandNameChanged; it keeps SpellCode in step with the typed name.
            GyDictDoctorInfo doctorInfo = DoctorInfo;
            // An empty or null name clears SpellCode instead of calling the pinyin helper.
            if (String.IsNullOrEmpty(doctorInfo.Name))
            {
                doctorInfo.SpellCode = "";
                return;
            }
            // The pinyin code is forced to lower case.
            doctorInfo.SpellCode = RenneZa.Common.Util.PyWbCode.getPyCode(doctorInfo.Name).ToLower();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> SaveBaseInfo()
        {
            // Any exception, including a file read or request failure, is shown as a warning and
            // turns into a false result.
            try
            {
                GyDictDoctorInfo doctorInfo = DoctorInfo;
                // Checks run in a fixed order, and the first failure returns false with its own
                // message: name, then name characters, sex, duty and department.
                if (String.IsNullOrEmpty(doctorInfo.Name))
                {
                    Messager?.Warning("医师名称不能为空");
                    return false;
                }
                // The character "Ⅰ" is removed before matching, so "AbcⅠ" is tested as "Abc" and
                // passes.
                string value = doctorInfo.Name.Replace("Ⅰ", "");
                // Allows only ASCII letters and CJK characters in U+4E00–U+9FA5. Digits, spaces
                // and punctuation make the name fail.
                string pattern = "^[a-zA-Z\\u4e00-\\u9fa5]+$";
                if (!Regex.IsMatch(value, pattern))
                {
                    Messager?.Send("医师名称只能包括汉字和字母");
                    return false;
                }
                if (String.IsNullOrEmpty(doctorInfo.Sex))
                {
                    Messager?.Warning("性别不能为空");
                    return false;
                }
                if (String.IsNullOrEmpty(doctorInfo.Duty))
                {
                    Messager?.Warning("职务不能为空");
                    return false;
                }
                // Dept is nullable; a record with no department is rejected even if the form field
                // showed a value.
                long? dept = doctorInfo.Dept;
                if (!dept.HasValue)
                {
                    Messager?.Warning("医师科室不能为空");
                    return false;
                }

                // The spell code is recomputed at save time, so the saved code follows the saved
                // name even if NameChanged never ran.
                doctorInfo.SpellCode = PyWbCode.getPyCode(doctorInfo.Name).ToLower();
                // The request body is produced from doctorInfo by TransExp.Trans, and Photo is
                // then set on that body.
                GyDictDoctorInfo body = Renneza.Service.Client.Data.TransExp<GyDictDoctorInfo, GyDictDoctorInfo>.Trans(doctorInfo);

                // The photo is read from the chosen file path, not from PhotoBitmap. With no path,
                // Photo is sent as null.
                if (!string.IsNullOrWhiteSpace(PhotoName))
                {
                    using (var fs = new FileStream(PhotoName, FileMode.Open, FileAccess.Read))
                    {
                        // The buffer is sized to the whole file; SelectPicture rejects files whose
                        // size in whole KB exceeds 2048, which keeps the length well inside int.
                        byte[] array = new byte[fs.Length];
                        fs.Read(array, 0, (int)fs.Length);
                        body.Photo = array;
                    }
                }
                else
                {
                    body.Photo = null;
                }

                // The body is posted as JSON with optCode set to null, and the response's "data"
                // field is read as a long id.
                long num = await ServiceRequestV2.Post("/api/GyDict/Doctor/SaveOrUpdate").Json().AddDataValues(body)
                    .Add("optCode", null)
                    .RequestOne<long>("data");
                // Only in add mode is the returned id stored, so later saves from this dialog
                // carry the new Id.
                if (IsAdd)
                {
                    doctorInfo.Id = num;
                }
                return true;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> SaveDetailInfo()
        {
            try
            {
                // The body is built from the current DoctorInfo in the same way as in
                // SaveBaseInfo.
                GyDictDoctorInfo body = Renneza.Service.Client.Data.TransExp<GyDictDoctorInfo, GyDictDoctorInfo>.Trans(DoctorInfo);
                // A null QianMingResultBitmap sends a null signature. Otherwise the bytes come
                // from QianMingPhotoSource read as a BitmapSource.
                if (QianMingResultBitmap != null)
                {
                    body.QmPhoto = BitmapUtil.ConvertToBytes(QianMingPhotoSource as BitmapSource);
                }
                else
                {
                    body.QmPhoto = null;
                }

                // The avatar goes from a GDI+ Bitmap to a BitmapImage and then to bytes; a null
                // PhotoBitmap sends a null photo.
                if (PhotoBitmap != null)
                {
                    body.Photo = BitmapUtil.ConvertToBytes(BitmapUtil.BitmapToBitmapImage(PhotoBitmap));
                }
                else
                {
                    body.Photo = null;
                }

                // The response body is not read, so success here only means the request raised no
                // exception.
                await ServiceRequestV2.Post("/api/GyDict/Doctor/ModifyDoctorExtendInfo")
                    .Json()
                    .AddDataValues(body)
                    .Add("optCode", null)
                    .RequestAsync();

                return true;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 名称改变
        /// </summary>
        public ICommand CommandNameChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Holds the command that InitData creates; it is null before that.
                return (ICommand)this.GetValue(/*OBfuscation: NEVER*/"CommandNameChanged");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                base.SetValue(/*OBfuscation: NEVER*/value, "CommandNameChanged");
            }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        public ICommand CommandSelPicture
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each get builds a new ActionCommand around SelectPicture.
                return new ActionCommand(/*OBfuscation: NEVER*/SelectPicture); 
            }
        }

        public ICommand CommandCA
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each get builds a new command that calls SelectCa.
                return new ActionCommand(/*OBfuscation: NEVER*/SelectCa);
            }
        }
        public ICommand CommandLoadImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each get builds a new command that loads a signature file.
                return new ActionCommand(/*OBfuscation: NEVER*/LoadSignImage);
            }
        }

        /// <summary>
        /// 清除图片
        /// </summary>
        public ICommand CommandClearImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each get builds a new command that clears the working signature.
                return new ActionCommand(/*OBfuscation: NEVER*/ClearSignImage);
            }
        }
        public ICommand CommandOpenMSPaint
        {
            [MethodImpl(/*OBfuscation: NEVER*/MethodImplOptions.NoInlining)]
            get
            {
                return new ActionCommand(/*OBfuscation: NEVER*/(object obj) =>
                {
                    // Starts Paint as a separate process; nothing is read back from it.
                    Process.Start("mspaint.exe");
                });
            }
        }
        public ICommand CommandClearBg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each get builds a new command that applies the black-and-white threshold.
                return new ActionCommand(/*OBfuscation: NEVER*/ClearBackground);
            }
        }
        public ICommand CommandRecall
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each get builds a new command that reloads the signature from its file.
                return new ActionCommand(/*OBfuscation: NEVER*/RecallSignImage);
            }
        }

        /// <summary>
        /// 复选框值改变
        /// </summary>
        public ICommand CheckBoxChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The command parameter is expected to be the CheckBox itself, because
                // OnCheckBoxChanged reads its Tag and IsChecked.
                return new ActionCommand(/*OBfuscation: NEVER*/OnCheckBoxChanged);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectPicture(object obj)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "打开";
            // Files of the listed picture types are accepted.
            openFileDialog.Filter = "图片文件|*.jpg;*.png;*gif;*.bmp";
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Multiselect = false;
            // Value is read from the dialog's nullable result; cancelling gives false and leaves
            // everything unchanged.
            if (openFileDialog.ShowDialog().Value)
            {
                string fileName = openFileDialog.FileName.ToString();
                FileInfo fileInfo = new FileInfo(fileName);
                // Integer division on KB: a file of 2,097,152 bytes gives 2048 and is accepted,
                // while 2,098,176 bytes gives 2049 and is rejected.
                if (fileInfo.Length / 1024 > 2048)
                {
                    WdWinUtils.Alert("图片大于2M,上传首页展示图片超出大小", "系统提示");
                    return;
                }
                // The path feeds SaveBaseInfo, and the Bitmap below feeds the avatar box and
                // SaveDetailInfo.
                PhotoName = fileName;
                Bitmap bitmap = new Bitmap(PhotoName);
                AvatarPic.Image = bitmap;
                // The same Bitmap object is assigned to both AvatarPic.Image and PhotoBitmap.
                PhotoBitmap = bitmap;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectCa(object obj)
        {
            try
            {
                // Looks up the COM class by ProgID. If it is not registered, the type is null,
                // CreateInstance throws, and the catch shows the error.
                Type typeFromProgID = Type.GetTypeFromProgID("WD.HIS.HisCaHelper");
                object caHelper = Activator.CreateInstance(typeFromProgID);
                // Late-bound call; a null or blank result leaves CaKeyId unchanged.
                string caInfo = ((dynamic)caHelper).SelectCaInfo();
                if (string.IsNullOrWhiteSpace(caInfo))
                {
                    return;
                }
                // Trace: "A-B|C" splits into "A-B" and "C"; the first entry split on "-" gives "A"
                // and "B", so CaKeyId becomes "B".
                string[] caEntries = caInfo.Split(new string[1] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                // A first entry without a "-" makes index 1 fall outside the array; the catch then
                // reports that exception.
                DoctorInfo.CaKeyId = caEntries[0].Split(new string[1] { "-" }, StringSplitOptions.RemoveEmptyEntries)[1];
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert("获取CA错误：" + ex.Message, "系统提示");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSignImage(object obj)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Only JPEG files can be chosen here.
            openFileDialog.Filter = "Jpeg图片|*.jpg;*.jpeg";
            if (openFileDialog.ShowDialog().Value)
            {
                try
                {
                    // The path is kept so that RecallSignImage can reload the original file later.
                    this.imgPath = openFileDialog.FileName;
                    this.mQMBitmap = new Bitmap(this.imgPath);
                    // Either side smaller than intSigImgH or intSigImgW rejects the image before
                    // it is shown.
                    if (this.mQMBitmap.Height < this.intSigImgH || this.mQMBitmap.Width < this.intSigImgW)
                    {
                        WdWinUtils.Alert("手写签名大小不可小于150*50", "系统提示");
                        return;
                    }
                    // The cut area covers the whole working box, from 0,0 to its width and height.
                    ImageCut imageCut = new ImageCut(0, 0, this.QMPictureBox.Width, this.QMPictureBox.Height);
                    // ZoomImage takes height before width; the result is sized to the box.
                    this.QMPictureBox.Image = imageCut.ZoomImage(this.mQMBitmap, this.QMPictureBox.Height, this.QMPictureBox.Width);
                    // mQMBitmap is replaced with a copy of the zoomed image, so it no longer holds
                    // the file at its original size.
                    this.mQMBitmap = new System.Drawing.Bitmap(this.QMPictureBox.Image);
                }
                catch (Exception)
                {
                    // Any failure in this block, including a file that cannot be decoded, shows
                    // this format message.
                    WdWinUtils.Alert("请选择jpg,jpeg格式的手写文件", "系统提示");
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearSignImage(object obj)
        {
            // Clears the box, the upload flag and the signature source, but keeps imgPath, so
            // RecallSignImage can still restore the file.
            this.QMPictureBox.Image = null;
            headImageBool = false;
            QianMingPhotoSource = null;
        }

        /// <summary>
        /// 只有黑白处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearBackground(object obj)
        {
            // With no image there is nothing to convert.
            if (this.QMPictureBox.Image == null) return;
            // A copy of the current image is converted, so repeated calls work on the
            // already-converted result; RecallSignImage returns to the file image.
            Bitmap bitmap = new Bitmap(this.QMPictureBox.Image);
            if (bitmap == null) return;
            // RGB2WB maps the image to black and white using NumValue as the byte threshold.
            this.QMPictureBox.Image = ImageCut.RGB2WB(bitmap, (Byte)this.NumValue);
        }

        /// <summary>
        /// 图片复位
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecallSignImage(object obj)
        {
            // Does nothing when no signature file has been loaded.
            if (!string.IsNullOrEmpty(this.imgPath))
            {
                // Unlike LoadSignImage, there is no size check here, and mQMBitmap keeps the
                // unzoomed file image while only the box shows the zoomed copy.
                this.mQMBitmap = new Bitmap(this.imgPath);
                ImageCut imageCut = new ImageCut(0, 0, this.QMPictureBox.Width, this.QMPictureBox.Height);
                this.QMPictureBox.Image = imageCut.ZoomImage(this.mQMBitmap, this.QMPictureBox.Height, this.QMPictureBox.Width);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCheckBoxChanged(object obj)
        {
            System.Windows.Controls.CheckBox checkBox = obj as System.Windows.Controls.CheckBox;
            // A missing or non-numeric Tag parses to 0, and the change is ignored.
            int.TryParse(checkBox.Tag?.ToString(), out int selIndex);
            if (selIndex == 0) return;
            // Checked maps to "1" and unchecked to "0".
            var value = checkBox.IsChecked.Value ? "1" : "0";
            // Tags 1–4 select ServiceFlag, PractisingFlag, PoisonFlag and MonitorLevel in that
            // order; any other number changes nothing.
            if (selIndex == 1)
            {
                DoctorInfo.ServiceFlag = value;
            }
            else if (selIndex == 2)
            {
                DoctorInfo.PractisingFlag = value;
            }
            else if (selIndex == 3)
            {
                DoctorInfo.PoisonFlag = value;
            }
            else if (selIndex == 4)
            {
                DoctorInfo.MonitorLevel = value;
            }
        }
    }
}
