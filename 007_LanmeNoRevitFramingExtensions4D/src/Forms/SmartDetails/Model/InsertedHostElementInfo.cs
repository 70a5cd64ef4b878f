/*
 * Identifies the host an IHInfo record was written for by the host's UniqueId, so a record copied
 * with its element to another one can be told apart from the host's own.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedHostElementInfo
    {
        public string UId { get; set; }

        public InsertedHostElementInfo()
        {
        }

        public InsertedHostElementInfo(string uid)
        {
            UId = uid;
        }
    }
}
