using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood.Commands;
using LanmeNo.Licensing;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J14: every protected command goes through Core.Start, which hands Core.StartProtected to
    /// LicencingValidation.StartIfValid with the exporter's licence check. Nothing grants that licence here,
    /// so what it guards never starts. On Linux the refusal's message box (WinForms) can't show, and
    /// StartProtected itself names WinForms, so the guarded step is watched through StartIfValid with the
    /// licence check Core names, and the command is seen to end inside StartIfValid.
    /// </summary>
    public class ProtectedCommandTests
    {
        [Fact]
        public void Without_a_licence_a_protected_command_ends_at_the_licence_check()
        {
            bool started = false;
            Record.Exception(() => LicencingValidation.StartIfValid(() => started = true, Licenses.CheckForLormenixEhxExporterLicense));
            Assert.False(started);

            var data = new ExternalCommandData { Application = new UIDocument(new Document("Project")).Application };
            string message = string.Empty;
            Exception refusal = Record.Exception(() => new cExportAllWalls().Execute(data, ref message, new ElementSet()));

            Assert.Contains("LanmeNo.Licensing.LicencingValidation.StartIfValid", refusal?.StackTrace);
        }
    }
}
