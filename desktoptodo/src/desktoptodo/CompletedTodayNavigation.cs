/*
 * Navigation node under a parent that lists only tasks whose completion date is today's local
 * date, with its id built by suffixing the parent's.
 */
using System;
using System.Collections.Generic;

using Galvonix.DesktopTodo.Model;

namespace desktoptodo
{
	public class CompletedTodayNavigation : Navigation
	{
		public CompletedTodayNavigation(Navigation parent)
		{
			Id = parent.Id + "Today";
			Title = "Completed Today v4";
			ParentId = parent.Id;
			ImageIndex = 5;
		}

		public override List<Task> GetTasks(List<Task> tasks)
		{
			return tasks.FindAll(delegate(Task e)
			{
				if (e.CompletionDate.Date == DateTime.Now.Date)
					return true;
				return false;
			});
		}
	}
}
