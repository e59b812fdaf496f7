/*
 * Stores document text on the file service and reads it back. Upload gzip-compresses the text,
 * sends it as a multipart file and returns the FileId from the response. Download takes that id,
 * base64-decodes the response body and decompresses it back to text.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using RenneZa.His.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.DocView.Api
{
	public class DocFileApi : DocViewApiBase, IDocFileApi
	{
		public static string EmptyBase64String;

		static DocFileApi()
		{
			// A single zero byte encodes to "AA==".
			EmptyBase64String = Convert.ToBase64String(new byte[1]);
		}

		public DocFileApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) { }

		public async Task<string> UploadDocFile(byte[] content,string secondPath="", string thirdPath="")
		{
			// The bytes are decoded as UTF-8 and passed to the string overload. Invalid UTF-8
			// sequences become replacement characters before compression.
			string str = Encoding.GetEncoding("UTF-8").GetString(content);
			return await this.UploadDocFile(str, secondPath, thirdPath);
		}

		public async Task<string> UploadDocFile(string content,string secondPath = "", string thirdPath = "")
		{
			string codeStr = GzipUtils.CompressString(content, "UTF-8");

			string tempFilePath = Path.GetTempFileName();
			try
			{
				// The service receives a file, so the compressed string goes to a temp file. The
				// finally block deletes that file even when the request throws.
				File.WriteAllText(tempFilePath, codeStr);

				var res = await ServiceRequestV2.Post(ApiRoot + $"/api/doc/file/upload").File()
					.AddFile("File", tempFilePath)
					.Add("secondPath",secondPath,false)
					.Add("thirdPath",thirdPath,false).RequestAsync();

				// FileId is read dynamically, so a response without it fails at run time.
				return ((dynamic)res.One()).FileId;
			}
			finally
			{
				File.Delete(tempFilePath);
			}
		}

		public async Task<string> DownloadDocFile(string fileId)
		{
			var res = await ServiceRequestV2.Get(ApiRoot + $"/api/doc/file/" + fileId).RequestAsync();

			// A null Data makes FromBase64String throw ArgumentNullException.
			var bytes = Convert.FromBase64String(res.Data?.ToString());
			var rtn =GzipUtils.DecompressString(Encoding.UTF8.GetString(bytes), "UTF-8");

			return rtn;
		}
	}
}
