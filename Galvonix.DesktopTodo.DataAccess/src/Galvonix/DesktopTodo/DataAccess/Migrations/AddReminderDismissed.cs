/*
 * Adds a non-nullable boolean Dismissed column to the REMINDER table on upgrade and drops it on
 * downgrade, identifying itself to Entity Framework migrations through explicitly implemented
 * metadata.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Galvonix.DesktopTodo.DataAccess.Migrations
{
    public sealed class AddReminderDismissed : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddReminderDismissed));

        string IMigrationMetadata.Id
        {
            // Migrations run in Id order, so this Id must sort after InitialCreate's for REMINDER
            // to exist first.
            get { return "202304142303312_Add_Reminder_Dismissed"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            AddColumn("dbo.REMINDER", "Dismissed", c => c.Boolean(nullable: false));
        }

        public override void Down()
        {
            DropColumn("dbo.REMINDER", "Dismissed");
        }
    }
}
