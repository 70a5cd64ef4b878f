/*
 * Shape of an arc, serialized by member name: convex or concave.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum ArcShapeType {
        
        convex,
        
        concave,
    }
}
