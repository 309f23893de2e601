using System;
using System.Collections.Generic;

using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
	/// <summary>
	/// Lists tasks whose completion date falls on yesterday's local date; the time of day is ignored.
	/// </summary>
	public class CompletedYesterdayNavigation : Navigation
	{
		public CompletedYesterdayNavigation(Navigation parent)
		{
			Id = parent.Id + "Yesterday";
			Title = "Completed Yesterday";
			ParentId = parent.Id;
			ImageIndex = 5;
		}

		public override List<Task> GetTasks(List<Task> tasks)
		{
			return tasks.FindAll(delegate(Task e)
			{
				if (e.CompletionDate.Date == DateTime.Now.Date.AddDays(-1))
					return true;
				return false;
			});
		}
	}
}
