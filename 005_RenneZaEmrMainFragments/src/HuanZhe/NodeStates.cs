namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// Values of PatientModel.PatientStatus the tree nodes test: 1 is discharged (BingLiMgrVM reads
    /// it as IsOut), 2 is finished (no more writing, HuanZheMgrFragments).
    /// </summary>
    public static class PatientStatus
    {
        public const int Active = 0;
        public const int Outed = 1;
        public const int Finished = 2;
    }

    /// <summary>
    /// Values of His.his.DoctorPostId: 3 is a nurse (EmrAdapter.OnEditPatientInfoEvent is told
    /// isNurse by DoctorPostId == 3); 1 and 2 are the doctors who write when a directory allows
    /// doctors.
    /// </summary>
    public static class DoctorPost
    {
        public const int DOCTOR = 1;
        public const int RESIDENT_DOCTOR = 2;
        public const int NURSE = 3;
    }

    /// <summary>
    /// Values of PatientModel.CaseStatus behind the archive actions of a patient node: 3 is a
    /// finished case waiting for the archive decision, 5 a suspended one, 7 an archived one (as
    /// PatientNiuZhuanFragmentVM reads 5 and 7), 8 a stored one.
    /// </summary>
    public static class CaseStatus
    {
        public const int ZkSaved = 3;
        public const int DanangZanStoped = 5;
        public const int ZkApproved = 7;
        public const int DanangSaved = 8;
    }
}
