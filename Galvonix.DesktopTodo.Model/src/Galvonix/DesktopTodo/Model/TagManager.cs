/*
 * Keeps a sorted list of tags merged from comma-separated input, with duplicates dropped by the
 * merge. BeginUpdate holds back Parse's Updated event until EndUpdate, which raises it once.
 * Delete and Clear change the list without raising the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvonix.DesktopTodo.Model
{
    public class TagManager
    {
        public event EventHandler Updated;

        public List<string> Tags { get; set; }

        public TagManager()
        {
            Tags = new List<string>();
        }

        public void Parse(string theTags)
        {
            // Example: ",b, a," merged into [c] is trimmed to "b, a", split to [b, a], unioned to
            // [b, a, c] and sorted to [a, b, c].
            if (theTags != null && theTags != "")
            {
                // "a,,b" yields an empty tag.
                Tags = theTags.TrimStart(',').TrimEnd(',').Split(',').Select(x => x.Trim()).Union(Tags).ToList();
                Tags.Sort();
            }

            // Raised even for null or empty input, which leaves the list unchanged.
            if (!isUpdating && Updated != null)
                Updated(this, EventArgs.Empty);
        }

        public void Delete(string tag)
        {
            Tags.Remove(tag);
        }

        public void Clear()
        {
            Tags.Clear();
        }

        bool isUpdating;
        public void BeginUpdate()
        {
            isUpdating = true;
        }

        public void EndUpdate()
        {
            isUpdating = false;

            if (Updated != null)
                Updated(this, EventArgs.Empty);
        }
    }
}
