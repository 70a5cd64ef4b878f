/*
 * A custom framing join as a frame configuration holds it: its definition (the items and types it
 * places), the data its settings screen shows, and the preview image. The definition may follow a
 * configuration of the join database (LinkWithConfiguration): then a changed configuration there
 * is taken over by UpdateFromDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using System.Xml.Serialization;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public partial class CustomConnectionBase
    {
        /// <summary>
        /// The name of a join that no configuration of the database stands behind.
        /// </summary>
        public const string EmptyConfigurationName = "";

        public CustomConnectionBaseBase Definition { get; set; } = new CustomConnectionBaseBase();

        [XmlIgnore]
        public CustomConnectionBaseUiData UiData { get; set; } = new CustomConnectionBaseUiData();

        [XmlIgnore]
        public ComboBoxRevitVM ComboBoxRevitVMDataContext { get; set; }

        [XmlIgnore]
        public PreviewImageVm PreviewImageVm { get; set; }

        [XmlIgnore]
        public SymbolicOpeningPreviewManager SymbolicOpeningPreviewManager { get; set; }

        /// <summary>
        /// A join of one member of the type the settings name, centred, turned as they say.
        /// </summary>
        public static CustomConnectionBase CreateSingleItemCustomConnection(CommonTypeInfoBase typeInfo)
        {
            var connection = new CustomConnectionBase();
            var item = new CustomJoinItemWithType();
            item.JoinItemDefinition.Position = JoinItemPossition.Center;
            item.JoinItemDefinition.Count = 1;
            item.JoinItemDefinition.Rotate180 = typeInfo.Rotate180;
            item.JoinItemDefinition.DepthByLayer = typeInfo.UseCoreData;
            item.TypeDefinition = new SerializedTypeByDepth(typeInfo);
            connection.Definition.Items.Add(item);
            return connection;
        }

        public bool HasDefinedBeams()
        {
            return Definition?.GetTotalBeamCount() > 0;
        }

        /// <summary>
        /// The footprint of the join's members laid out (as CustomJoinAnalyzer.AnalyzeT does) on the
        /// frame at point: along the frame and across its layer; null when the join places none.
        /// </summary>
        public OrientedXYZBox GetBox(TotalFrame frame, Document doc, XYZ point)
        {
            var fv = frame.CommonWallFrameInfo.FrameV;
            var analyzer = new CustomJoinAnalyzer(this, frame.GetCurrentLayerWidth(), doc,
                familySymbolAndDimensionProvider: frame.GetIFamilySymbolAndDimensionDataProvider());
            List<CustomJoinItemAnalyzed> items = analyzer.AnalyzeT(point, fv.LeftToRight, fv.Normal, fv.Normal);
            if (!items.Any())
            {
                return null;
            }
            XYZ x = fv.LeftToRight.Normalize();
            XYZ y = fv.Normal.Normalize();
            double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
            foreach (var item in items)
            {
                double halfX = analyzer.GetDimensionInXAxis(item.Item, item.Symbol) / 2;
                double halfY = (item.Item.JoinItemDefinition.Rotate90 ? item.Symbol.B : item.Symbol.H) / 2;
                double centreX = item.TranslationFromZeroXAxis.DotProduct(x);
                double centreY = item.TranslationFromXAxisToYAxis.DotProduct(y);
                minX = Math.Min(minX, centreX - halfX);
                maxX = Math.Max(maxX, centreX + halfX);
                minY = Math.Min(minY, centreY - halfY);
                maxY = Math.Max(maxY, centreY + halfY);
            }
            return new OrientedXYZBox(point + x * minX + y * minY, point + x * maxX + y * minY,
                point + x * maxX + y * maxY, point + x * minX + y * maxY, y, x);
        }

        /// <summary>
        /// How wide the join's members are laid out along the frame (the extent of GetBox along the frame's
        /// left-to-right direction); 0 when it places none.
        /// </summary>
        public double GetWidth(TotalFrame frame, Document doc)
        {
            var box = GetBox(frame, doc, XYZ.Zero);
            if (box == null)
            {
                return 0;
            }
            XYZ x = frame.CommonWallFrameInfo.FrameV.LeftToRight.Normalize();
            var along = box.GetCorners().Select(p => p.DotProduct(x)).ToList();
            return along.Max() - along.Min();
        }

        /// <summary>
        /// Leaves the join in place but lets it place no member.
        /// </summary>
        public void NullifyBeamCount()
        {
            foreach (var item in Definition.Items)
            {
                item.JoinItemDefinition.Count = 0;
            }
        }

        /// <summary>
        /// Takes over a changed configuration of the join database if this join follows it (same name,
        /// filed under the same identity). Returns whether it did.
        /// </summary>
        public bool UpdateFromDatabase(CustomConnectionBaseBase joinInDatabase)
        {
            if (joinInDatabase == null || Definition == null || !Definition.LinkWithConfiguration ||
                joinInDatabase.ConfigurationName != Definition.ConfigurationName ||
                CustomJoinVmRepository.GetConfigurationFolderName(joinInDatabase.Identity) != CustomJoinVmRepository.GetConfigurationFolderName(Definition.Identity))
            {
                return false;
            }
            AssignConfigurationFromDatabase(ObjectCopier.CloneXML(joinInDatabase), Definition._eventAggregator);
            return true;
        }

        /// <summary>
        /// Puts the items and name of a database configuration in place of this join's, keeping its
        /// identity, its link and what the settings screen set on it.
        /// </summary>
        public void AssignConfigurationFromDatabase(CustomConnectionBaseBase joinInDatabase, IEventAggregator eventAggregator)
        {
            var old = Definition;
            Definition = joinInDatabase;
            Definition.Identity = old.Identity;
            Definition.LinkWithConfiguration = old.LinkWithConfiguration;
            Definition.RaiseConfigurationListChangedEvent = old.RaiseConfigurationListChangedEvent;
            Definition._eventAggregator = eventAggregator;
            if (ComboBoxRevitVMDataContext != null)
            {
                foreach (var item in Definition.Items.Where(x => x.TypeDefinition != null))
                {
                    item.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(ComboBoxRevitVMDataContext.Items, item.TypeDefinition.TypeUID);
                }
            }
            if (UiData?.PreviewData != null)
            {
                UiData.PreviewData.Items = new Wpf.Extensions.ObservableCollections.ObservableCollectionEx<ViewModel.ItemInJoinVm>(Definition.Items.Select(x => x.JoinItemDefinition));
            }
        }
    }
}
