/*
 * Computes a value from two argument specifiers: a day count, a whole-year count, or the first
 * argument as it is. BuildArgValue resolves each specifier against the validated data or the
 * clock, then TryInvoke applies the function named in Function. Run reports the computed value as
 * its data and passes only when TryInvoke succeeds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using BribeFen.Utils;

namespace BribeFen.TValidate {
    public class GenericFuncRule : TFuncRuleBase {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool TryInvoke<T>(TRuleContext<T> context, out object result) {
            result = null;
            var arg1Val = BuildArgValue(context, Arg1);
            var arg2Val = BuildArgValue(context, Arg2);
            try {
                switch (Function) {
                    case "days":
                    case "years":
                        DateTime fdt1 = DateTime.MinValue;
                        // A long is taken as Java-style epoch milliseconds and converted through
                        // TDateTimeUtil; anything else must be a boxed DateTime.
                        if (arg1Val is long) {
                            fdt1 = TDateTimeUtil.ParseJavaTimeMillis((long)arg1Val);
                        } else {
                            // A null or non-DateTime argument throws here, and the catch below
                            // turns that into a false return.
                            fdt1 = (DateTime)arg1Val;
                        }
                        DateTime fdt2 = DateTime.MinValue;
                        if (arg2Val is long) {
                            fdt2 = TDateTimeUtil.ParseJavaTimeMillis((long)arg2Val);
                        } else {
                            fdt2 = (DateTime)arg2Val;
                        }
                        result = "days".Equals(Function) ? Days(fdt1, fdt2) : Years(fdt1, fdt2);
                        break;
                    case "max":
                        // max returns the first argument unchanged and ignores the second.
                        result = arg1Val;
                        break;
                    // An unknown function name fails without setting a result.
                    default:
                        return false;
                }
                return true;
            } catch (Exception e) {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Run as a rule on its own, it passes when the function gives a value; the value is the
        /// result's field data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TRuleResult<T> Run<T>(TRuleContext<T> context) {
            var pass = TryInvoke(context, out var value);
            return TRuleResult<T>.New(this, context, value, pass);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal Years(DateTime begin, DateTime end) {
            // Counts whole 12-month steps from begin that stay on or before end. An end exactly
            // twelve months after begin gives 1, one day earlier gives 0, and an end before begin
            // gives 0.
            var dt = begin.AddMonths(12);
            var cnt = 0;
            while (dt <= end) {
                dt = dt.AddMonths(12);
                cnt++;
            }
            return cnt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private decimal Days(DateTime begin, DateTime end) {
            // Only calendar dates count, so 23:00 on one day to 01:00 the next is 1 day; an
            // earlier end gives a negative number.
            var days = (end.Date - begin.Date).Days;
            return days;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private object BuildArgValue<T>(TRuleContext<T> context, string arg, string fieldType = null) where T : System.Collections.Generic.IDictionary<string, object> {
            // A null or empty specifier resolves to null.
            if (string.IsNullOrEmpty(arg)) {
                return null;
            }
            object ret = null;
            // A "#field:" specifier reads the path after the prefix, so "#field:amount" reads
            // amount. Without a field type it uses GetFieldValue; with one, a failed read gives
            // null.
            if (arg.StartsWith("#field:")) {
                var path = arg.Substring("#field:".Length);
                if (string.IsNullOrEmpty(fieldType)) {
                    ret = context.GetFieldValue(path);
                } else {
                    if (!context.TryGetValue(path, fieldType, out ret)) {
                        return null;
                    }
                }
            } else if ("#now".Equals(arg)) {
                // "#now" gives the local current time; any other specifier resolves to null rather
                // than being used as a literal.
                ret = DateTime.Now;
            }
            return ret;
        }

        [JsonProperty("arg1")]
        public string Arg1 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("arg1"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "arg1"); }
        }
        [JsonProperty("arg2")]
        public string Arg2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("arg2"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "arg2"); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GenericFuncRule Create(TRuleValidation context, string function, string json) {
            return JsonConvert.DeserializeObject<GenericFuncRule>(json);
        }
    }
}
