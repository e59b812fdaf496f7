/*
 * Wraps the remote create, update, delete and fetch calls for DictDeComplex records on the
 * "/emr/DictDeComplex" service route. Each static method builds one ServiceRequestV2 request and
 * awaits it, and only Get reads the reply.
 */
using System;
using Newtonsoft.Json;

using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
  public  class DictDeComplexAutoApi
    {
      #region

      /// <summary>
      /// 库
      /// </summary>
      public async static Task Insert(RenneZa.Emr.Models.Db.DictDeComplex data)
      {
          // Insert and Update send the same JSON body to the same route and differ only in using
          // POST versus PUT.
          var _response = Renneza.Service.Client.ServiceRequestV2.Post("/emr/DictDeComplex").Json().AddDataValues(data).RequestAsync();
          await _response;
      }

      /// <summary>
      /// 库
      /// </summary>
      public async static Task Update(RenneZa.Emr.Models.Db.DictDeComplex data)
      {
          var _response = Renneza.Service.Client.ServiceRequestV2.Put("/emr/DictDeComplex").Json().AddDataValues(data).RequestAsync();
          await _response;
      }

      /// <summary>
      /// 库
      /// </summary>
      public async static Task Delete(object id)
      {
          // The key is appended to the path, so id 42 gives "/emr/DictDeComplex/42", and a null id
          // leaves the path ending in "/".
          var _response = Renneza.Service.Client.ServiceRequestV2.Delete("/emr/DictDeComplex/" + id?.ToString()).RequestAsync();
          await _response;
      }

      /// <summary>
      /// 库
      /// </summary>
      public async static Task<RenneZa.Emr.Models.Db.DictDeComplex> Get(object id)
      {
          var _response = Renneza.Service.Client.ServiceRequestV2.Get("/emr/DictDeComplex/" + id?.ToString()).RequestAsync();
          var _data = (await _response).One<RenneZa.Emr.Models.Db.DictDeComplex>("No Data", true);
      
          return  _data;
      }

      #endregion
    }
}
