/*
 * Gives the ThirdMzPreauditYpdetail records the same four calls as the ThirdMzPreaudit wrapper, on
 * their own path.
 */
using Renneza.Service.Client;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;

namespace  RenneZa.Api.V2.His.Api.Auto
{
     
	public class ThirdMzPreauditYpdetailAutoApi
	{
			public static async Task Insert(ThirdMzPreauditYpdetail data)
			{
				await ServiceRequestV2.Post("【url_his】/basedata/ThirdMzPreauditYpdetail/").Json().AddDataValues(data,true).RequestAsync();
			}

			/// <summary>
			/// Update uses PUT on the same path as Insert, with no id in the URL, so any identity
			/// the server needs can only come from the serialized data.
			/// </summary>
			public static async Task Update(ThirdMzPreauditYpdetail data)
			{
				await ServiceRequestV2.Put("【url_his】/basedata/ThirdMzPreauditYpdetail/").Json().AddDataValues(data,true).RequestAsync();
			}

			public static async Task Delete(object id)
			{
				await ServiceRequestV2.Delete("【url_his】/basedata/ThirdMzPreauditYpdetail/" + id).RequestAsync();
			}

			public static async Task<ThirdMzPreauditYpdetail> Get(object id)
			{
				var respResult = await ServiceRequestV2.Get("【url_his】/basedata/ThirdMzPreauditYpdetail/" + id).RequestAsync();
				return respResult.One<ThirdMzPreauditYpdetail>("error.dataNotExist", true);
			}

	}
}
