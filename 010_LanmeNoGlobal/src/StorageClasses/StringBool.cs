/*
 * A mutable string-and-bool pair. The empty constructor leaves the fields null and false.
 */
namespace LanmeNo.Global.StorageClasses
{
    public class StringBool
    {
        public string stringValue;
        public bool boolValue;

        public StringBool()
        {
        }

        public StringBool(string s, bool b)
        {
            stringValue = s;
            boolValue = b;
        }
    }
}
