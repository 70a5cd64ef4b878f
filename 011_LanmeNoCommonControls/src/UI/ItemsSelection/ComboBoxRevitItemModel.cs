/*
 * One Revit type offered in a type picker: its unique id, its name and its family's name.
 */
namespace LanmeNo.CommonControls.UI.ItemsSelection
{
    public class ComboBoxRevitItemModel
    {
        public ComboBoxRevitItemModel()
        {
        }

        public ComboBoxRevitItemModel(string typeUID, string name, string familyName)
        {
            TypeUID = typeUID;
            Name = name;
            FamilyName = familyName;
        }

        public string TypeUID { get; set; }

        public string Name { get; set; }

        public string FamilyName { get; set; }

        public override string ToString() => string.IsNullOrEmpty(FamilyName) ? Name : FamilyName + " : " + Name;
    }
}
