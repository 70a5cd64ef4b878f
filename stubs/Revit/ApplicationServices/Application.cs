// Stands in for Revit's Autodesk.Revit.ApplicationServices.Application: the open documents and the shared parameter file.
// A document "opens" from a path when one of the open documents has that path; the shared parameter file is read from disk.
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();

        public DocumentSet Documents { get; } = new DocumentSet();

        public string SharedParametersFilename { get; set; } = string.Empty;

        public Document OpenDocumentFile(string fileName) =>
            Documents.FirstOrDefault(d => d.PathName == fileName)
            ?? throw new Autodesk.Revit.Exceptions.ArgumentException("No document at " + fileName + ".");

        /// <summary>The shared parameter file named by SharedParametersFilename, or null when there is none.</summary>
        public DefinitionFile OpenSharedParameterFile() =>
            File.Exists(SharedParametersFilename) ? DefinitionFile.Read(SharedParametersFilename) : null;
    }
}
