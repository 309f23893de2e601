using System;

namespace Support
{
    /// <summary>
    /// Obfuscated string table of this assembly. Its encoded data is not part of the sources, so
    /// no id can be answered: every lookup throws. The migrations that read it are outside the
    /// configuration's migrations namespace and never run.
    /// </summary>
    internal static partial class MigrationText
    {
        #region Methods
        public static string ft4x6GTJL(int id)
        {
            throw new InvalidOperationException("String table entry " + id + " is not available.");
        }
        #endregion
    }
}
