using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
        #region 属性
        /// <summary>
        /// 这个是设置必填的字段
        /// </summary>
#if false // repeat: requiredFeilds is built from PatientInfoViewModel.cs (the notifying copy)
        public HashSet<string> requiredFeilds { get; set; }
#endif

        /// <summary>
        /// Every validated setter below reads requiredFeilds, so it must be assigned before any of
        /// these properties is set. If it is null, the Contains call throws a
        /// NullReferenceException. Keys are the property names, such as "MaiBo".
        /// </summary>
        [ValidateAttribute]
        public string MaiBo
        {
            get
            {
                return GetString("MaiBo");
            }
            set
            {
                SetValue(value, "MaiBo");
                if (requiredFeilds.Contains("MaiBo"))
                {
                    Validate(() => !String.IsNullOrEmpty(value), "请录入脉搏", "MaiBo");
                }
            }
        }       

        [ValidateAttribute]
        public string HuXi
        {
            get
            {
                return GetString("HuXi");
            }
            set
            {
                SetValue(value, "HuXi");
                if (requiredFeilds.Contains("HuXi"))
                {
                    Validate(() => !String.IsNullOrEmpty(value), "请录入呼吸频率", "HuXi");
                }

            }
        }

        [ValidateAttribute]
        public string XueYang
        {
            get
            {
                return GetString("XueYang");
            }
            set
            {
                SetValue(value, "XueYang");
                if (requiredFeilds.Contains("XueYang"))
                {
                    Validate(() => !String.IsNullOrEmpty(value), "请录入血氧", "XueYang");
                }
            }
        }

        [ValidateAttribute]
        public string XueTang
        {
            get
            {
                return GetString("XueTang");
            }
            set
            {
                SetValue(value, "XueTang");
                if (requiredFeilds.Contains("XueTang"))
                {
                    Validate(() => !String.IsNullOrEmpty(value), "请录入血糖", "XueTang");
                }

            }
        }

        [ValidateAttribute]
        public string CanHouXueTang
        {
            get
            {
                return GetString("CanHouXueTang");
            }
            set
            {
                SetValue(value, "CanHouXueTang");
                if (requiredFeilds.Contains("CanHouXueTang"))
                {
                    Validate(() => !String.IsNullOrEmpty(value), "请录入餐后血糖", "CanHouXueTang");
                }
            }
        }

        [ValidateAttribute]
        public string XueYaDi
        {
            get
            {
                return GetString("XueYaDi");
            }
            set
            {
                SetValue(value, "XueYaDi");
                if (requiredFeilds.Contains("XueYaDi"))
                {
                    Validate(() => !String.IsNullOrEmpty(value), "请录入血压", "XueYaDi");
                }
                
                // An empty value skips the parse and range checks, so only the required check
                // above reports on it.
                if (!string.IsNullOrEmpty(value))
                {
                    float pressure;
                    // float.TryParse uses the current culture. Text that does not parse, such as
                    // "abc", is reported as an invalid entry before any range check.
                    if (!float.TryParse(value, out pressure))
                    {
                        Validate(() => false, "录入血压不正确", "XueYaDi");

                    }
                    else if (pressure < 10 || pressure > 300)
                    {
                        // Both bounds are inclusive: 10 and 300 pass, while 9.9 and 300.5 fail.
                        Validate(() => false, "血压录入应该在10~300范围内", "XueYaDi");
                    }
                    else
                    {
                        Validate(() => true, "", "XueYaDi");
                    }

                }
            }
        }

        [ValidateAttribute]
        public string XueYaGao
        {
            get
            {
                return GetString("XueYaGao");
            }
            set
            {
                SetValue(value, "XueYaGao");
                if (requiredFeilds.Contains("XueYaDi"))
                {
                    Validate(() => !String.IsNullOrEmpty(value), "请录入血压", "XueYaGao");
                }
                // These are the same empty, parse and 10~300 range rules as XueYaDi, applied to
                // this field.
                if (!string.IsNullOrEmpty(value))
                {
                    float pressure;
                    if (!float.TryParse(value, out pressure))
                    {
                        Validate(() => false, "录入血压不正确", "XueYaGao");

                    }
                    else if (pressure < 10 || pressure > 300)
                    {
                        Validate(() => false, "血压录入应该在10~300范围内", "XueYaGao");
                    }
                    else
                    {
                        Validate(() => true, "", "XueYaGao");
                    }

                }
            }
        }

        [ValidateAttribute]
        public string PingJunYa
        {
            get
            {
                return GetString("PingJunYa");
            }
            set
            {
                SetValue(value, "PingJunYa");
                if (requiredFeilds.Contains("PingJunYa"))
                {
                    Validate(() => !String.IsNullOrEmpty(value), "请录入平均压", "PingJunYa");
                }
            }
        }

        [ValidateAttribute]
        public string TiZhong
        {
            get
            {
                return GetString("TiZhong");
            }
            set
            {
                SetValue(value, "TiZhong");
                if (requiredFeilds.Contains("TiZhong"))
                {
                    Validate(() => !String.IsNullOrEmpty(value), "请录入体重", "TiZhong");
                }
            }
        }

        public Dictionary<object, object> DjlxDict
        {
            // A stored null comes back as null. A value of another type makes the cast throw an
            // InvalidCastException.
            get { return (Dictionary<object, object>)GetValue("DjlxDict"); }
            set { SetValue(value, "DjlxDict"); }
        }

        /// <summary>
        /// 当前选中项的索引
        /// </summary>
        public int SelDjlxIndex
        {
            get
            {
                return GetInt("SelDjlxIndex");
            }
            set
            {
                SetValue(value, "SelDjlxIndex");
            }
        }
        /// <summary>
        /// 当前选中项的值
        /// </summary>
        public string SelDjlxValue
        {
            get
            {
                return GetString("SelDjlxValue");
            }
            set
            {
                SetValue(value, "SelDjlxValue");
            }
        }

        public bool IsExeYb
        {
            get
            {
                return GetBool("IsExeYb");
            }
            set
            {
                SetValue(value, "IsExeYb");
            }
        }

        public bool IsGuoMingShi
        {
            get
            {
                return GetBool("IsGuoMingShi");
            }
            set
            {
                SetValue(value, "IsGuoMingShi");
            }
        }


        public string GuoMingShi
        {
            get
            {
                return GetString("GuoMingShi");
            }
            set
            {
                SetValue(value, "GuoMingShi");
            }
        }

        /// <summary>
        /// 慢病病种
        /// </summary>
        public Dictionary<object, object> ChronicDiseaseDict
        {
            get
            {
                return (Dictionary<object, object>)GetValue("ChronicDiseaseDict");
            }
            set { SetValue(value, "ChronicDiseaseDict"); }
        }
        public List<object> IllnessDatasBZ
        {
            get
            {
                return (List<object>)GetValue("IllnessDatasBZ");
            }
            set { SetValue(value, "IllnessDatasBZ"); }
        }
        /// <summary>
        /// 当前选中的慢病病种
        /// </summary>
        public dynamic SelChronicDisease
        {
            get
            {
                return GetValue("SelChronicDisease");
            }
            set
            {
                SetValue(value, "SelChronicDisease");
                // Setting null leaves ChronicDiseaseCode and ChronicDiseaseName at their previous
                // values rather than clearing them.
                if (value != null)
                {
                    // XM_CODE and XM_NAME are bound at runtime through dynamic. An item without
                    // them throws a RuntimeBinderException here, after SelChronicDisease has
                    // already been stored.
                    ChronicDiseaseCode = value.XM_CODE;
                    ChronicDiseaseName = value.XM_NAME;
                }
            }
        }
        /// <summary>
        /// 当前选中的慢病病种编码
        /// </summary>
        public string ChronicDiseaseCode
        {
            get
            {
                return GetString("ChronicDiseaseCode");
            }
            set { SetValue(value, "ChronicDiseaseCode"); }
        }
        /// <summary>
        /// 当前选中的名称
        /// </summary>
        public string ChronicDiseaseName
        {
            get
            {
                return GetString("ChronicDiseaseName");
            }
            set { SetValue(value, "ChronicDiseaseName"); }
        }
        public bool IsShowYiShiTong { get => GetBool("IsShowYiShiTong"); set => SetValue(value, "IsShowYiShiTong"); }
        public bool IsShowYZ { get => GetBool("IsShowYZ"); set => SetValue(value, "IsShowYZ"); }

        #endregion

        [ValidateAttribute]
        public int? GesoVal
        {
            get
            {
                // The stored value must be null or a boxed int. Any other type makes this unboxing
                // cast throw.
                return (int?)GetValue("GesoVal");
            }
            set
            {
                SetValue(value, "GesoVal");
                if (requiredFeilds.Contains("GesoVal"))
                {
                    // Only null fails the required check. An entered 0 counts as present.
                    Validate(() => value.HasValue, "请录入Geso", "GesoVal");
                }
                
            }
        }

    }
}
