/*
 * Configures Entity Framework migrations for DesktopTodoContext.
 */
namespace MigrationSetup
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    using Galvonix.DesktopTodo.DataAccess;

    internal sealed class DesktopTodoMigrationConfiguration : DbMigrationsConfiguration<DesktopTodoContext>
    {
        #region Constructors and Destructors

        public DesktopTodoMigrationConfiguration()
        {
            // Lets the migrator apply model changes that no explicit migration covers.
            AutomaticMigrationsEnabled = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Overridden with an empty body, so no data is inserted after migrating.
        /// </summary>
        protected override void Seed(DesktopTodoContext context)
        {
        }

        #endregion
    }
}
