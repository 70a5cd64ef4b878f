/*
 * Bundles an inserted detail element with its stored info, the host it sits in, the host record it
 * offers to further details and that host's insertion group, and from these finds the inserted
 * rule that placed the detail.
 */
using LanmeNo.ElementExtentions.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedDetailAndHost
    {
        public Autodesk.Revit.DB.Element Detail;
        public IEInfo DetailInfo;
        public SmartDetailHost DetailHostInfo;
        public SmartDetailHost DetailAsHostForOtherDetailsInfo;
        public InsertedSmartDetailsByConfig DetailsInsertionGroupInHost;

        public InsertedDetailAndHost(IEInfo detailInfo, SmartDetailHost hostInfoInfo, InsertedSmartDetailsByConfig detailsInsertionGroupInHost, Autodesk.Revit.DB.Element detail, SmartDetailHost detailAsHostForOtherDetailsInfo)
        {
            DetailInfo = detailInfo;
            DetailHostInfo = hostInfoInfo;
            DetailsInsertionGroupInHost = detailsInsertionGroupInHost;
            Detail = detail;
            DetailAsHostForOtherDetailsInfo = detailAsHostForOtherDetailsInfo;
        }

        public InsertedRulesList GetDetailRuleInHost()
        {
            InsertedRulesList ruleInsertionGroupByConfig = null;
            try
            {
                if (DetailInfo != null)
                {
                    // A stored rule instance GUID is the preferred key; a null insertion group or
                    // no matching entry leaves the result null.
                    ruleInsertionGroupByConfig = DetailsInsertionGroupInHost?.InsertedElementsToHost.Find(x=>x.RuleInsatnceGUID == DetailInfo.RuleInsatnceGUID);
                }
                else if (Detail.IsValidObject)
                {
                    // Without stored info the group is searched by the element's UniqueId, and
                    // IsValidObject skips elements no longer valid in the model.
                    ruleInsertionGroupByConfig = DetailsInsertionGroupInHost?.GetRuleByInsertedDetail(Detail?.UniqueId);
                }
            }
            catch { }
            return ruleInsertionGroupByConfig;
        }
    }

}
