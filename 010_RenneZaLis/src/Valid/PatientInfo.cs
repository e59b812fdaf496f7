using RenneZa.Lis.Models.Db.Enumerations;
using System.Windows;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.CommonLib.ComboModel;
using RenneZa.Controls.Utility;
using RenneZa.Controls;
using RenneZa.Service.Client;
using RenneZa.Api.Common;
using RenneZa.Lis.Utility;

namespace RenneZa.Lis.Valid
{
    public class PatientInfo : DbPatientInfo
    {
        /// <summary>
        /// 性别数据列表选定项
        /// </summary>
        public string SelectedValue
        {
            get { return GetString("Item26"); }
            set { SetValue(value, "Item26"); }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so only one field carries an
        /// error at a time. The base checks run only when all three pass.
        /// </summary>
        public override bool Validate()
        {
            if (string.IsNullOrEmpty(PatientSource))
            {
                SetError(nameof(PatientSource), "patientsource");
                return false;
            }

            // 检查姓名
            if (string.IsNullOrEmpty(PatientName))
            {
                SetError(nameof(PatientName), "姓名不能为空");
                return false;
            }

            // 检查性别
            if (Sex == 0)
            {
                SetError(nameof(Sex), "性别不能为空");
                return false;
            }

            return base.Validate();
        }
    }
}
