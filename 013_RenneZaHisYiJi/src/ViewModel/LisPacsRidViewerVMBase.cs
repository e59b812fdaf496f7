/*
 * Serves as the base view model for a modal lab and exam result viewer. It keeps the current check
 * record and a lookup from short result codes to display labels. Both values are stored through
 * the inherited GetValue and SetValue, keyed by property name.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.DocView;

namespace RenneZa.His.YiJi.ViewModel
{
    public class LisPacsRidViewerVMBase : ModalViewModel
    {
        public LisPacsRidViewerVMBase()
        {
            // The map mixes sex codes, recheck states and result flags; for example, "H" maps to
            // 偏高 and "N" maps to 阴性. Each instance builds its own copy, and the setter can replace
            // it.
            CheckResultTypeMap = new Dictionary<object, object>
            {
                    {"M", "男" }
                    ,
                    {"已复", "已复检"}
                    ,
                    {"F", "女" }
                    ,
                    {"未复", "未复检"}
                    ,
                    {"E","可疑" }
                    ,
                    {"P", "阳性"}
                    ,
                    {"T","弱阳性"}
                    ,
                    {"N", "阴性"}
                    ,
                    {"H","偏高"}
                    ,
                    {"L","偏低"}
            };
        }

        /// <summary>
        /// Because the property is dynamic, member access on the record is resolved at runtime, not
        /// compile time.
        /// </summary>
        public dynamic CheckInfo
        {
            get
            {
                return GetValue(nameof(CheckInfo));
            }
            set
            {
                SetValue(value, nameof(CheckInfo));
            }
        }

        public Dictionary<object, object> CheckResultTypeMap
        {
            get
            {
                // This literal key must stay equal to the property name, because the setter stores
                // the value under the same string.
                return (Dictionary<object, object>)GetValue("CheckResultTypeMap");
            }
            set
            {
                SetValue(value, "CheckResultTypeMap");
            }
        }
    }
}
