/*
 * Unit tests for the model: Task reads and writes Unix-second dates through JSON, Completed and
 * Repeat translate to stored values, and TagManager merges tag strings while batching its Updated
 * event.
 */
using System;
using System.Collections.Generic;
using Galvonix.DesktopTodo.Model;
using Galvonix.DesktopTodo.Util;
using Newtonsoft.Json;
using NUnit.Framework;

namespace Model.Tests
{
    [TestFixture]
    public class ModelTests
    {
        [Test]
        public void UnixDateTimeConverterReadsNumbersAndNumericStringsAndWritesSeconds()
        {
            // 86400 seconds is one day after the epoch, so both the number and the numeric string
            // read as 1970-01-02, and completed 0 reads as false.
            var fromNumber = JsonConvert.DeserializeObject<Task>("{\"duedate\": 86400, \"completed\": 0}");
            var fromString = JsonConvert.DeserializeObject<Task>("{\"duedate\": \"86400\"}");

            Assert.AreEqual(new DateTime(1970, 1, 2), fromNumber.DueDate);
            Assert.AreEqual(new DateTime(1970, 1, 2), fromString.DueDate);
            Assert.IsFalse(fromNumber.Completed);
            StringAssert.Contains("\"duedate\":86400", JsonConvert.SerializeObject(fromNumber));
            // A non-numeric string must fail with exactly Exception, since Assert.Throws does not
            // accept subclasses.
            Assert.Throws<Exception>(() => JsonConvert.DeserializeObject<Task>("{\"duedate\": \"soon\"}"));
        }

        [Test]
        public void CompletedFollowsCompletionDate()
        {
            var task = new Task();
            Assert.IsFalse(task.Completed);

            // Setting true stamps today's date, and setting false resets CompletionDate to the
            // epoch rather than keeping the old date.
            task.Completed = true;
            Assert.AreEqual(DateTime.Today, task.CompletionDate);
            Assert.IsTrue(task.Completed);

            task.Completed = false;
            Assert.AreEqual(UnixDateTimeHelper.UnixEpoch, task.CompletionDate);
        }

        [Test]
        public void RepeatSetterMapsGridNamesToCodes()
        {
            var task = new Task();
            task.Repeat = "Weekly";
            Assert.AreEqual("rw", task.Repeat);
            // A repeating task needs a due date to move on from.
            Assert.AreNotEqual(UnixDateTimeHelper.UnixEpoch, task.DueDate);

            // 'None' clears the code to an empty string, while a name with no mapping is kept as
            // given.
            task.Repeat = "None";
            Assert.AreEqual("", task.Repeat);
            task.Repeat = "Quarterly";
            Assert.AreEqual("Quarterly", task.Repeat);
        }

        [Test]
        public void TagManagerMergesTrimsSortsAndHoldsUpdatedBackWhileUpdating()
        {
            var tags = new TagManager();
            var updates = 0;
            tags.Updated += (s, e) => updates++;

            tags.BeginUpdate();
            // The leading and trailing commas yield no empty tag, ' alpha' is trimmed, and the
            // second alpha merges, giving alpha, beta, zeta in sorted order.
            tags.Parse(",zeta, alpha,");
            tags.Parse("alpha,beta");
            Assert.AreEqual(0, updates);
            tags.EndUpdate();

            Assert.AreEqual(1, updates);
            CollectionAssert.AreEqual(new List<string> { "alpha", "beta", "zeta" }, tags.Tags);
            // Outside BeginUpdate/EndUpdate, each Parse raises Updated at once.
            tags.Parse("gamma");
            Assert.AreEqual(2, updates);
        }
    }
}
