using System;
using System.IO;
using Galvonix.DesktopTodo.DataAccess;
using NUnit.Framework;

namespace App.Tests
{
    /// <summary>
    /// A fresh profile per test: a temporary folder that the settings, the grid layouts and the
    /// databases live in.
    /// </summary>
    public abstract class Profile
    {
        protected string mDir;

        [SetUp]
        public void NewProfile()
        {
            mDir = NewFolder();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", mDir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", mDir);
        }

        internal static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A new database in dir, as the program opens it.</summary>
        internal static DesktopTodoContext NewDatabase(string dir)
        {
            MigrationsContextFactory.DATA_PATH = dir;
            var db = new DesktopTodoContext(dir);
            db.InitData();
            return db;
        }
    }
}
