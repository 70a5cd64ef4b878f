/*
 * Holds one command rename pair, FromCommand mapped to ToCommand.
 */
namespace LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public class CncCommandOverride
    {
        public string FromCommand { get; set; }
        public string ToCommand { get; set; }
    }
}
