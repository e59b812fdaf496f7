/*
 * Adds no members or setup of its own to ModalViewModel; its constructor is empty.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments
{
    /// <summary>
    /// 费用提示数据模型
    /// </summary>
    public class PatientFareModel : ModalViewModel
    {
        public PatientFareModel()
        {
        }
    }
}
