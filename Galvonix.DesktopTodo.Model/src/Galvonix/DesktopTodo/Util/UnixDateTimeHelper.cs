using System;

namespace Galvonix.DesktopTodo.Util
{
    /// <summary>
    /// Unix seconds without a time-zone shift; UnixEpoch is the "no date" value everywhere.
    /// </summary>
    public static class UnixDateTimeHelper
    {
        public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

        public static long ToUnixTime(DateTime dateTime)
        {
            return (long)(dateTime - UnixEpoch).TotalSeconds;
        }

        public static DateTime FromUnixTime(long unixTime)
        {
            return UnixEpoch.AddSeconds(unixTime);
        }
    }
}
