using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>
    /// Bringing the copies of a smart assembly in line with its main one: when the user has cancelled
    /// the progress, the transaction the manager started itself is not left open on the document.
    /// The progress is shared, so this runs alone.
    /// </summary>
    [CollectionDefinition(nameof(SmartAssemblyCopiesCancelTests), DisableParallelization = true)]
    [Collection(nameof(SmartAssemblyCopiesCancelTests))]
    public class SmartAssemblyCopiesCancelTests
    {
        private static MainAssemblyAndCopies MainAndCopy(Document doc)
        {
            var assemblies = new List<AssemblyInstance>();
            for (int i = 0; i < 2; i++)
            {
                var member = doc.AddElement(new FamilyInstance { Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls) });
                var assembly = AssemblyInstance.Create(doc, new[] { member.Id }, member.Category.Id);
                assembly.AssemblyTypeName = "A1";
                assembly.Location = new LocationPoint(new XYZ(i * 10, 0, 0));
                assemblies.Add(assembly);
            }
            return new MainAssemblyAndCopies(assemblies[0], assemblies);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CancelledUpdateLeavesNoTransactionOpen(bool checkCopiesInUpdate)
        {
            var doc = new Document();
            Progress.Reveal();
            Progress.WasTerminatedByUser = true;
            try
            {
                new SmartAssembliesAssemblyManager(MainAndCopy(doc), null, checkCopiesInUpdate).MainAssemblyChanged();
            }
            finally
            {
                Progress.Hide(true);
                Progress.WasTerminatedByUser = false;
            }

            Assert.False(doc.IsModifiable);
        }
    }
}
