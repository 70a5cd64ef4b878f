using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood;
using LanmeNo.CncWood.Commands;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// J14: every protected command goes through Core.Start, which runs Core.StartProtected only when the
    /// licence agent grants the exporter's licence. Nothing grants it here, so the command ends at the
    /// refusal (whose message box is WinForms and can't show on Linux) and StartProtected, whose first step
    /// records the command's name, is never reached.
    /// </summary>
    [Collection("Core saw type")]
    public class ProtectedCommandTests
    {
        [Fact]
        public void Without_a_licence_an_export_command_never_reaches_its_protected_start()
        {
            var document = new Document("Project");
            var data = new ExternalCommandData { Application = new UIDocument(document).Application };
            string message = string.Empty;
            Core.CommandName = null;

            Record.Exception(() => new cExportAllWalls().Execute(data, ref message, new ElementSet()));

            Assert.Null(Core.CommandName);
        }
    }
}
