/*
 * A TDataField that adds ParamType and ParamSetType, stored in the same inherited key-value store,
 * and combines them with Code, Type and Format into a parameter name.
 */
using Newtonsoft.Json;

using System;
using System.Runtime.CompilerServices;

namespace BribeFen.TDataWork.Model
{
    public class TParamsField : TDataField
    {
        /// <summary>
        /// 参数类型
        /// #customLiteral 用户自定义字符串
        /// #columnLiteral 列字面量
        /// #columnVar 列变量
        /// #evaluate 表达式
        /// </summary>
        [JsonProperty("param_type")]
        public string ParamType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(5986)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(5986)); }
        }

        /// <summary>
        /// 参数集类型
        /// #:table
        /// #:env
        /// #:eval
        /// </summary>
        [JsonProperty("param_set_type")]
        public string ParamSetType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString(TLang.Text(21318)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, TLang.Text(21318)); }
        }

        /// <summary>
        /// 构建参数名称
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string BuildParamName()
        {
            // Equals is called on the constant text, so a null ParamType or Type just fails to
            // match instead of throwing; two ParamType values get special handling and all others
            // fall to the set-based name below.
            if (TLang.Text(21346).Equals(ParamType))
            {
                if (!TLang.Text(21360).Equals(Type))
                {
                    // Concatenation treats a null Code as empty, so this returns the wrapper text
                    // twice with nothing between.
                    return TLang.Text(9612) + Code + TLang.Text(9612);
                }
                return Code ?? "";
            }
            else if (TLang.Text(21376).Equals(ParamType))
            {
                return Code ?? "";
            }

            // Format is a composite format string given one argument, the composed name, so it may
            // use only {0}; a higher index makes String.Format throw FormatException.
            if (!String.IsNullOrEmpty(Format))
            {
                return String.Format(Format, ParamSetType + TLang.Text(21416) + Code + TLang.Text(1498));
            }

            return ParamSetType + TLang.Text(21416) + Code + TLang.Text(1498);
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TParamsField() : base()
        {
        }
    }
}
