/*
 * Storey kind; Item is written as an empty attribute value and is the default 0.
 */
namespace BTLxXml {
    
    [System.SerializableAttribute()]
    public enum StoreyType {
        
        [System.Xml.Serialization.XmlEnumAttribute("")]
        Item,
        
        none,
        
        wall,
        
        ceiling,
        
        roof,
    }
}
