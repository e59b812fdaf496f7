/*
 * Contract for sending a request body to one display and getting back a response entity.
 */
using RenneZa.Calling.Core.Display;
using RenneZa.Calling.Core.Model;

namespace RenneZa.Calling.Core
{
    public interface ICallingRequestService
    {
        CallingResponseEntity Request(CallingDisplay display, CallingRequestBody body);
    }
}
