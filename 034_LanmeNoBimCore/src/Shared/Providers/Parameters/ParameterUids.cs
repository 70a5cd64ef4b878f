/*
 * Uids of the parameter entries the split-by choices offer besides the document's own parameters.
 */
namespace LanmeNo.BimCore.Shared.Providers.Parameters
{
    public static class ParameterUids
    {
        /// <summary>
        /// The first, default entry of a split-by list (the Uid FileNamingPartsProvider.CreateNoneParamInfo
        /// gives and AssemblyStationConfiguration.SplitBundlesByParameterGuid starts at): no parameter is
        /// read, so frames keep their own bundle names.
        /// </summary>
        public const string FrameBundleName = "991A5130-B7CD-4786-A564-9889F85808DD";
    }
}
