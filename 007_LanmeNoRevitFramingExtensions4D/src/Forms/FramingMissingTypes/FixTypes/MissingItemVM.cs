using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes
{
    /// <summary>
    /// One missing type in the repair list, with the unique id of the type the user picked to replace it.
    /// </summary>
    public class MissingItemVM : BindableBase, ITypeUIDAndUpdate
    {
        private string _newTypeUID;

        public string NewTypeUID
        {
            get => _newTypeUID;
            set => SetProperty(ref _newTypeUID, value);
        }
    }
}
