using System;

namespace Support
{
    internal static partial class MigrationText
    {
        #region Methods
        /// <summary>
        /// The lookup the licensing copy (StringCipher) uses; like ft4x6GTJL it answers no id.
        /// </summary>
        public static string GetString(int id)
        {
            throw new InvalidOperationException("String table entry " + id + " is not available.");
        }
        #endregion
    }
}
