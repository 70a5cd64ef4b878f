/*
 * The exit shape of a chamfer, written to the XML by its member name.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum ChamferExitType {
        
        orthogonal,
    }
}
