/*
 * The stored definition of a custom framing join: its name and id in the join database, the
 * identity that files it under a folder (stud type, draw direction, join type), and its items,
 * each a member group with its type. Beam counts and the first item's symbol are read from the
 * items in their order.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Configuration;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public class CustomConnectionBaseBase : BindableBase, IXmlConfiguration
    {
        private string _configurationName = CustomConnectionBase.EmptyConfigurationName;
        private string _guid = Guid.NewGuid().ToString();
        private ObservableCollectionEx<CustomJoinItemWithType> _items = new ObservableCollectionEx<CustomJoinItemWithType>();

        /// <summary>
        /// Set by the settings screen: raised when the list of configurations it shows must be read again.
        /// </summary>
        [XmlIgnore]
        public WeakAction RaiseConfigurationListChangedEvent;

        [XmlIgnore]
        public IEventAggregator _eventAggregator;

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { SetProperty(ref _configurationName, value); }
        }

        public string GUID
        {
            get { return _guid; }
            set { SetProperty(ref _guid, value); }
        }

        public bool IsPedefinedConfig { get; set; }

        public CustomJoinTypeIdentity Identity { get; set; } = new CustomJoinTypeIdentity();

        /// <summary>
        /// Set while the join follows its configuration in the join database: a change there is taken over.
        /// </summary>
        public bool LinkWithConfiguration { get; set; }

        [XmlIgnore]
        public bool IsConfigurationTypesValid { get; set; } = true;

        public ObservableCollectionEx<CustomJoinItemWithType> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        /// <summary>
        /// All members the join places: the sum of its items' counts.
        /// </summary>
        public int GetTotalBeamCount()
        {
            return Items?.Sum(x => x.JoinItemDefinition?.Count ?? 0) ?? 0;
        }

        public FamilySymbol GetFirstSymbol(Document doc, double coreLayerWidth)
        {
            return Items?.FirstOrDefault()?.TypeDefinition?.GetSymbol(doc, coreLayerWidth);
        }

        /// <summary>
        /// The symbol of the first item that places members at all.
        /// </summary>
        public FamilySymbol GetFirstSymbolWithCount(Document doc, double coreLayerWidth)
        {
            return Items?.FirstOrDefault(x => x.JoinItemDefinition?.Count > 0)?.TypeDefinition?.GetSymbol(doc, coreLayerWidth);
        }

        /// <summary>
        /// How wide the first placing item stands along the frame: its width, or its depth when it is
        /// turned by 90 degrees.
        /// </summary>
        public double GetFirstItemSideWidth(Document doc, double coreLayerWidth)
        {
            return Items?.FirstOrDefault(x => x.JoinItemDefinition?.Count > 0)?.GetItemSideWidth(doc, coreLayerWidth) ?? 0;
        }
    }
}
