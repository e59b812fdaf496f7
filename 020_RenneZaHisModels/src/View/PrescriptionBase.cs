/*
 * Prescription view model whose properties store nothing themselves. Each one reads and writes a
 * named key through the inherited GetBool, GetString, GetDateTime, GetDouble, GetInt and SetValue
 * helpers. Subclasses add more keyed properties. Some keys differ from the property names, so code
 * that looks values up by key must use the key string, not the property name.
 */
using System;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Models.View
{
    /// <summary>  
    ///药物处方基类 
    /// </summary>  
    public class PrescriptionBase : AttributeBaseModel
    {
        /// <summary>  
        ///是否被选中 
        /// </summary>  
        public bool IsSelected
        {
            get { return GetBool("IsSelected"); }
            set { SetValue(value, "IsSelected"); }
        }

        public string PatientCode
        {
            // Stored under the key "PatCode", not "PatientCode", so lookups by key must use
            // "PatCode".
            get { return GetString("PatCode"); }
            set { SetValue(value, "PatCode"); }
        }

        public string PrescriptNo
        {
            get { return GetString("PrescriptNo"); }
            set { SetValue(value, "PrescriptNo"); }
        }

        public DateTime PrescriptDate
        {
            get { return GetDateTime("PrescriptDate"); }
            set { SetValue(value, "PrescriptDate"); }
        }
        /// <summary>
        /// 形成时间
        /// </summary>
        public DateTime CreateDate
        {
            get { return GetDateTime("CreateDate"); }
            set { SetValue(value, "CreateDate"); }
        }

        public string Name
        {
            get { return GetString("Name"); }
            set { SetValue(value, "Name"); }
        }

        public double Money
        {
            get { return GetDouble("Money"); }
            set { SetValue(value, "Money"); }
        }

        public int ChnFlag
        {
            get { return GetInt("ChnFlag"); }
            set { SetValue(value, "ChnFlag"); }
        }

        public string AgentName
        {
            get { return GetString("AgentName"); }
            set { SetValue(value, "AgentName"); }
        }

        public string AgentPhone
        {
            get { return GetString("AgentPhone"); }
            set { SetValue(value, "AgentPhone"); }
        }

        public string AgentIdNo
        {
            // The key is spelled "AgentIDNo", with capital letters unlike the property name; a
            // lookup under "AgentIdNo" would not find this value.
            get { return GetString("AgentIDNo"); }
            set { SetValue(value, "AgentIDNo"); }
        }

        public string ZyCode
        {
            get { return GetString("ZyCode"); }
            set { SetValue(value, "ZyCode"); }
        }

    }
}
