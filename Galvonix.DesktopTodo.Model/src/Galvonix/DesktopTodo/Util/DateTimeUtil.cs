using System;

namespace Galvonix.DesktopTodo.Util
{
    public static class DateTimeUtil
    {
        /// <summary>
        /// "" when there is no date; else the natural date, followed by the time when one is set.
        /// </summary>
        public static string GetDisplayString(DateTime date, DateTime time)
        {
            if (date == UnixDateTimeHelper.UnixEpoch)
                return "";
            var text = GetNaturalDate(date);
            if (time != UnixDateTimeHelper.UnixEpoch)
                text += " " + time.ToShortTimeString();
            return text;
        }

        public static string GetNaturalDate(DateTime date)
        {
            if (date == UnixDateTimeHelper.UnixEpoch)
                return "";
            var days = (date.Date - DateTime.Today).Days;
            if (days == 0) return "Today";
            if (days == 1) return "Tomorrow";
            if (days == -1) return "Yesterday";
            return date.ToShortDateString();
        }

        /// <summary>
        /// An empty time editor holds null, which stands for UnixEpoch.
        /// </summary>
        public static DateTime GetValue(object editValue)
        {
            return editValue == null ? UnixDateTimeHelper.UnixEpoch : (DateTime)editValue;
        }

        public static object GetEditValue(DateTime value)
        {
            if (value == UnixDateTimeHelper.UnixEpoch)
                return null;
            return value;
        }
    }
}
