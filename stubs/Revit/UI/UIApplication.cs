// Stands in for Revit's Autodesk.Revit.UI.UIApplication.
namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        /// <summary>Stand-in: there is no idle loop, so nothing raises this event.</summary>
        public event System.EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs> Idling;

        /// <summary>Stand-in: views are not switched here, so nothing raises this event.</summary>
        public event System.EventHandler<Autodesk.Revit.UI.Events.ViewActivatedEventArgs> ViewActivated;

        /// <summary>Stand-in: views are not switched here, so nothing raises this event.</summary>
        public event System.EventHandler<Autodesk.Revit.UI.Events.ViewActivatingEventArgs> ViewActivating;

        /// <summary>Stand-in: there is no user selecting here, so nothing raises this event.</summary>
        public event System.EventHandler<Autodesk.Revit.UI.Events.SelectionChangedEventArgs> SelectionChanged;

        /// <summary>Stand-in: Revit shows no dialogs here, so nothing raises this event.</summary>
        public event System.EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs> DialogBoxShowing;

        /// <summary>Stand-in: no dockable pane is registered here, so every id is refused as Revit refuses an unknown one.</summary>
        public DockablePane GetDockablePane(DockablePaneId id) =>
            throw new Autodesk.Revit.Exceptions.InvalidOperationException("No dockable pane is registered with this id.");

        /// <summary>Stand-in: the host sets the document a command works on.</summary>
        public UIDocument ActiveUIDocument { get; set; }

        /// <summary>Stand-in only: the add-in id set by whoever runs the command.</summary>
        public Autodesk.Revit.DB.AddInId ActiveAddInId { get; set; }

        public UIApplication()
        {
        }

        /// <summary>Stand-in: the active document is the first one the application has open.</summary>
        public UIApplication(Autodesk.Revit.ApplicationServices.Application application)
        {
            _application = application;
            var document = System.Linq.Enumerable.FirstOrDefault(application.Documents);
            if (document != null) ActiveUIDocument = new UIDocument(document);
        }

        private readonly Autodesk.Revit.ApplicationServices.Application _application;

        public Autodesk.Revit.ApplicationServices.Application Application => ActiveUIDocument?.Document?.Application ?? _application;

        /// <summary>Makes the open document at the path (see Application.OpenDocumentFile) the active one.</summary>
        public UIDocument OpenAndActivateDocument(string fileName) =>
            ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(fileName));

        /// <summary>The commands posted, in order; the stand-in has no command loop to run them.</summary>
        public System.Collections.Generic.List<RevitCommandId> PostedCommands { get; } = new System.Collections.Generic.List<RevitCommandId>();

        /// <summary>Stand-in: a command can be posted while no other is waiting.</summary>
        public bool CanPostCommand(RevitCommandId commandId) => commandId != null && PostedCommands.Count == 0;

        public void PostCommand(RevitCommandId commandId) => PostedCommands.Add(commandId);

        /// <summary>Makes the open document at the model path the active one.</summary>
        public UIDocument OpenAndActivateDocument(Autodesk.Revit.DB.ModelPath modelPath, Autodesk.Revit.DB.OpenOptions openOptions, bool detachAndPrompt) =>
            ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(modelPath, openOptions));
    }
}
