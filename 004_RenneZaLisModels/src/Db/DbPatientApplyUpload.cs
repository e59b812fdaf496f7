namespace RenneZa.Lis.Models.Db
{
    /// <summary>  
    /// 病人申请上传记录 (a patient's uploaded request record; its values are kept by the base model)
    /// </summary>  
    public class DbPatientApplyUpload : DbAttributeBaseModel
    {
    }
}
