namespace EMRView
{
    /// <summary>Names of the properties the record's elements, groups and tables carry.</summary>
    public static class DeProp
    {
        /// <summary>The data element's id (the engine's key of elements and groups).</summary>
        public const string Index = DeItem.TagField;
        public const string Code = "Code";
        public const string Name = "Name";
        /// <summary>The element's kind (macro, select, time...).</summary>
        public const string Tag = "Tag";
        public const string Value = "Value";
        public const string Format = "Format";
        public const string Align = "Align";
        public const string Control = "Control";
        public const string Data = "Data";
        public const string Source = "Source";
        public const string RefType = "RefType";
        public const string DomainId = "DomainId";
        public const string EquationKey = "EquationKey";
        public const string EquationType = "EquationType";
        public const string ValueFormula = "ValueFormula";
        public const string DiagCode = "DiagCode";
        public const string DiagName = "DiagName";
        public const string DiagType = "DiagType";
        public const string TagImageContainer = "ImageContainer";
        public const string FlagRemark = "FlagRemark";
        public const string FlagRemarkTag = "FlagRemarkTag";
        public const string FlagRemark_New = "FlagRemarkNew";
        public const string FlagRemark_New2 = "FlagRemarkNew2";
        public const string FlagRemark_New3 = "FlagRemarkNew3";
        public const string Ext2 = "Ext2";
        public const string Ext3 = "Ext3";
        public const string Ext4 = "Ext4";
        public const string Ext5 = "Ext5";
        public const string StrHospitalCode = "HospitalCode";
        public const string StrDepartmentId = "DepartmentId";
        public const string StrDoctorId = "DoctorId";
        public const string StrUserId = "UserId";
        public const string StrUserAccount = "UserAccount";
        public const string StrWsjCode = "WsjCode";

        // Values of Tag.
        public const string Macro = "macro";
        public const string RunPrint = "RunPrint";

        // Values of Index of the page-number elements.
        public const string Index_Page = "PageNo";
        public const string Index_SumPage = "PageCount";

        // Values of Data: where an inserted block came from.
        public const string Data_TiWen = "TiWen";
        public const string Data_YiZhu = "YiZhu";
        public const string Data_YiJi = "YiJi";
    }

    /// <summary>Kinds of data element.</summary>
    public static class DeType
    {
        public const string DataElement = "DataElement";
        public const string DataElementInput = "DataElementInput";
        public const string TextItem = "Text";
        public const string SelectOneTextItem = "SelectOne";
        public const string SelectMultiTextItem = "SelectMulti";
        public const string DateItem = "Date";
        public const string TimeItem = "Time";
        public const string DateTimeItem = "DateTime";
        public const string MacroItem = DeProp.Macro;
        public const string EquationItem = "Equation";
        public const string RefItem = "Ref";
        public const string InstractionItem = "Instruction";
    }

    public static class DeValue
    {
        /// <summary>Marks a macro's script: it starts and ends with it.</summary>
        public const string MacroFlag = "@";
        public const string Equation = "Equation";
        public const string EquationFormula = "EquationFormula";
        public const string SchemaDll = "SchemaDll";
        public const string ValueReference = "ValueReference";
    }

    /// <summary>Values of DeProp.Control: the control that edits an element or table.</summary>
    public static class DeDataControlType
    {
        public const string Diag = "Diag";
        public const string PatientImage = "PatientImage";
        public const string Time = "@Time@";
    }

    public static class DeDataFormat
    {
        public const string Time = "@DateTime@";
        public const string TimeNormalFormat = "yyyy-MM-dd HH:mm";
    }
}

namespace EMRView
{
    /// <summary>Data element codes of the elements the editor inserts itself: 103 the formula, 88 the diagnosis choice.</summary>
    public static class DeCode
    {
        public const string Code103 = "103";
        public const string Code88 = "88";
    }

    /// <summary>Names of those elements.</summary>
    public static class DeName
    {
        public const string Nam103 = "计算公式";
    }

    /// <summary>Texts those elements show when inserted.</summary>
    public static class DeText
    {
        public const string Text103 = "计算公式";
    }
}

namespace RenneZa.Emr.View.XmlNodeData
{
    /// <summary>Keys of the record's form data.</summary>
    public static class DeData
    {
        /// <summary>The runtime (calculated) element values.</summary>
        public const string RUNTIMEKEY = "RuntimeData";
    }
}

namespace RenneZa.Emr.View
{
    using EMRView;

    /// <summary>Attribute names of the record's elements.</summary>
    public static class EmrAttribute
    {
        /// <summary>The element's data element id.</summary>
        public const string STYLEID = DeProp.Index;
    }

    /// <summary>Property names and values the element dialogs write onto elements.</summary>
    public static class EmrTxt
    {
        public static class Attribute
        {
            public const string MACRO_ID = "MacroId";
            public const string PARENT_DEID = "ParentDeId";
        }

        public static class Function
        {
            /// <summary>Opens and closes a global statement (a macro script).</summary>
            public const string HTML_GLOBAL_STATEMENT_START = DeValue.MacroFlag;
            public const string MSELECT_SQL_KEY = "@SelectSql@";
        }

        public static class Property
        {
            public const string TAG = DeProp.Tag;
            public const string MACRO_SQL = DeProp.Value;
            public const string MSELECT_VALUES = "SelectValues";
            public const string TEXT_MASK = "TextMask";

            public static class value
            {
                public const string ELEMENT_TYPE = DeProp.Tag;
                public const string DATE_FORMAT = DeProp.Format;
            }
        }

        public static class PropertyValue
        {
            public static class value
            {
                public const string MACRO_TYPE = DeProp.Macro;
                public const string SELECT_TYPE = DeType.SelectOneTextItem;
                public const string MSELECT_TYPE = DeType.SelectMultiTextItem;
                public const string TEXT_TYPE = DeType.TextItem;
                public const string STDATETIME_DATA_TYPE = "DateTimeRange";
                public const string YMDTDATETIME_DATA_TYPE = "DateYMD";
                public const string YMDTHDATETIME_DATA_TYPE = "DateYMDH";
                public const string YMDTMDATETIME_DATA_TYPE = "DateYMDHM";
                /// <summary>The key of values filled by the parent element of a grid.</summary>
                public const string GRID_GET_KEY = "grid";
            }
        }
    }
}
