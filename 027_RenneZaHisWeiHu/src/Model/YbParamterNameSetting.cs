/*
 * Holds nine display names, ParameterNameA through ParameterNameI, that can be filled from one
 * delimited string. Each getter falls back to a fixed Chinese label when GetValue returns null, so
 * an instance built with no string, or from an unparsed one, still shows all nine names.
 */
using RenneZa.His.Common;
using RenneZa.Common.Model;

namespace RenneZa.His.WeiHu.Model
{
    public class YbParamterNameSetting : DictionaryModel
    {
        public YbParamterNameSetting()
        {
        }

        public YbParamterNameSetting(string setting)
        {
            // A null or empty string returns early and keeps all the defaults.
            if (string.IsNullOrEmpty(setting))
            {
                return;
            }

            string[] list = setting.Split(SysConstant.SplitChar);
            // Fewer than nine parts leaves every name unset, so all nine defaults apply; any parts
            // after the ninth are ignored.
            if (list.Length < 9)
            {
                return;
            }

            // Parts map by position, the first to ParameterNameA and the ninth to ParameterNameI,
            // so the order in the string must match this sequence.
            int i = 0;
            ParameterNameA = list[i++];
            ParameterNameB = list[i++];
            ParameterNameC = list[i++];
            ParameterNameD = list[i++];
            ParameterNameE = list[i++];
            ParameterNameF = list[i++];
            ParameterNameG = list[i++];
            ParameterNameH = list[i++];
            ParameterNameI = list[i++];
        }

        public string ParameterNameA { get => (string)GetValue("ParameterNameA") ?? "医疗费"; set => SetValue(value, "ParameterNameA"); }
        public string ParameterNameB { get => (string)GetValue("ParameterNameB") ?? "药品费"; set => SetValue(value, "ParameterNameB"); }
        public string ParameterNameC { get => (string)GetValue("ParameterNameC") ?? "挂号费"; set => SetValue(value, "ParameterNameC"); }
        public string ParameterNameD { get => (string)GetValue("ParameterNameD") ?? "床位费"; set => SetValue(value, "ParameterNameD"); }
        public string ParameterNameE { get => (string)GetValue("ParameterNameE") ?? "护理费"; set => SetValue(value, "ParameterNameE"); }
        public string ParameterNameF { get => (string)GetValue("ParameterNameF") ?? "病理费"; set => SetValue(value, "ParameterNameF"); }
        public string ParameterNameG { get => (string)GetValue("ParameterNameG") ?? "急救费"; set => SetValue(value, "ParameterNameG"); }
        public string ParameterNameH { get => (string)GetValue("ParameterNameH") ?? "诊察费"; set => SetValue(value, "ParameterNameH"); }
        public string ParameterNameI { get => (string)GetValue("ParameterNameI") ?? "输氧费"; set => SetValue(value, "ParameterNameI"); }
    }
}
