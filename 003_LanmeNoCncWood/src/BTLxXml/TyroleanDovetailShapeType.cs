/*
 * Shape values of a Tyrolean dovetail, written by member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum TyroleanDovetailShapeType {
        angular,
    }
}
