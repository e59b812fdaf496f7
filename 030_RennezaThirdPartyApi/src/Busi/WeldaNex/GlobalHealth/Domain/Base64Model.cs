using RenneZa.ThirdParty.Api.Parser;
using RenneZa.ThirdParty.Api.Util;
using System;
using System.Collections.Generic;
using System.Text;

using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Domain;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Domain
{
    /// <summary>
    /// base64编码相关的属性
    /// 反xml序列化
    /// 使用如下方式反序列化:
    /// <p>XmlSerializeManager.XmlDeserialize&lt;XXXX&gt;(@"xmlString", "");</p>
    /// </summary>
    public class Base64Model
    {
        private Dictionary<string, Object> _keyValues;

        /// <summary>
        /// Holds the decoded values keyed by property name. It is kept out of XML so that only the
        /// typed properties are serialized.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, Object> KeyValues
        {
            get
            {
                return _keyValues;
            }
            protected set { _keyValues = value; }
        }

        public Base64Model()
        {
            _keyValues = new Dictionary<string, object>();
        }


        /// <summary>
        /// 代码示例：
        /// <br/>
        /// [XmlElement(TipXmlConfig.XmlNodeNameXXX)]<br/>
        /// public String XXXXX<br/>
        /// {<br/>
        /// 　　get { return GetValue(); }<br/>
        /// 　　set { SetValue(value); }<br/>
        /// }<br/>
        /// set方法会把属性名当成xml节点名<br/>
        /// 
        /// </summary>
        /// <param name="propertyName">属性名称，这里的参数是调用方法必须使用此参数名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual Object GetValue([CallerMemberName] string propertyName = "")
        {
            Object rs;

            // An unknown property name gives null rather than throwing.
            if (_keyValues.TryGetValue(propertyName, out rs))
            {
                return rs;
            }
            return null;
        }

        /// <summary>
        /// 代码示例：
        /// [XmlElement(XmlNodeNameXXXX)]<br/>
        /// public String XXXXX<br/>
        /// {<br/>
        /// 　　get { return GetValue(); }<br/>
        /// 　　set { SetValue(value); }<br/>
        /// }<br/>
        /// set方法会把属性名当成xml节点名
        /// </summary>
        /// <param name="value">value of current property</param>
        /// <param name="propertyName">属性名称，这里的参数是调用方法必须使用此参数名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SetValue(Object value,
            [CallerMemberName] string propertyName = "")
        {
            object _orginalValue = GetValue(propertyName);
            // A null value stays null; anything else is turned into text before decoding.
            string orginalValue = value != null ? value.ToString() : null;

            try
            {
                // If decoding fails, the message goes to the console and the text is stored as
                // received, so values that are not base64 are kept as they are.
                orginalValue = BelviVexUtils.Base64Decode(orginalValue, Encoding.GetEncoding("UTF-8"));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            // Assignment replaces any earlier value stored for the same property.
            _keyValues[propertyName] = orginalValue;
        }

        /// <summary>
        /// 代码示例：
        /// [XmlElement(XmlNodeNameXXXX)]<br/>
        /// public String XXXXX<br/>
        /// {<br/>
        /// 　　get { return GetValue(); }<br/>
        /// 　　set { SetValue(value); }<br/>
        /// }<br/>
        /// set方法会把属性名当成xml节点名
        /// </summary>
        /// <param name="defaultFunc"> 
        /// 当propertyName属性对应的值为空时返回defaultFunc的方法返回值
        /// defaultFunc的类型必须与属性类型一致
        /// </param>
        /// <param name="propertyName">属性名称，这里的参数是调用方法必须使用此参数名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected T GetValue<T>(Func<T> defaultFunc,
            [CallerMemberName] string propertyName = "")
        {
            object _orginalValue = GetValue(propertyName);
            // Values stored by SetValue are strings or null, so for any other T, or for a null
            // entry, defaultFunc is used.
            if (_orginalValue is T)
            {
                return (T)_orginalValue;
            }
            return defaultFunc();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string TryDecodeBase64(string encodeStr)
        {
            string rs = encodeStr;
            try
            {
                // On any decoding failure, the input is returned unchanged.
                rs = BelviVexUtils.Base64Decode(encodeStr, null);
            }
            catch (Exception)
            {
            }
            return rs;
        }
    }
}
