/*
 * Holds the reply listing coded guidance items, each filled from the XML elements named in its
 * attributes. Each item names its parent code and a sort number within that parent. All four
 * values are strings, so sorting by IOrder compares text and puts "10" before "9" unless the
 * values are parsed first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// 区卫生三级扩张A522_下载健康指导项目
    /// </summary>
    [Serializable]
    public class BelviVexZPHDownloadHealthAddressInfoResponse : WdZPHResponse
    {
        /// <summary>
        /// Has no attribute, so XmlSerializer expects a DataList element that holds ARSNode
        /// entries.
        /// </summary>
        public List<ARSNode> DataList { get; set; }
    }
    /// <summary>
    /// 雅斯(ARS)编码的列表
    /// </summary>
    [Serializable]
    public class ARSNode
    {
        /// <summary>
        /// 父级雅斯(ARS)编码
        /// </summary>
        [XmlElement(ElementName = "ARS_ParentId")]
        public string ARSParentId { get; set; }
        /// <summary>
        /// 雅斯(ARS)编码
        /// </summary>
        [XmlElement(ElementName = "ARS_Coding")]
        public string ARSCoding { get; set; }
        /// <summary>
        /// 指定项目名称
        /// </summary>
        [XmlElement(ElementName = "ARS_Content")]
        public string ARSContent { get; set; }
        /// <summary>
        /// 序号(同一父级下,对应指导项目的排序号显示)
        /// </summary>
        [XmlElement(ElementName = "IOrder")]
        public string IOrder { get; set; }

    }
}
