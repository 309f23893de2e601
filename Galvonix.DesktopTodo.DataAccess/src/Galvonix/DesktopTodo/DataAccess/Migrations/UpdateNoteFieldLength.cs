/*
 * Entity Framework migration that changes two string columns, named by numbers looked up in
 * Support.MigrationText: Up drops their declared length and Down restores a maximum length of
 * 4000. Metadata properties give the migrator an Id from the same text source, a null Source, and
 * a Target model read from this type's embedded resources.
 */
namespace Galvonix.DesktopTodo.DataAccess.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Resources;

    public sealed class UpdateNoteFieldLength : DbMigration, IMigrationMetadata
    {
        #region Constructors and Destructors

        public UpdateNoteFieldLength()
        {
            // Target resources are looked up by this type.
            this.resources = new ResourceManager(typeof (UpdateNoteFieldLength));
        }

        #endregion

        #region Public Methods and Operators

        public override void Up()
        {
            // Any exception from either AlterColumn call is caught, its message written to the
            // console and not rethrown, so Up returns normally; if the first call throws, the
            // second is never made.
            try
            {
                this.AlterColumn(
                    Support.MigrationText.GetString(1012),
                    Support.MigrationText.GetString(1034),
                    UpFirstColumn);
                this.AlterColumn(
                    Support.MigrationText.GetString(1046),
                    Support.MigrationText.GetString(1068),
                    UpSecondColumn);
            }
            catch (Exception exception)
            {
                Console.Write(exception.Message);
            }
        }

        public override void Down()
        {
            // Down has no handler, so exceptions here reach the migrator.
            this.AlterColumn(Support.MigrationText.GetString(1080), Support.MigrationText.GetString(1102), DownFirstColumn);
            this.AlterColumn(Support.MigrationText.GetString(1114), Support.MigrationText.GetString(1136), DownSecondColumn);
        }

        #endregion

        #region Explicit Interface Methods

        string IMigrationMetadata.Id
        {
            get
            {
                return Support.MigrationText.GetString(1148);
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
                return this.resources.GetString(Support.MigrationText.GetString(1226));
            }
        }

        #endregion

        #region Fields

        private readonly ResourceManager resources;

        #endregion

        #region Methods

        private static ColumnModel UpFirstColumn(ColumnBuilder columns)
        {
            // All nine arguments are null: nullability, maximum length, fixed length, unicode and
            // the rest are left unspecified, so no length is declared.
            return columns.String(null, null, null, null, null, null, null, null, null);
        }

        private static ColumnModel UpSecondColumn(ColumnBuilder columns)
        {
            return columns.String(null, null, null, null, null, null, null, null, null);
        }

        private static ColumnModel DownFirstColumn(ColumnBuilder columns)
        {
            // The second argument is maxLength, set to 4000; the other arguments stay unspecified.
            return columns.String(null, 4000, null, null, null, null, null, null, null);
        }

        private static ColumnModel DownSecondColumn(ColumnBuilder columns)
        {
            return columns.String(null, 4000, null, null, null, null, null, null, null);
        }

        #endregion
    }
}
