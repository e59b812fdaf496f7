/*
 * Declares upload of content as either bytes or a string, with each overload returning a string,
 * and download by a string fileId.
 */
using System.Threading.Tasks;

namespace RenneZa.DocView.Api
{
    public interface IDocFileApi
    {
        /// <summary>
        /// In both overloads, secondPath and thirdPath default to empty strings.
        /// </summary>
        Task<string> UploadDocFile(byte[] content, string secondPath = "", string thirdPath = "");
        Task<string> UploadDocFile(string content, string secondPath = "", string thirdPath = "");
        Task<string> DownloadDocFile(string fileId);
    }
}
