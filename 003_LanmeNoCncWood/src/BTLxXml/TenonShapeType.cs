/*
 * Tenon shape values, written to the XML by member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum TenonShapeType {
        
        automatic,
        
        square,
    }
}
