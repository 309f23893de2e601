// Stands in for the SQL Server Compact 4.0 provider services: SQLite's provider services with
// SQL Server Compact's ntext store type added to the provider manifest, which the model's
// [Column(TypeName = "ntext")] asks for. Everything else is passed to SQLite's services.
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SqlServerCe
{
    public class SqlCeProviderServices : DbProviderServices
    {
        public SqlCeProviderServices(DbProviderServices inner)
        {
            Inner = inner;
        }

        public DbProviderServices Inner { get; private set; }

        /// <summary>
        /// The token is whatever SQLite's services report for the connection. SQL Server Compact's
        /// own services give the fixed token 4.0 instead.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return Inner.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new SqlCeProviderManifest(Inner.GetProviderManifest(manifestToken));
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var manifest = providerManifest as SqlCeProviderManifest;
            return Inner.CreateCommandDefinition(manifest != null ? manifest.Inner : providerManifest, commandTree);
        }

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            Inner.SetParameterValue(parameter, parameterType, value);
        }

        public override DbCommandDefinition CreateCommandDefinition(DbCommand prototype)
        {
            return Inner.CreateCommandDefinition(prototype);
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return Inner.DatabaseExists(connection, commandTimeout, storeItemCollection);
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            Inner.CreateDatabase(connection, commandTimeout, storeItemCollection);
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            Inner.DeleteDatabase(connection, commandTimeout, storeItemCollection);
        }

        public override object GetService(System.Type type, object key)
        {
            return Inner.GetService(type, key);
        }
    }

    /// <summary>
    /// SQLite's manifest read from SQLite's own manifest XML with one more store type, ntext
    /// (unbounded Unicode text, as in SQL Server Compact). The other types map as SQLite maps them.
    /// </summary>
    public class SqlCeProviderManifest : DbXmlEnabledProviderManifest
    {
        private const string NText = "ntext";

        public SqlCeProviderManifest(DbProviderManifest inner)
            : base(ReadManifest(inner))
        {
            Inner = inner;
        }

        public DbProviderManifest Inner { get; private set; }

        private static XmlReader ReadManifest(DbProviderManifest inner)
        {
            XDocument doc;
            var assembly = inner.GetType().Assembly;
            var name = assembly.GetManifestResourceNames().Single(x => x.EndsWith(".ProviderManifest.xml"));
            using (var stream = assembly.GetManifestResourceStream(name))
                doc = XDocument.Load(stream);

            XNamespace ns = doc.Root.Name.Namespace;
            doc.Root.Element(ns + "Types").Add(
                new XElement(ns + "Type", new XAttribute("Name", NText), new XAttribute("PrimitiveTypeKind", "String"),
                    new XElement(ns + "FacetDescriptions",
                        new XElement(ns + "MaxLength", new XAttribute("DefaultValue", "1073741823"), new XAttribute("Constant", "true")),
                        new XElement(ns + "Unicode", new XAttribute("DefaultValue", "true"), new XAttribute("Constant", "true")),
                        new XElement(ns + "FixedLength", new XAttribute("DefaultValue", "false"), new XAttribute("Constant", "true")))));
            return XmlReader.Create(new StringReader(doc.ToString()));
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            return Inner.GetInformation(informationType);
        }

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            return Inner.SupportsEscapingLikeArgument(out escapeCharacter);
        }

        public override string EscapeLikeArgument(string argument)
        {
            return Inner.EscapeLikeArgument(argument);
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            if (storeType.EdmType.Name == NText)
                return TypeUsage.CreateStringTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.String), true, false);
            return Inner.GetEdmType(storeType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            // SQLite's choice, on this manifest's type of the same name.
            var storeType = Inner.GetStoreType(edmType);
            return TypeUsage.Create(StoreTypeNameToStorePrimitiveType[storeType.EdmType.Name], storeType.Facets);
        }
    }
}
