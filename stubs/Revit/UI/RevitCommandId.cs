// Stands in for Revit's Autodesk.Revit.UI.RevitCommandId: the id of a Revit command.
namespace Autodesk.Revit.UI
{
    public class RevitCommandId
    {
        private RevitCommandId(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) =>
            new RevitCommandId("ID_" + postableCommand);
    }
}
