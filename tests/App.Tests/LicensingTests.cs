using System;
using System.ComponentModel;
using System.Reflection;
using NUnit.Framework;

namespace App.Tests
{
    /// <summary>
    /// The licence check Program runs before anything else: here it refuses.
    /// </summary>
    [TestFixture]
    public class LicensingTests
    {
        private static readonly Assembly App = typeof(desktoptodo.SingleInstanceController).Assembly;

        [Test]
        public void ProgramValidationRefuses()
        {
            Type program = App.GetType("desktoptodo.Program", true);
            Assert.Throws<LicenseException>(() => LicenseManager.Validate(program));
        }
    }
}
