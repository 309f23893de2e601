/*
 * Creates the starting tables PROJECT, TASK, REMINDER and PROPERTY on upgrade, each keyed by a
 * required string Id, and drops all four on downgrade. Every string column is limited to 4000
 * characters, and only PROJECT holds integer and date-time columns. The migration also gives
 * Entity Framework migrations its own Id and target model through explicitly implemented metadata.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace Galvonix.DesktopTodo.DataAccess.Migrations
{
    public sealed class InitialCreate : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Reads the Target model string from the resources tied to this type; only the Target
        /// property below uses it.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(InitialCreate));

        public override void Up()
        {
            CreateTable(
                "dbo.PROJECT",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 4000),
                        Name = c.String(maxLength: 4000),
                        Sort = c.String(maxLength: 4000),
                        Order = c.String(maxLength: 4000),
                        Data = c.String(maxLength: 4000),
                        Updated = c.Int(nullable: false),
                        Deleted = c.Int(nullable: false),
                        Owner = c.String(maxLength: 4000),
                        TimeOriginal = c.DateTime(nullable: false),
                        TimeOffset = c.DateTime(nullable: false),
                        TimeMano = c.DateTime(nullable: false),
                        TimeCreated = c.DateTime(nullable: false),
                        TimeModified = c.DateTime(nullable: false),
                        Sync = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);
            
            // Unlike PROJECT, TASK stores its Updated value as a nullable string. Its Project
            // column declares no foreign key to PROJECT, so no delete cascade links the two
            // tables.
            CreateTable(
                "dbo.TASK",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 4000),
                        Project = c.String(maxLength: 4000),
                        Data = c.String(maxLength: 4000),
                        Updated = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.REMINDER",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 4000),
                        Data = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.PROPERTY",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 4000),
                        Value = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            // Tables are dropped in the reverse of their creation order, which keeps Down the
            // mirror of Up. None of the tables declares a foreign key, so no drop depends on
            // another.
            DropTable("dbo.PROPERTY");
            DropTable("dbo.REMINDER");
            DropTable("dbo.TASK");
            DropTable("dbo.PROJECT");
        }

        string IMigrationMetadata.Id
        {
            get { return "202304142257283_Initial_Create"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
