/*
 * One item of a custom join with the member type it places: the item's layout (count, position,
 * rotation) and the type, and the type list the settings screen offers for it.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public class CustomJoinItemWithType
    {
        public CustomJoinItemWithType()
        {
        }

        /// <summary>
        /// Keeps the other's item and takes a copy of its type, so a type chosen later for this one
        /// leaves the other's as it was.
        /// </summary>
        public CustomJoinItemWithType(CustomJoinItemWithType from)
        {
            JoinItemDefinition = from.JoinItemDefinition;
            TypeDefinition = from.TypeDefinition != null ? new SerializedTypeByDepth(from.TypeDefinition) : new SerializedTypeByDepth();
        }

        public ItemInJoinVm JoinItemDefinition { get; set; } = new ItemInJoinVm();

        public SerializedTypeByDepth TypeDefinition { get; set; } = new SerializedTypeByDepth();

        /// <summary>
        /// How wide one member of the item stands along the frame: its width, or its depth when turned
        /// by 90 degrees; 0 when its type has no symbol.
        /// </summary>
        public double GetItemSideWidth(Document doc, double coreLayerWidth)
        {
            FamilySymbol fs = TypeDefinition?.GetSymbol(doc, coreLayerWidth);
            if (fs == null)
            {
                return 0;
            }
            return JoinItemDefinition.Rotate90 ? fs.GetH() : fs.GetB();
        }

        [XmlIgnore]
        public ComboBoxRevitVM ComboBoxRevitVMDataContext { get; set; }
    }
}
