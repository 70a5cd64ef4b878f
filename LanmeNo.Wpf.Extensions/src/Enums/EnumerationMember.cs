/*
 * One choice of an enumeration as a list shows it: its caption and the value it stands for.
 */
namespace LanmeNo.Wpf.Extensions.Enums
{
    public class EnumerationMember
    {
        public string Description { get; set; }
        public object Value { get; set; }
    }
}
