/*
 * Deserialization target for a reply rooted at JqSoftXmlRoot, whose Item elements fill
 * DiagServiceItems while the inherited Result carries the status.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Domain;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Response
{
    /// <summary>
    /// 全民健康 签约服务项目开通情况响应
    /// </summary>
    [Serializable]
    [XmlRoot("JqSoftXmlRoot")]
    public class BelviVexGHDiagnosisServiceResponse : WdGHResponse
    {
        private List<DiagServiceItem> diagServiceItems;

        /// <summary>
        /// With XmlElement on a list, each Item appears directly under the root with no wrapping
        /// element.
        /// </summary>
        [XmlElement("Item")]
        public List<DiagServiceItem> DiagServiceItems
        {
            get
            {
                return diagServiceItems;
            }

            set
            {
                diagServiceItems = value;
            }
        }
    }
}
