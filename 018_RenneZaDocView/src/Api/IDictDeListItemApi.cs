/*
 * Declares asynchronous insert, move, delete and list calls for DictDeListItem records. Every
 * member except Insert takes a string deId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;

namespace RenneZa.DocView.Api
{
    public interface IDictDeListItemApi
    {
        Task Insert(DictDeListItem data);
        Task Move(string deId, string from, string to);
        Task Delete(string deId, string idx);
        Task<List<DictDeListItem>> List(string deId);
    }
}
