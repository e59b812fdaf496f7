namespace RenneZa.Emr.Main.Fragments.BingLi
{
    // Routes and fixed texts of the delivery record pages (WomanChildBirthFragmentVM). The code
    // names only "/mif/EmrWomanChildBirth/Addition|Update" and the "/mif/app/inter/Exec/" executor;
    // the other routes follow those two and are this build's own choice.

    /// <summary>Fixed values read by the record pages as <c>Constant.X</c>.</summary>
    public static class Constant
    {
        /// <summary>Prefix that pads a nation code to two digits ("1" gives "01").</summary>
        public const string Nation = "0";

        /// <summary>Lists the newborns of a delivery (argument UUID: the delivery's Uuid).</summary>
        public const string METHOD_QUERY_BABY = "/mif/EmrWomanChildBirth/QueryBaby";

        /// <summary>Executor prefix of the defect record's save methods.</summary>
        public const string SERVICE_EXEC = "/mif/app/inter/Exec/";

        /// <summary>Saves a new newborn defect record.</summary>
        public const string METHOD_INSERT_CDC = "emr/InsertBabyDefect";

        /// <summary>Saves a changed newborn defect record.</summary>
        public const string METHOD_UPDATE_CDC = "emr/UpdateBabyDefect";

        /// <summary>Records the outcome of a defect report (arguments UUID, REQUEST_ERR).</summary>
        public const string METHOD_INSERT_CDC_RESULT = SERVICE_EXEC + "emr/InsertBabyDefectResult";

        /// <summary>Report parameter names (BabySanCeSheetFgmVM's chart).</summary>
        public static class QueryParam
        {
            public static class ParamName
            {
                /// <summary>Turns the chart's test-time template on or off.</summary>
                public const string Emr_Templet_Time = "TempletTime";
            }
        }

        /// <summary>Sex names as the base dictionary PaPatInfo_Sex gives them.</summary>
        public static class EmrSex
        {
            public const string Sex_Woman_Value = "女";
        }
    }

    /// <summary>Routes read as <c>API.Emr_ChildBirth.X</c>.</summary>
    public static class API
    {
        public static class Emr_ChildBirth
        {
            /// <summary>The patient's delivery record, or none yet (argument PatientCode).</summary>
            public const string GetOrCreate = "/mif/EmrWomanChildBirth/GetOrCreate";

            /// <summary>The defect records of a delivery (argument ChildBirthUuid).</summary>
            public const string QueryBabyDefect = "/mif/EmrWomanChildBirth/QueryBabyDefect";
        }
    }

    /// <summary>Route prefixes read as <c>Url.X</c>.</summary>
    public static class Url
    {
        /// <summary>Executor prefix of the newborn basic-information methods, named after them.</summary>
        public const string EmrArchi = Constant.SERVICE_EXEC + "emr/";
    }

    /// <summary>Fixed texts of the pages' message boxes.</summary>
    public static class UIConsts
    {
        public const string 提示 = "提示";
    }
}
