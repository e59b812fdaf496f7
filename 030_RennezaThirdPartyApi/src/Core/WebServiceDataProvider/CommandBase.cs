using System.CodeDom;
using System.Web.Services.Description;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Core.WebServiceDataProvider
{
    public abstract class CommandBase
    {
        protected readonly CodeCompileUnit CodeCompileUnit;
        public abstract object Query();

        private readonly Connection connection;
        public Connection Connection { get { return connection; } }

        protected CommandBase(Connection connection)
        {
            this.connection = connection;
            // Loading happens only when the description is missing; a connection that already has
            // one is not reloaded.
            if (connection.ServiceDescription == null)
            {
                connection.LoadServiceDescription();
            }
            ServiceDescriptionImporter serviceDescriptionImporter = new ServiceDescriptionImporter();
            serviceDescriptionImporter.ProtocolName = "Soap";
            serviceDescriptionImporter.Style = ServiceDescriptionImportStyle.Client;
            serviceDescriptionImporter.CodeGenerationOptions = CodeGenerationOptions.GenerateProperties;
            serviceDescriptionImporter.AddServiceDescription(connection.ServiceDescription, null, null);
            //Generate a proxy client.
            CodeNamespace codeNamespace = new CodeNamespace();
            CodeCompileUnit = new CodeCompileUnit();
            CodeCompileUnit.Namespaces.Add(codeNamespace);
            // Import fills codeNamespace with the generated proxy types; its returned warnings are
            // discarded and nothing is compiled here.
            serviceDescriptionImporter.Import(codeNamespace, CodeCompileUnit);

        }
    }
}
