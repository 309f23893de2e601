using System.Data.Entity.Migrations;
using System.Resources;
using System.Data.Entity.Migrations.Infrastructure;

namespace Galvonix.DesktopTodo.DataAccess.Migrations
{
    public sealed class AddSubtask : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager _Resources = new ResourceManager(typeof(AddSubtask));

        public override void Up()
        {
            AddColumn("dbo.TodoTask", "Captions", c => c.String(maxLength: 4000));
            AddColumn("dbo.TodoTaskViewArchive", "SubtasksCount", c => c.Int(nullable: false));
        }

        public override void Down()
        {
            // Columns are dropped in the reverse of the order Up adds them.
            DropColumn("dbo.TodoTaskViewArchive", "SubtasksCount");
            DropColumn("dbo.TodoTask", "Captions");
        }

        string IMigrationMetadata.Id
        {
            // Entity Framework orders migrations by this Id, so its timestamp prefix sets where
            // this step runs.
            get { return "201506241021283_AddSubtask"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // Read from the resource keyed to this class, this is the stored model snapshot used
            // for comparison.
            get { return _Resources.GetString("Target"); }
        }
    }
}
