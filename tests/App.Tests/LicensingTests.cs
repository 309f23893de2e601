using System;
using System.ComponentModel;
using System.Reflection;
using NUnit.Framework;

namespace App.Tests
{
    /// <summary>
    /// The licence check Program runs before anything else: here it refuses. And the machine code
    /// the check names its trial records by keeps its shape.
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

        [Test]
        public void MachineCodeHasItsFixedShape()
        {
            Type provider = App.GetType("LicensingNative.MachineLicenseProvider", true);
            FieldInfo keyText = provider.GetField("KeyText", BindingFlags.Static | BindingFlags.NonPublic);
            MethodInfo compute = provider.GetMethod("ComputeMachineCode", BindingFlags.Static | BindingFlags.NonPublic);
            object saved = keyText.GetValue(null);
            try
            {
                // GetLicense sets KeyText from the string table first; "" means no prefix.
                keyText.SetValue(null, "");
                string code = (string)compute.Invoke(null, null);
                StringAssert.IsMatch("^3s[0-9A-F]{7}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{13}ZetA$", code);
                Assert.AreEqual(code, compute.Invoke(null, null));
            }
            finally
            {
                keyText.SetValue(null, saved);
            }
        }
    }
}
