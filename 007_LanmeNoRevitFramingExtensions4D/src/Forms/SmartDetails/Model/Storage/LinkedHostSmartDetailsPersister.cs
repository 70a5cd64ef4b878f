/*
 * Stores and reads inserted-detail information for hosts. Each host's data sits in its own
 * DataStorage element, which LinkedHostToHostInfoRepo finds by the host's unique id. Each call
 * builds a new repo, which rereads the id map from the document. The schema provider fixes the
 * extensible-storage schema used both by the repo's map and by LinkedSmartDetailInfoProvider.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.Common.Persistance.ExtendedData;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Storage
{
    public class LinkedHostSmartDetailsPersister
    {
        private readonly Document _doc;

        public LinkedHostSmartDetailsPersister(Document doc)
        {
            _doc = doc;
        }


        /// <summary>
        /// When the host has no storage yet, one is created and recorded in the map first; hostInfo
        /// is then written onto it.
        /// </summary>
        public void Persist(IHInfo hostInfo, ElementOrLinkedElement host)
        {
            var storage = new LinkedHostToHostInfoRepo(_doc).GetOrCreateDataStorage(host);
            hostInfo.PersistOn(storage);
        }

        public IHInfo GetPersisted(string hostGuid)
        {
            return IHInfo.GetPersisted(new LinkedHostToHostInfoRepo(_doc).GetDataStorage(hostGuid));
        }

        public void Delete(string hostGuid)
        {
            new LinkedHostToHostInfoRepo(_doc).DeleteDataStorage(hostGuid);
        }
    }

    public class LinkedHostSchemaProvider : IProvider<GeneralElementSchema<IEInfo>>
    {
        public GeneralElementSchema<IEInfo> Provide()
        {
            return new GeneralElementSchema<IEInfo>(new Guid("5977B3DA-34ED-4EE0-B5E0-739E50DEF439"),
                "Ixsato_Details_InsertedDetail_Schema",
                "Schema for persisting inserted details information on linked files",
                "InsertedDetailInformation");
        }
    }

    public class LinkedSmartDetailInfoProvider : InfoFromExtendedDataSchemaProvider<IEInfo>, IValueSetter<Element, IEInfo>
    {
        public LinkedSmartDetailInfoProvider() : base(new LinkedHostSchemaProvider())
        {
        }

        /// <summary>
        /// Returns true whether or not a schema provider was there to save with.
        /// </summary>
        public bool SetValue(Element element, IEInfo info)
        {
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }
    }
}
