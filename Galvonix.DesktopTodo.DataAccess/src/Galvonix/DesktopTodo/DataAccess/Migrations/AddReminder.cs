/*
 * Entity Framework migration that adds an integer column on Up and drops a column on Down, with
 * table and column names fetched from Support.MigrationText by number. It also gives the migrator
 * its metadata: an Id from the same text source, a null Source, and a Target model from this
 * type's embedded resources.
 */
namespace Galvonix.DesktopTodo.DataAccess.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Resources;

    public sealed class AddReminder : DbMigration, IMigrationMetadata
    {
        #region Fields

        private readonly ResourceManager resources;

        #endregion

        #region Constructors and Destructors

        public AddReminder()
        {
            // Resources are looked up by this type, so Target reads from the resource set embedded
            // with AddReminder.
            this.resources = new ResourceManager(typeof (AddReminder));
        }

        #endregion

        #region Methods

        public override void Up()
        {
            AddColumn(Support.MigrationText.GetString(854), Support.MigrationText.GetString(876), ReminderColumn, null);
        }

        public override void Down()
        {
            DropColumn(Support.MigrationText.GetString(896), Support.MigrationText.GetString(918));
        }

        private static ColumnModel ReminderColumn(ColumnBuilder columns)
        {
            // Non-nullable (first false), not an identity column (second false), with no default
            // value, default SQL, explicit name or store type.
            return columns.Int(false, false, null, null, null, null);
        }

        #endregion

        #region Explicit Interface Methods

        string IMigrationMetadata.Id
        {
            get
            {
                return Support.MigrationText.GetString(938);
            }
        }

        string IMigrationMetadata.Source
        {
            get
            {
                return null;
            }
        }

        string IMigrationMetadata.Target
        {
            get
            {
                return this.resources.GetString(Support.MigrationText.GetString(996));
            }
        }

        #endregion
    }
}
