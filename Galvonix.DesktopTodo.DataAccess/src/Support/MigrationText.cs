using System;

namespace Support
{
    /// <summary>
    /// Obfuscated string table of this assembly. Its encoded data is not part of the sources, so
    /// no id can be answered: every lookup throws. The migrations that read it are outside the
    /// configuration's migrations namespace and never run; the licensing copy (StringCipher) reads
    /// it too.
    /// </summary>
    internal static class MigrationText
    {
        #region Methods
        public static string GetString(int id)
        {
            throw new InvalidOperationException("String table entry " + id + " is not available.");
        }
        #endregion
    }
}
