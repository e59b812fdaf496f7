/*
 * Holds the module name and API root that derived clients prepend to routes and pass to file
 * calls.
 */
namespace RenneZa.DocView.Api
{
    public abstract class DocViewApiBase
    {
        public string ApiRoot { get; private set; }

        public string ParentModule { get; private set; }

        public DocViewApiBase(string parentModule, string apiRoot)
        {
            this.ParentModule = parentModule;
            this.ApiRoot = apiRoot;
        }
    }
}
