/*
 * Declares how a patient's cost details are fetched asynchronously for upload or for a query, and
 * printed with or without preview.
 */
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;
namespace RenneZa.His.YiBao.Fragments
{
    //存储要上传的费用明细
    //定义一个接口，包含的方法可以获取到要费用明细
    public interface IUploadYbCostDetailInterface
    {
        Task<YBUploadCostDetail> GetUploadCostDetail(YBContext context, object patient);

        Task<YBUploadCostDetail> GetUploadQueryCostDetail(YBContext context, object patient);
       void PrintCostDetail(YBContext context, object patient, bool isPreview);
    }
}
