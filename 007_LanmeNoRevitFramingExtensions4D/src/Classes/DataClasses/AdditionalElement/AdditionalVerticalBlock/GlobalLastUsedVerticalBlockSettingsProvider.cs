/*
 * Stores the last used vertical block settings as an XML file through ApplicationData. Get reads
 * that file and Save writes it, both using the same file name.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public class GlobalLastUsedVerticalBlockSettingsProvider
        : ISingularRepositoryWithMaybe<AdditionalVerticalBlock>
    {
        private const string _fileName = "LastUsedVerticalBlockSettings.xml";

        public Maybe<AdditionalVerticalBlock> Get()
        {
            // The as cast gives null when the deserialized object is not an
            // AdditionalVerticalBlock, and that value goes into Some unchecked.
            return Maybe<AdditionalVerticalBlock>.Some(ApplicationData.DeserializeXml(typeof(AdditionalVerticalBlock),
                _fileName) as AdditionalVerticalBlock);
        }

        public void Save(AdditionalVerticalBlock item)
        {
            ApplicationData.SerializeXml(item, _fileName);
        }
    }
}
