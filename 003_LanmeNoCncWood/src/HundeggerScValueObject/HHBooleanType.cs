/*
 * Yes/no value that XmlSerializer writes by member name, False or True.
 */
namespace HundeggerScValueObject {
    
    [System.SerializableAttribute()]
    public enum HHBooleanType {
        
        False,
        
        True,
    }
}
