/*
 * Wraps the same remote create, update, delete and fetch calls for DictDeComplexOption records on
 * "/emr/DictDeComplexOption", but these records are addressed by the pair deId and id. Each method
 * sends one ServiceRequestV2 request and awaits it, and only Get reads the reply.
 */
using System;
using Newtonsoft.Json;

using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
  public  class DictDeComplexOptionAutoApi
    {
      #region

      /// <summary>
      /// 库
      /// </summary>
      public async static Task Insert(RenneZa.Emr.Models.Db.DictDeComplexOption data)
      {
          var _response = Renneza.Service.Client.ServiceRequestV2.Post("/emr/DictDeComplexOption").Json().AddDataValues(data).RequestAsync();
          await _response;
      }

      /// <summary>
      /// 库
      /// </summary>
      public async static Task Update(RenneZa.Emr.Models.Db.DictDeComplexOption data)
      {
          var _response = Renneza.Service.Client.ServiceRequestV2.Put("/emr/DictDeComplexOption").Json().AddDataValues(data).RequestAsync();
          await _response;
      }

      /// <summary>
      /// 库
      /// </summary>
      public async static Task Delete(long deId, int id)
      {
          // Both key parts go as named arguments rather than in the path, so deId 7 and id 3
          // become deId "7" and id "3" on the same route.
          var _response = Renneza.Service.Client.ServiceRequestV2.Delete("/emr/DictDeComplexOption").Arg("deId", deId.ToString()).Arg("id", id.ToString()).RequestAsync();
          await _response;
      }

      /// <summary>
      /// 库
      /// </summary>
      public async static Task<RenneZa.Emr.Models.Db.DictDeComplexOption> Get(long deId, int id)
      {
          // Get must pass the same two arguments as Delete to address one option, and the reply is
          // then converted with One<DictDeComplexOption>.
          var _response = Renneza.Service.Client.ServiceRequestV2.Get("/emr/DictDeComplexOption").Arg("deId", deId.ToString()).Arg("id", id.ToString()).RequestAsync();
          var _data = (await _response).One<RenneZa.Emr.Models.Db.DictDeComplexOption>("No Data", true);
      
          return  _data;
      }

      #endregion
    }
}
