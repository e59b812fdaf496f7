/*
 * Builds one project-mapping record (YBXiangMuMapping) from a dynamic source object by copying its
 * members one for one. The source's values are turned into strings in three different ways, and
 * the member names on the source must exist when the code runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using RenneZa.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoXiangMuMappingMgrFgmVM : ListViewModel<object>
    {
        #region ========辅助方法========

        #region BuildMapping
        /// <summary>
        /// 生成XMMapping对象(项目对照管理表)
        /// </summary>
        private YBXiangMuMapping BuildMapping(dynamic obj)
        {
            // Each member is bound when the code runs, so a source without one of these members,
            // or with a value that cannot become the target type, throws. YBId, HospLevel and
            // Price call ToString(), so a null there throws. Code, YBPrice, SelfRate and
            // BigQuantity use + "", so a null becomes an empty string and 12.5 becomes "12.5".
            // CoreType uses ?., so a null stays null. YBSpec is always empty, whatever the source
            // holds.
            YBXiangMuMapping mapping = new YBXiangMuMapping
            {
                HospCode = obj.HospCode,
                YBId = obj.YBId.ToString(),	// 原始HIS中医保目录库的ID
                HospLevel = obj.HospLevel.ToString(),	// 医院等级代码
                Name = obj.Name,	// 项目名称
                Code = obj.Code + "",	// 项目代码
                Price = obj.Price.ToString(),	// 项目价格
                PyCode = obj.PyCode,	// 项目拼⾳⾸字⺟简码
                WbCode = obj.WbCode,	// 项⽬五笔简码
                Spec = obj.Spec,	// 项目规格
                Type = obj.Type,	// 项目类别
                Unit = obj.Unit,	// 项目计量单位名称
                PZWH = obj.PZWH,	// 项目批准文号
                Producer = obj.Producer,	// 生产商
                YBCode = obj.YBCode,	// 医保代码
                YBName = obj.YBName,	// 医保名称
                YBPrice = obj.YBPrice + "",	// 医保价格
                YBSpec = "",	// 医保规格
                YBType = obj.YBType,    //医保类型
                YBClass = obj.YBClass,	// 医保类别  01 甲类 ,02 乙类
                YBPZWH = obj.YBPZWH,	// 医保批准文号
                Remark = obj.Remark,	// 备注
                ChargeType = obj.ChargeType,	// 费用类别 1自费 2基本医疗 3大额统筹
                UploadId = obj.UploadId,
                Status = obj.Status,	// 0禁用 1启用
                SelfRate = obj.SelfRate + "",	// 自付比例
                JiXing = obj.JiXing,	// 剂型
                CoreType = obj.CoreType?.ToString(),	// 核心药品类型
                BigSpec = obj.BigSpec,	// 大包装规格
                BigQuantity = obj.BigQuantity + "",	// 大包装规格数量
                OTC = obj.OTC,	// 处方药等级（OTC）,01甲类OTC,02乙类OTC
                GMP = obj.GMP,	// GMP药品
                JinJi = obj.JinJi,	// 紧急情况审批标 0 待申请 3同意 4不同意
                YBJxCode = obj.YBJxCode,	// 医保与HIS剂型匹配代码
                YBProducer = obj.YBProducer,	// 医保生产厂家
                YBUnit = obj.YBUnit,	// 医保计量单位
                CountryYBCode = obj.CountryYBCode,	// 医保对应国家项目代码
                CountryYBName = obj.CountryYBName,	// 医保对应国家医保名称
                Begin = obj.Begin,	// 药品生效起始时间
                End = obj.End,	// 药品生效截止时间
            };

            // Each call returns a new instance and does not write back to the source object.
            return mapping;
        }
        #endregion

        #endregion

    }

}
