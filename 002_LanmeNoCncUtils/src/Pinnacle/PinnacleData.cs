/*
 * The job fields every Pinnacle parts-list line carries: the invoice (IN=) is the project number
 * and the customer (CU=) the client name, both read from the document's project information.
 * A document without project information gives empty fields.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.CncUtils.Pinnacle
{
    public class PinnacleData
    {
        public string Invoice { get; }

        public string Customer { get; }

        public PinnacleData(Document doc)
        {
            var projectInfo = doc?.ProjectInformation;
            Invoice = projectInfo?.Number ?? string.Empty;
            Customer = projectInfo?.ClientName ?? string.Empty;
        }
    }
}
