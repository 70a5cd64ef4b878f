/*
 * Drives the quick-hide dockable pane through one shared controller and a static cache holding one
 * tree model per document and primary view id. SetUIApplication hooks Revit events once: a change to elements
 * other than views marks the tree stale, and Idling then rebuilds the models of the open views.
 * View activation caches the pane's model under the previous view and shows the model of the new
 * view, and an empty selection clears the tree selection. Reach the controller through
 * GetInstance; nothing refreshes until SetUIApplication has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.BimTreeCore.UI.QuickHide.Views;
using LanmeNo.BimTreeCore.ViewModels.BIM;
using LanmeNo.BimCore.Data;
using LanmeNo.BimTreeCore.ViewModels.QuickHide;
using LanmeNo.BimTreeCore.Persistance.QuickHide;
using LanmeNo.ElementExtentions;
using LanmeNo.Common.Excecutors.Implementations;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.BimTreeCore.Services.InitialElementsAndCategoryProviders;
using LanmeNo.ModalContentPresenter;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using LanmeNo.ElementUtils;
using Prism.Events;
using SelectionChangedEventArgs = Autodesk.Revit.UI.Events.SelectionChangedEventArgs;

namespace LanmeNo.BimTreeCore.UI.QuickHide.Windows;

public class QuickHideTreeWindow
{
    public QuickHideMainView QuickHideMainView { get; set; }
    /// <summary>
    /// GetDockablePane and PaneExists find the pane by this id, so it must match the id the pane is
    /// registered with.
    /// </summary>
    public static DockablePaneId PaneId = new(new Guid("{79FCD5EE-ACB2-4707-9F8F-549486C63DAC}"));

    private static QuickHideTreeWindow _quickHideTreeWindow = null;

    private UIApplication _application;

    private EventHandler<DocumentChangedEventArgs> _updateHandler;
    private EventHandler<ViewActivatedEventArgs> _viewActivatedHandler;
    private EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs> _idlingHandler;
    private EventHandler<SelectionChangedEventArgs> _selectionChanged;

    /// <summary>
    /// Marks the tree as stale. DocumentChanged or UpdateDocumentTree sets it, and the Idling
    /// handler clears it after rebuilding or after deciding to skip.
    /// </summary>
    private bool _updateDocumentTree = false;
    /// <summary>
    /// Created once by SetDocument and shared by every model it builds.
    /// </summary>
    private static IExecutor<Action> _taskExecutor = null;
    /// <summary>
    /// Static cache keyed by document and primary view id, so each view keeps its own checked
    /// nodes even where another open document has a view with the same id.
    /// </summary>
    public static Dictionary<(Document, ElementId), QuickHideRepresenterModel> ViewQuickHideRepresenterModels { get; set; } = [];

    public QuickHideTreeWindow UpdateDocumentTree()
    {
        _updateDocumentTree = true;
        return this;
    }

    public QuickHideTreeWindow()
    {
        _updateHandler = new EventHandler<DocumentChangedEventArgs>((sender, data) =>
        {
            var app = _application;
            if (app?.GetDockablePane(PaneId)?.IsShown() != true)
            {
                return;
            }

            Document document = data.GetDocument();

            var addedElements = data.GetAddedElementIds();
            // A flag is true only when its id set is not empty and no id in it resolves to a View;
            // for example, modified ids {wall} give true, but {wall, view} give false.
            bool isElementAdded = !addedElements.Where(w => document.GetElement(w) is Autodesk.Revit.DB.View).Any() && addedElements.Any();

            var deletedElements = data.GetDeletedElementIds();
            bool isElementDeleted = !deletedElements.Where(w => document.GetElement(w) is Autodesk.Revit.DB.View).Any() && deletedElements.Any();

            var modifiedElements = data.GetModifiedElementIds();
            bool isElementModified = !modifiedElements.Where(w => document.GetElement(w) is Autodesk.Revit.DB.View).Any() && modifiedElements.Any();

            if (_application == null)
            {
                return;
            }

            if (isElementAdded || isElementDeleted || isElementModified)
            {
                // Only marks the tree as stale; the rebuild runs in the Idling handler.
                _updateDocumentTree = true;
            }
        });

        _viewActivatedHandler = new EventHandler<ViewActivatedEventArgs>((sender, e) =>
        {
            if (!DockablePane.PaneExists(PaneId))
            {
                return;
            }

            UIApplication app = sender as UIApplication;

            if (app == null)
            {
                return;
            }

            QuickHideTreeWindow instance = GetInstance();

            if (instance != null)
            {
                // SaveData must store the pane's current model under the previous view before
                // SetDocument replaces the DataContext with the new view's model.
                var oldViewId = ViewUtils.GetPrimaryViewId(app.ActiveUIDocument, e?.PreviousActiveView?.Id);
                var newViewId = ViewUtils.GetPrimaryViewId(app.ActiveUIDocument, e?.CurrentActiveView?.Id);
                instance.ClearTreeViewSelection().SaveData(e?.PreviousActiveView?.Document, oldViewId).SetDocument(app, newViewId);
                // When there is no previous view, the model just set is also cached under the new
                // view.
                if (oldViewId == null)
                {
                    instance.ClearTreeViewSelection().SaveData(app.ActiveUIDocument.Document, newViewId);
                }
            }
        });

        _idlingHandler = new EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs>((sender, e) =>
        {
            if (_updateDocumentTree)
            {
                try
                {
                    UIApplication app = _application;
                    // An active view in temporary hide/isolate is left alone, and the flag is
                    // cleared without a rebuild.
                    if (app == null || app.ActiveUIDocument.ActiveView.IsInTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate))
                    {
                        _updateDocumentTree = false;
                        return;
                    }

                    // The flag stays set, so the rebuild runs on the first idle after the pane is
                    // shown.
                    if (app.GetDockablePane(PaneId)?.IsShown() != true)
                    {
                        return;
                    }

                    QuickHideTreeWindow instance = GetInstance();
                    var activeViewId = app.ActiveUIDocument.ActiveView.Id;
                    var primaryActiveViewId = ViewUtils.GetPrimaryViewId(app.ActiveUIDocument, activeViewId);

                    // Перебираем все открытые виды и если в них не включен Hide/Isolate, то обновляем отображение 
                    foreach(var uiView in app.ActiveUIDocument.GetOpenUIViews().Where(w => w.ViewId != activeViewId))
                    {
                        var view = CollectorUtils.GetElement(app.ActiveUIDocument.Document, uiView.ViewId) as View;

                        // Each other open view that is not in temporary hide/isolate gets a fresh
                        // model (getCached false), which is then cached under its primary view id.
                        if (view?.IsInTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate) != true)
                        {
                            var primaryViewId = ViewUtils.GetPrimaryViewId(app.ActiveUIDocument, view.Id);
                            instance.SetDocument(app, primaryViewId, false).ClearTreeViewSelection().SaveData(app.ActiveUIDocument.Document, primaryViewId);
                        }
                    }

                    var activeView = CollectorUtils.GetElement(app.ActiveUIDocument.Document, activeViewId) as View;

                    // The active view is rebuilt last so that its model is the one left on the
                    // pane; it enters the cache when ViewActivated next saves it under the
                    // previous view. The project browser is skipped.
                    if (!activeView.IsInTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate) && app.ActiveUIDocument.ActiveView.ViewType != ViewType.ProjectBrowser)
                    {
                        instance.SetDocument(app, primaryActiveViewId, false);
                    }

                    // The flag is cleared only on success; an exception is swallowed with the flag
                    // still set, so the next Idling call tries again.
                    _updateDocumentTree = false;
                }
                catch
                {
                }
            }
        });

        _selectionChanged = new EventHandler<SelectionChangedEventArgs>((sender, e) =>
        {
            // An empty Revit selection clears the pane's tree selection; a non-empty one leaves it
            // unchanged.
            if (e.GetSelectedElements().Count() == 0)
            {
                GetInstance().ClearTreeViewSelection();
            }
        });
    }

    /// <summary> Создать экземпляр класса </summary>
    /// <returns> Возвращает созданный экземпляр </returns>
    public static QuickHideTreeWindow CreateInstance()
    {
        // Each call builds a new controller and page; only GetInstance keeps a single shared one.
        return new QuickHideTreeWindow
        {
            QuickHideMainView = new QuickHideMainView()
        };
    }

    public static QuickHideTreeWindow GetInstance()
    {
        if (_quickHideTreeWindow == null)
        {
            _quickHideTreeWindow = CreateInstance();
        }

        return _quickHideTreeWindow;
    }

    public QuickHideTreeWindow SetUIApplication(UIApplication uIApplication)
    {
        // Subscribes only on the first call; later calls, even with another UIApplication, just
        // return this.
        if (_application == null)
        {
            _application = uIApplication;
            _application.Application.DocumentChanged += _updateHandler;
            _application.SelectionChanged += _selectionChanged;
            _application.ViewActivated += _viewActivatedHandler;
            _application.Idling += _idlingHandler;
        }

        return this;
    }

    public QuickHideTreeWindow ClearTreeViewSelection()
    {
        (QuickHideMainView.DataContext as QuickHideRepresenterModel)?.ClearTreeViewSelection();
        return this;
    }

    /// <summary>
    /// Stores the pane's current model, which may be null, under the document and viewId and
    /// replaces any earlier entry; a null id stores nothing.
    /// </summary>
    public QuickHideTreeWindow SaveData(Document document, ElementId viewId)
    {
        if (viewId != null)
        {
            if (ViewQuickHideRepresenterModels.ContainsKey((document, viewId)))
            {
                ViewQuickHideRepresenterModels[(document, viewId)] = QuickHideMainView.DataContext as QuickHideRepresenterModel;
            }
            else
            {
                ViewQuickHideRepresenterModels.Add((document, viewId), QuickHideMainView.DataContext as QuickHideRepresenterModel);
            }
        }

        return this;
    }

    public QuickHideTreeWindow SetDocument(UIApplication UiApp, ElementId viewId, bool getCached = true)
    {
        ViewQuickHideRepresenterModels.TryGetValue((UiApp.ActiveUIDocument.Document, viewId), out QuickHideRepresenterModel viewQuickHideRepresenterModel);

        // A cached model is reused as it is, keeping the checked nodes it held when it was saved.
        if (getCached && viewQuickHideRepresenterModel != null)
        {

            QuickHideMainView.SetModel(viewQuickHideRepresenterModel);
            viewQuickHideRepresenterModel.ParentView = QuickHideMainView;
            return this;
        }

        // Otherwise, the checked nodes of this view's old model are kept so they can be checked
        // again in the rebuilt tree.
        var hiddenNodes = viewQuickHideRepresenterModel?.NavigationTreeVM.GetCheckedTreeNodes(true).ToList();
        ModalContentPresenterHack _modelViewHack = new();

        DocumentContainer documentContainer = new(UiApp, false, true);
        ElementsAndCategories args = new FromSelectionWithGrouping().Provide(documentContainer);

        // A null result from FromSelectionWithGrouping leaves the old model on the pane.
        if (args == null)
        {
            if (viewQuickHideRepresenterModel != null)
            {
                QuickHideMainView.SetModel(viewQuickHideRepresenterModel);
                viewQuickHideRepresenterModel.ParentView = QuickHideMainView;
            }
            return this;
        }

        try
        {
            if (_taskExecutor == null)
            {
                _taskExecutor = new ActionExecutor(UiApp);
            }
        }
        catch
        {
        }

        // Each rebuilt model gets its own event aggregator and settings factory.
        IEventAggregator eventAggregator = new EventAggregator();
        var settingsStorage = new QuickHideSettingRepositoryFactory(eventAggregator);
        viewQuickHideRepresenterModel = new QuickHideRepresenterModel(documentContainer, viewId, _taskExecutor, eventAggregator, settingsStorage)
        {
            AvailableCategories = args?.AvailableCategories,

            CurrentCategories = args?.Categories?.ToList()
        };

        QuickHideMainView.SetModel(viewQuickHideRepresenterModel);

        // Nodes of the new tree that equal a previously checked node are checked again; for
        // example, two checked categories that still exist stay checked after the rebuild.
        viewQuickHideRepresenterModel?.NavigationTreeVM?.GetTreeNodes().Where(w => hiddenNodes != null && hiddenNodes.Contains(w)).ToList().ForEach(
            treeNode =>
            {
                treeNode.SetIsChecked(true, true, true);
            });

        // ParentView is set after SetModel, so SetModel sees null on a new model and calls its
        // ViewLoaded.
        viewQuickHideRepresenterModel.ParentView = QuickHideMainView;
        return this;
    }

    public void ShowHide(UIApplication UiApp)
    {
        try
        {
            // Toggles the pane; failures go to the Revit journal instead of being thrown.
            DockablePane pane = UiApp.GetDockablePane(PaneId);

            if (pane.IsShown())
            {
                pane.Hide();
            }
            else
            {
                pane.Show();
            }
        }
        catch (Exception ex)
        {
            UiApp.Application.WriteJournalComment(ex.Message, true);
            UiApp.Application.WriteJournalComment(ex.StackTrace, true);
        }
    }
}
