/*
 * A displayed item that also carries the value it stands for.
 */
namespace LanmeNo.Common.Model {
    public class DisplayModel<T> : DisplayModel {
        public DisplayModel() { }

        public DisplayModel(string id, string name, T value) : base(id, name) {
            Value = value;
        }

        public DisplayModel(string groupId, string id, string name, T value) : base(groupId, id, name) {
            Value = value;
        }

        public T Value { get; set; }
    }
}
