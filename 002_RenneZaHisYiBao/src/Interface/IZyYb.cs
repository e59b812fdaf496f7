using System.Threading.Tasks;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Interface
{
    /// <summary>
    /// 住院医保：inpatient insurance jobs a plug-in serves for the inpatient record screens.
    /// </summary>
    public interface IZyYb
    {
        /// <summary>
        /// 撤销住院病案：cancels the insurance side of an inpatient record (Data: the registration or
        /// its registerId); the outcome arrives through the parameter's Callback.
        /// </summary>
        Task ZyPatientZybaDelete(YBCommandParameter parameter);
    }
}
