/*
 * Connects a repository of part or sheathing configurations to the tree configuration window and
 * wraps each configuration in a PartOrSheathingConfigurationTreeWindowVM. The single variant also
 * keeps the delete and rename menu items disabled after every refresh.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers
{
    using LanmeNo.CommonControls.UI.TreeConfiguration;
    using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
    using LanmeNo.Repository.Configuration;
    using LanmeNo.Repository.Repositories.Implementations;
    using Autodesk.Revit.DB;
    using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

    public class PartOrSheathingConfigurationVmConfigManager<T> : GenericConfigManager<T, PartOrSheathingConfigurationTreeWindowVM<T>>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        /// <summary>
        /// The lambda is the factory the base uses to wrap each configuration T in its tree view
        /// model. activateConfiguration is passed through unchanged.
        /// </summary>
        public PartOrSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<T> repository, string activateConfiguration = "") 
            : base(repository, (T x) => new PartOrSheathingConfigurationTreeWindowVM<T>(x), form, doc, activateConfiguration)
        {
            
        }
    }

    public class SinglePartOrSheathingConfigurationVmConfigManager<T> : PartOrSheathingConfigurationVmConfigManager<T>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public SinglePartOrSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<T> repository, string activateConfiguration = "") 
            : base(form, doc, repository, activateConfiguration)
        {
        }

        /// <summary>
        /// Calls the base refresh first and disables the items afterwards, so whatever state the
        /// base gives these items is overridden on every refresh. The null checks let it run when
        /// the form or either menu item is missing.
        /// </summary>
        protected override void RefreshControls()
        {
            base.RefreshControls();

            if (this._form?.TreeConfigDeleteMenuItem != null)
            {
                this._form.TreeConfigDeleteMenuItem.IsEnabled = false;
            }

            if (this._form?.TreeConfigRenameMenuItem != null)
            {
                this._form.TreeConfigRenameMenuItem.IsEnabled = false;
            }
        }
    }
}
