/*
 * Keeps the nogging block view models for one tree node and keeps their order in step with the
 * tree when the user drags blocks. The class acts as the GongSolutions drop handler. After the
 * base Drop moves an item, ResortViewModel writes order numbers from the tree's provider sequence.
 * ResortConfig then re-sorts the stored nogging lists in the defaults or the frame by those
 * numbers, and ReIndex renumbers the view models from one. SetTreeNode must be called before any
 * drop, because all three steps read the node and the targets it stores. Every bulk operation
 * swallows exceptions, so callers never see a failure from them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GongSolutions.Wpf.DragDrop;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Staror wienkszej ilosci nogingsow i samych nogingsow zawartych w tej kolekcji
    /// </summary>
    public class NoggingInfoVmsManager : DefaultDropHandler
    {
        /// <summary>
        /// This is a public field, not a property. ResortViewModel replaces it with a new sorted
        /// collection, so code holding the previous instance keeps the old order.
        /// </summary>
        public ObservableCollection<NoggingBlockVm> ViewModels = new ObservableCollection<NoggingBlockVm>();
        public void Add(NoggingBlockVm noggingVmModel)
        {
            ViewModels.Add(noggingVmModel);
        }
        /// <summary>
        /// Passes the same document, format, beam cache, configuration and material to every block.
        /// SetNoggings calls this with an empty length format.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            try
            {
                ViewModels.ForEachExt(x => x.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt));

            }
            catch { }
        }
        public void UpdateFromRuleParameters(Document doc)
        {
            try
            {
                ViewModels.ForEachExt(x => x.UpdateFromRuleParameters(doc));

            }
            catch { }
        }
        /// <summary>
        /// Notifies only the blocks whose RuleParameters contain a parameter with this name. A null
        /// entry yields no parameter and is skipped.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            try
            {
                foreach (var item in ViewModels)
                {

                    var parameter = item?.RuleParameters.FindParameter(propertyName);
                    if (parameter != null)
                    {
                        item.PropertyChangedMy(parameter);
                    }

                }
            }
            catch { }
        }
        /// <summary>
        /// Rebuilds every block's rule parameters first, then refreshes insertNoggings_Rule, so the
        /// lookup runs against the rebuilt parameter lists.
        /// </summary>
        public void SetNoggings(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            try
            {
                CreateRuleParameters(doc, "", beamCache, ct, mt);
                RaisePropertyChanged("insertNoggings_Rule");

            }
            catch
            {

            }
        }
        /// <summary>
        /// Runs the action on each block in the current collection order, which is the order left
        /// by the last drop.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<NoggingBlockVm> actionToExecute)
        {
            try
            {
                ViewModels.ForEachExt(actionToExecute);

            }
            catch
            {

            }
        }
        /// <summary>
        /// Fucntion that enables draDrop-Function
        /// </summary>
        /// <param name="tree"> Referenc to Tree-stack  </param>
        /// <param name="enable"></param>
        public void EnableDisableDragDropOrdering222(System.Windows.UIElement tree, bool enable)
        {
            // Sets the drag source and drop target flags first. It then installs this manager as
            // the drop handler, so drops reach the overridden Drop and trigger resorting.
            EnableDisableDragDropOrdering(tree, enable);

            // Refresh drag drop
            DragDrop.SetDropHandler(tree, this);
            var t = DragDrop.GetDropHandler(tree);
        }
        private void OnDrop(object sender, System.Windows.DragEventArgs e)
        {
            ResortViewModel();
            ResortConfig();
            ReIndex();
        }

        /// <summary>
        /// Enables or disables drag and drop ordering on the given element
        /// (extended with: API.DragDrop 'GongSolutions.Wpf.DragDrop')
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="enable"></param>
        public static void EnableDisableDragDropOrdering(System.Windows.UIElement tree, bool enable)
        {
            // Enable drag drop
            DragDrop.SetIsDragSource(tree, enable);
            DragDrop.SetIsDropTarget(tree, enable);

            // Disabling swaps in a plain DefaultDropHandler, which moves items without any of this
            // class's resorting.
            if (!enable)
            {
                // Disable drag events (simple, just assign an empty handler)
                DragDrop.SetDropHandler(tree, new DefaultDropHandler());

                // Refresh drag drop
                var t = DragDrop.GetDropHandler(tree);
            }
        }
        /// <summary>
        /// Runs after every drop on an element where this manager is the drop handler.
        /// </summary>
        public override void Drop(IDropInfo dropInfo)
        {
            /*
             * ObjectDropHandler 
             *  invoked when EnableDragDrop function is active.
             *  allows me to sort items (by item number in given current tree) and resort-them in all other places (in collections)
             *  where they are also used
             */
            base.Drop(dropInfo);
            // The order of these steps matters. ResortViewModel writes OrderNumber, ResortConfig
            // sorts the stored lists by those numbers, and ReIndex numbers the freshly ordered
            // ViewModels.
            ResortViewModel();
            ResortConfig();
            ReIndex();
        }
        private void ReIndex()
        {
            try
            {
                // Numbers the blocks consecutively from 1 in collection order. For example, three
                // blocks get 1, 2 and 3 even where OrderNumber left gaps.
                var index = 1;
                foreach (var nogginViewModel in ViewModels)
                {
                    nogginViewModel.SetIndex(index++);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// The final OrderBy uses OrderNumber. A block not found among the tree providers keeps its
        /// previous OrderNumber and sorts by that old value.
        /// </summary>
        private void ResortViewModel()
        {
            try
            {
                // The index counts tree providers, not matched blocks. For providers [X, A, B]
                // where X has no block, A gets 2 and B gets 3.
                var index = 1;

                // order via tree and set sorting-number of view model (type: NoggginBlockVM)

                foreach (var iRuleParameterExtendedProvider in _treeNodeData.RuleParamProvider)
                {

                    // Compares the provider with each view model by ==, and the first match ends
                    // the search.
                    for (int i = 0; i < ViewModels.Count; i++)
                    {

                        if (ViewModels[i] == iRuleParameterExtendedProvider)
                        {
                            // A matched block without NoggingSettings gets no order number, but
                            // the index still advances for it.
                            if (ViewModels[i].NoggingSettings == null)
                            {
                                break;
                            }

                            ViewModels[i].NoggingSettings.OrderNumber = index;
                            break;
                        }

                    }
                    /*
                        every node is supposed to be separated from another node (not selected) - index + 1 - 
                        = regardles weather inserted node contains noggings or not -
                    */

                    index++;
                }

                // order which has been set by user - when using tree with arrow buttons - visualization by index number of item(s) 
                ViewModels = new ObservableCollection<NoggingBlockVm>(ViewModels.OrderBy(x => x.NoggingSettings?.OrderNumber));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Its RuleParamProvider order drives the sort, and its TAG selects which lists
        /// ResortConfig touches.
        /// </summary>
        private NameIRuleParameterProviderExtended _treeNodeData;
        private DefaultFrameInfo _defaultsFrameInfo;
        /// <summary>
        /// Each overload sets only its own target. The other field keeps any value from an earlier
        /// call, so both the defaults and a frame can end up resorted.
        /// </summary>
        public void SetTreeNode(NameIRuleParameterProviderExtended treeNodeData, DefaultFrameInfo defaultsFrameInfo)
        {
            _treeNodeData = treeNodeData;
            _defaultsFrameInfo = defaultsFrameInfo;
        }
        public void SetTreeNode(NameIRuleParameterProviderExtended treeNodeData, TotalFrame frame)
        {
            _treeNodeData = treeNodeData;
            _frame = frame;
        }
        private TotalFrame _frame;
        private void ResortConfig()
        {
            /*
             Reorder collections of noggings in all places.
             Example:
             - collection that is stored in defaults
             - and reorder noggings stored in managers 
             */

            try
            {
                // Horizontal lists are re-sorted only for a node whose tag is exactly "Nogging".
                // Vertical lists are re-sorted for every node.
                if (_treeNodeData.TAG == "Nogging")
                {
                    if (_defaultsFrameInfo != null)
                    {
                        // OrderNumber is XmlIgnore, so the list position set by this sort is what
                        // carries the order into saved defaults.
                        _defaultsFrameInfo.NoggingsConfiguration.Noggings =
                            _defaultsFrameInfo.NoggingsConfiguration.Noggings.OrderBy(x => x.OrderNumber).ToList();
                    }
                    if (_frame != null)
                    {
                        // Frame managers are sorted the same way, by their Settings.OrderNumber.
                        _frame.NoggingManagers.Managers = _frame.NoggingManagers.Managers.OrderBy(x => x.Settings.OrderNumber).ToList();
                    }
                }
                if (_defaultsFrameInfo != null)
                {
                    _defaultsFrameInfo.VerticalNoggingsConfiguration.Noggings =
                        _defaultsFrameInfo.VerticalNoggingsConfiguration.Noggings.OrderBy(x => x.OrderNumber).ToList();
                }
                if (_frame != null)
                {
                    _frame.VerticalNoggingManagers.Managers =
                        _frame.VerticalNoggingManagers.Managers.OrderBy(x => x.Settings.OrderNumber).ToList();
                }

            }
            catch
            {

            }
        }
    }
}
