/*
 * The view model of one connection configuration by wall types: the configuration entry it edits
 * and the wall types of the project it can be chosen for (from the repository), ticked where the
 * entry names them.
 */
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using LanmeNo.Wpf.Extensions.Model;
using Prism.Events;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM
{
    public class ConnectionConfigAndSelectedHostObjectTypeVm : SimpleModelWrapper<ConnectionConfigAndSelectedWallTypes>
    {
        public ConnectionConfigAndSelectedHostObjectTypeVm(ConnectionConfigAndSelectedWallTypes model,
            IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableItemsRepository, IEventAggregator eventAggregator) : base(model)
        {
            SelectedTypes = new WallTypeSelectedItemsVm(model?.SelectedTypes, availableItemsRepository?.Get(), eventAggregator);
        }

        public WallTypeSelectedItemsVm SelectedTypes { get; }
    }
}
