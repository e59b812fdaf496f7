/*
 * Declares the empty HisDao class in the data-access namespace; it has no members.
 */
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

using Renneza.Service.Client;
namespace RenneZa.ThirdParty.Interface.Dao
{
    public class HisDao
    {
        
    }
}
