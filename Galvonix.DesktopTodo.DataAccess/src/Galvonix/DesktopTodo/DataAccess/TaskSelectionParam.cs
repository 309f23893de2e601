/*
 * Plain settable bounds for task selection: a completion start date, maximum date, minimum
 * priority and maximum status.
 */
using System;
using System.Xml.Serialization;
using Galvonix.DesktopTodo.Model;

namespace Galvonix.DesktopTodo.DataAccess
{
    public class TaskSelectionParam
    {
        public DateTime CompletedStart { get; set; }
        public DateTime MaxDate { get; set; }
        public int MinPriority { get; set; }
        public int MaxStatus { get; set; }
    }
}
