/*
 * Reads text attached to enum members through reflection: GetStringValue returns the first
 * StringValue attribute's text, and GetDescriptionValue returns the DescriptionAttribute text.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace RenneZa.ThirdParty.Api.Core
{
    public static class StringEnum
    {
        /// <summary>
        /// 通过枚举获取Value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetStringValue(this Enum value)
        {
            String output = null;
            Type type = value.GetType();
            //检查属性并获取字符串值
            FieldInfo fi = type.GetField(value.ToString());
            // For a member marked [StringValue("A")] this yields "A"; a member without the
            // attribute leaves output null.
            StringValue[] attrs = fi.GetCustomAttributes(typeof(StringValue), false) as StringValue[];
            if (attrs.Length > 0)
            {
                output = attrs[0].Value;
            }
            return output;
        }
         
        /// <summary>
        /// 根据枚举获取描述
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetDescriptionValue(this Enum value)
        {
            // GetField finds nothing when the value is not a single named member, such as an
            // undefined number, so fi may be null here.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            var attribute = fi == null ? null : Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) as DescriptionAttribute; 
            // Both a missing member and a missing attribute give an empty string, not null.
            if (attribute == null)
            {
                return "";
            }
            else
            {
                return attribute.Description;
            }
                
        }

    }

    public class StringValue : System.Attribute
    {
        private string _value;

        public StringValue(string value)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
        }
    }
}
