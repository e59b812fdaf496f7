/*
 * Contract for a mapping service whose records travel as string-keyed dictionaries. Listing,
 * saving, deleting and uploading run as asynchronous tasks, while context lookup and the
 * conversion of one TMappingModel into a record are synchronous.
 */
using System.Collections.Generic;
using BribeFen.TMapping;

namespace BribeFen.TMapping
{
    public interface ITMappingInterface
    {
        TMappingInterfaceContenxt GetContext(TMappingInterface mInterface, TMappingBaseTable baseTable);
        /// <summary>
        /// Returns one page of records for the given key, with the page size set by pageSize and
        /// its position set by start.
        /// </summary>
        System.Threading.Tasks.Task<Model.TPaged<System.Collections.Generic.IDictionary<string, object>>> List(string key, int pageSize, int start);
        System.Threading.Tasks.Task<System.Collections.Generic.List<System.Collections.Generic.IDictionary<string, object>>> Save(System.Collections.Generic.List<System.Collections.Generic.IDictionary<string, object>> list);
        System.Threading.Tasks.Task<System.Collections.Generic.List<System.Collections.Generic.IDictionary<string, object>>> Delete(List<IDictionary<string, object>> list);
        /// <summary>
        /// Upload and DeleteUpload take TMappingModel items rather than dictionaries, but they
        /// still return dictionary records.
        /// </summary>
        System.Threading.Tasks.Task<System.Collections.Generic.List<System.Collections.Generic.IDictionary<string, object>>> Upload(System.Collections.Generic.List<TMappingModel> list);
        System.Threading.Tasks.Task<System.Collections.Generic.List<System.Collections.Generic.IDictionary<string, object>>> DeleteUpload(System.Collections.Generic.List<TMappingModel> list);
        System.Collections.Generic.IDictionary<string, object> GetDbData(TMappingModel item);
    }
}
