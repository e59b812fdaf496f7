/*
 * Holds the person lookup result deserialized from the XML under JqSoftXmlRoot: a count and a list
 * of Person entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Domain;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Response
{
    [Serializable]
    public class BelviVexHPGetPersonInformationResponse : WdHPResponse
    {

        /// <summary>
        /// Nullable, so an absent Count element leaves it null.
        /// </summary>
        private short? cnt;
        private List<Person> personItems;

        [XmlElement("Count")]
        public short? Count
        {
            get
            {
                return this.cnt;
            }
            set
            {
                this.cnt = value;
            }
        }

        [XmlArray("PersoninfoItems")]
        public List<Person> PersonsItem
        {
            get
            {
                return this.personItems;
            }
            set
            {
                this.personItems = value;
            }
        }
    }
}
