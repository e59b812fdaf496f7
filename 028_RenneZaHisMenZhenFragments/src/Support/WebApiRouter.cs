namespace RenneZa.His.Client
{
    /// <summary>
    /// Routes of the outpatient doctor's calls on the API server (rooms, queues, orders), named as the doctor
    /// workstation names them; each route is its name's parts as a path.
    /// </summary>
    public static class WebApiRouter
    {
        /// <summary>The department's consulting rooms (body: deptId).</summary>
        public const string ClientApi_MZ_GetPhysicianRooms = "/ClientApi/MZ/GetPhysicianRooms";

        /// <summary>The room's patient list (body: deptId, zhenshiId, name or patientCode).</summary>
        public const string MZAPI_DOC_GetPatientList = "/MzApi/Doc/GetPatientList";

        /// <summary>The room's waiting queue (body: deptId, zhenshiId, patientCode).</summary>
        public const string MZAPI_DOC_GetWaitingPatientList = "/MzApi/Doc/GetWaitingPatientList";

        /// <summary>Saves the visit's orders and fee lines (body: yzJson).</summary>
        public const string MZAPI_DOC_SaveDoctorAdvices = "/MzApi/Doc/SaveDoctorAdvices";

        /// <summary>Submits the visit's orders and fee lines (body: yzJson).</summary>
        public const string MZAPI_DOC_SubmitDoctorAdvices = "/MzApi/Doc/SubmitDoctorAdvices";

        /// <summary>Checks the states of saved orders (body: yzJson); code 2 is an order in a wrong state.</summary>
        public const string MZAPI_COMM_CheckYzListState = "/MzApi/Comm/CheckYzListState";
    }
}
