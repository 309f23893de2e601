// Stands in for SQL Server Compact's migration SQL generator: writes SQLite SQL for the
// operations that Entity Framework's automatic migrations emit here (create table, add column,
// create index, the migration history rows). SQLite has no schemas, so "dbo." is dropped.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerCe
{
    public class SqliteMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            var services = DbConfiguration.DependencyResolver.GetService(typeof(DbProviderServices), SqlCeDbConfiguration.InvariantName) as DbProviderServices;
            ProviderManifest = services.GetProviderManifest(providerManifestToken);

            var statements = new List<MigrationStatement>();
            foreach (var operation in migrationOperations)
            {
                // Only these five kinds of operation are written here, and any other kind, such as
                // dropping or renaming a table or column or adding a foreign key, throws
                // NotSupportedException. SQL Server Compact's migration generator writes SQL for
                // those as well.
                if (operation is CreateTableOperation)
                    statements.Add(Statement(CreateTable((CreateTableOperation)operation)));
                else if (operation is AddColumnOperation)
                    statements.Add(Statement(AddColumn((AddColumnOperation)operation)));
                else if (operation is CreateIndexOperation)
                    statements.Add(Statement(CreateIndex((CreateIndexOperation)operation)));
                else if (operation is HistoryOperation)
                    statements.AddRange(((HistoryOperation)operation).CommandTrees.Select(x => Statement(Inline(services.CreateCommandDefinition(ProviderManifest, x).CreateCommand()))));
                else if (operation is SqlOperation)
                    statements.Add(new MigrationStatement { Sql = ((SqlOperation)operation).Sql, SuppressTransaction = ((SqlOperation)operation).SuppressTransaction });
                else
                    throw new NotSupportedException("SQLite migrations do not support " + operation.GetType().Name + ".");
            }
            return statements;
        }

        private static MigrationStatement Statement(string sql)
        {
            return new MigrationStatement { Sql = sql };
        }

        private string CreateTable(CreateTableOperation operation)
        {
            var lines = operation.Columns.Select(Column).ToList();
            if (operation.PrimaryKey != null)
                lines.Add("PRIMARY KEY (" + string.Join(", ", operation.PrimaryKey.Columns.Select(Quote)) + ")");
            return "CREATE TABLE " + Quote(Name(operation.Name)) + " (" + string.Join(", ", lines) + ")";
        }

        private string AddColumn(AddColumnOperation operation)
        {
            var column = operation.Column;
            var sql = "ALTER TABLE " + Quote(Name(operation.Table)) + " ADD COLUMN " + Column(column);
            // SQLite needs a default to add a NOT NULL column to existing rows.
            if (!column.IsNullable.GetValueOrDefault(true) && column.DefaultValue == null && column.DefaultValueSql == null)
                sql += " DEFAULT " + Literal(column.ClrDefaultValue);
            return sql;
        }

        private string CreateIndex(CreateIndexOperation operation)
        {
            return "CREATE " + (operation.IsUnique ? "UNIQUE " : "") + "INDEX " + Quote(operation.Name) + " ON " + Quote(Name(operation.Table))
                + " (" + string.Join(", ", operation.Columns.Select(Quote)) + ")";
        }

        private string Column(ColumnModel column)
        {
            var sql = Quote(column.Name) + " " + StoreType(column);
            if (!column.IsNullable.GetValueOrDefault(true))
                sql += " NOT NULL";
            if (column.DefaultValue != null)
                sql += " DEFAULT " + Literal(column.DefaultValue);
            else if (column.DefaultValueSql != null)
                sql += " DEFAULT (" + column.DefaultValueSql + ")";
            return sql;
        }

        private string StoreType(ColumnModel column)
        {
            // The manifest's store type, with the length given for strings.
            var name = column.StoreType ?? ProviderManifest.GetStoreType(column.TypeUsage).EdmType.Name;
            if (column.Type == PrimitiveTypeKind.String && column.MaxLength.HasValue && column.StoreType == null)
                name += "(" + column.MaxLength.Value + ")";
            return name;
        }

        private static string Name(string name)
        {
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// A migration statement carries no parameters, so the command's values are written as
        /// literals.
        /// </summary>
        private static string Inline(DbCommand command)
        {
            var values = command.Parameters.Cast<DbParameter>().ToDictionary(x => x.ParameterName.TrimStart('@', ':', '$'), x => x.Value);
            return Regex.Replace(command.CommandText, @"[@:$](\w+)", m => values.ContainsKey(m.Groups[1].Value) ? Literal(values[m.Groups[1].Value]) : m.Value);
        }

        private static string Literal(object value)
        {
            if (value == null || value is DBNull)
                return "NULL";
            if (value is string)
                return "'" + ((string)value).Replace("'", "''") + "'";
            if (value is byte[])
                return "X'" + string.Concat(((byte[])value).Select(x => x.ToString("X2"))) + "'";
            if (value is bool)
                return (bool)value ? "1" : "0";
            if (value is DateTime)
                return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "'";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
