/*
 * An item as a list shows it: its id and the name displayed for it.
 */
namespace LanmeNo.Common.Model {
    public class DisplayModel {
        public DisplayModel() { }

        public DisplayModel(string id, string name) {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsSelected { get; set; }

        public override string ToString() {
            return Name;
        }
    }
}
