/*
 * Records a binding from one group to another: the kind of binding and the group string it binds
 * to, which lookups pass to RvtGroup.GetGroupElementsVG.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding
{
    public class GroupToGroupBinding
    {
        GroupToGroupBindingType bindingType;
        string bindsToGroup;

        public GroupToGroupBindingType BindingType { get => bindingType; set => bindingType = value; }
        public string BindsToGroup { get => bindsToGroup; set => bindsToGroup = value; }

        #region Constructors

        public GroupToGroupBinding() { }

        public GroupToGroupBinding(GroupToGroupBindingType bindingType, string bindsTo)
        {
            this.bindingType = bindingType;
            this.bindsToGroup = bindsTo;
        }
        #endregion
    }
}
