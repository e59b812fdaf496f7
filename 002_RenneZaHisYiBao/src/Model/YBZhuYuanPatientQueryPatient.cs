/*
 * Extends YBZhuYuanPatient with the MzOrZy type, a YBCenterCode and a ResultData value typed
 * dynamic. YBZhuYuanPatientQueryResult holds these objects in PatientList, and its filter delegate
 * returns them.
 */
namespace RenneZa.His.YiBao.Model
{
    public class YBZhuYuanPatientQueryPatient : YBZhuYuanPatient
    {
        private string wtj;
        private string wtk;
        /// <summary>
        /// wtl is stored as object while ResultData exposes it as dynamic. Member access on
        /// ResultData is therefore bound at run time, and a member that does not exist throws at
        /// run time rather than failing to compile.
        /// </summary>
        private object wtl;

        /// <summary>
        /// 门诊类型
        /// </summary>
        public string MzOrZy { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wtj; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wtj = value; } }
        /// <summary>
        /// 医保中心代码
        /// </summary>
        public string YBCenterCode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wtk; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wtk = value; } }
        /// <summary>
        /// 结果数据
        /// </summary>
        public dynamic ResultData { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return wtl; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { wtl = value; } }

        /// <summary>
        /// All three added fields start null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public YBZhuYuanPatientQueryPatient()
        {
        }
    }
}
