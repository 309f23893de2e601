/*
 * Gives Entity Framework migration tooling a way to create a DesktopTodoContext, passing the
 * static DATA_PATH to its constructor.
 */
using System.Data.Entity.Infrastructure;


namespace Galvonix.DesktopTodo.DataAccess
{

    public class MigrationsContextFactory : IDbContextFactory<DesktopTodoContext>
    {
        public static string DATA_PATH = @"c:\ProgramData\DesktopTodo\DesktopTodo.sdb";
        public DesktopTodoContext Create()
        {
            return new DesktopTodoContext(DATA_PATH);
        }
    }

}
