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

        /// <summary>Stand-in: transactions do not report their changes here, so nothing raises this event.</summary>
        public event System.EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs> DocumentChanged;

        /// <summary>Stand-in: documents are not closed through the application here, so nothing raises this event.</summary>
        public event System.EventHandler<Autodesk.Revit.DB.Events.DocumentClosingEventArgs> DocumentClosing;

        /// <summary>Stand-in: documents are not closed through the application here, so nothing raises this event.</summary>
        public event System.EventHandler<Autodesk.Revit.DB.Events.DocumentClosedEventArgs> DocumentClosed;

        /// <summary>Stand-in: there is no journal; the comments are kept in JournalComments.</summary>
        public void WriteJournalComment(string comment, bool timeStamp) => JournalComments.Add(comment);

        public System.Collections.Generic.List<string> JournalComments { get; } = new System.Collections.Generic.List<string>();

        public string SharedParametersFilename { get; set; } = string.Empty;

        /// <summary>Stand-in: the Revit release the host reports; 2025 unless set.</summary>
        public string VersionName { get; set; } = "Autodesk Revit 2025";

        public string VersionNumber { get; set; } = "2025";

        /// <summary>The user signed in to Revit; the stand-in takes the machine's user name.</summary>
        public string Username { get; set; } = System.Environment.UserName;

        /// <summary>The add-in whose code runs; the host sets it.</summary>
        public Autodesk.Revit.DB.AddInId ActiveAddInId { get; set; }

        /// <summary>The language Revit runs in; the stand-in runs in English unless set.</summary>
        public LanguageType Language { get; set; } = LanguageType.English_USA;

        public Document OpenDocumentFile(string fileName) =>
            Documents.FirstOrDefault(d => d.PathName == fileName)
            ?? throw new Autodesk.Revit.Exceptions.ArgumentException("No document at " + fileName + ".");

        /// <summary>The open document kept at the model path (cloud models are open documents here too).</summary>
        public Document OpenDocumentFile(Autodesk.Revit.DB.ModelPath modelPath, Autodesk.Revit.DB.OpenOptions openOptions) =>
            OpenDocumentFile(modelPath?.Path);

        /// <summary>A new, empty project document, opened; the stand-in reads nothing from the template.</summary>
        public Document NewProjectDocument(string templateFileName)
        {
            Document document = new Document();
            Documents.Insert(document);
            return document;
        }

        /// <summary>The shared parameter file named by SharedParametersFilename, or null when there is none.</summary>
        public DefinitionFile OpenSharedParameterFile() =>
            File.Exists(SharedParametersFilename) ? DefinitionFile.Read(SharedParametersFilename) : null;
    

        /// <summary>About 1/32 inch in feet: bound curves shorter than this are refused.</summary>
        public double ShortCurveTolerance => Autodesk.Revit.DB.Line.ShortCurveTolerance;
    }
}
