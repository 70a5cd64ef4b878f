/*
 * The type of the Recess attribute on a contour line or arc segment.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum ContourRecessType {
    }
}
