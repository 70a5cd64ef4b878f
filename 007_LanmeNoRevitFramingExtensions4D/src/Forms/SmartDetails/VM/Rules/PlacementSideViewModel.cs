/*
 * Presents six faces as a checkbox list and mirrors the ticked ones into the XAxisSettings model's
 * Sides.PlacementSides. Refresh builds the items, ticks the ones found in the model, hooks each
 * item's change event, and then writes the selection back; each later tick goes through
 * IsSelectedChanged to UpateModel. Before storing, complete pairs are folded into combined values
 * such as StartAndEnd. The category set through SetConfigurationCategory drives labels, tooltips
 * and image paths, and setting it rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class PlacementSideViewModel : MultiSelectItemsWithColumnCaptions<Location>
    {
        /// <summary>
        /// Settings object shared with the caller; only its Sides.PlacementSides list is read and
        /// replaced here.
        /// </summary>
        private readonly XAxisSettings _model;
        /// <summary>
        /// Holds the enum default until SetConfigurationCategory sets it; any category not listed
        /// in SetTooltips, GetDisplayName or GetBasePath gets no tooltips, the general face names
        /// and the root image folder.
        /// </summary>
        private BuiltInCategory _bicOfConfiguration;

        public PlacementSideViewModel(XAxisSettings model)
        {
            _model = model;
            DisplayColumnCaption = Localization.GetString("labelFace");
            SelectColumnCaption = string.Empty;
            // Builds Items at once with the default category, so the view model has a list before
            // SetConfigurationCategory is called.
            Refresh();
        }

        /// <summary>
        /// Rebuilds the whole list from the model each time; the constructor and
        /// SetConfigurationCategory both call it.
        /// </summary>
        public void Refresh()
        {
            // Every item starts unticked; selection comes only from the model in the next step.
            var items = GetAvailablePlacementSides()
                .Select(placementSide =>
                    new MultiSelectItemModel<Location>(
                        false,
                        GetDisplayName(placementSide),
                        placementSide
                    )
                ).ToList();

            // A stored value is passed through GetLocationOrLocations, and each location it
            // returns is ticked if it matches one of the six items; others are skipped. Ticks are
            // set before handlers are attached, so this does not call UpateModel once per item.
            _model.Sides.PlacementSides.ForEachExt(placementSide =>
            {
                foreach (var ps in placementSide.GetLocationOrLocations())
                {
                    var item1 = items.FirstOrDefault(x => x.Item == ps);
                    if (item1 != null)
                        item1.IsSelected = true;
                }
            });

            items.ForEachExt(item =>
            {
                // Hooks IsSelectedChanged through EventHandlerUtils.MakeWeakSpecial, passing a
                // lambda that unsubscribes the returned handler; from here on, ticking any item
                // rewrites the model.
                item.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                    IsSelectedChanged, h => item.PropertyChanged -= h);
            });

            SetTooltips(items);
            this.Items = null;
            Items = items;
            // Writes the compacted selection back so the model matches the list; a model holding
            // [Start, End] ticks both items and is stored as [StartAndEnd].
            UpateModel();
        }

        private void SetTooltips(List<MultiSelectItemModel<Location>> items)
        {
            // Builds a key suffix from the category; for example OST_Walls with the Left item
            // yields the key LeftRightCurtainPanelsPartsWalls.
            var configuration = "";
            if (_bicOfConfiguration == BuiltInCategory.OST_CurtainWallPanels || _bicOfConfiguration == BuiltInCategory.OST_Parts ||
                _bicOfConfiguration == BuiltInCategory.OST_Walls)
                configuration = "CurtainPanelsPartsWalls";
            if (_bicOfConfiguration == BuiltInCategory.OST_GenericModel || _bicOfConfiguration == BuiltInCategory.OST_StructuralFraming)
                configuration = "GenericModelsStrFraming";
            if (_bicOfConfiguration == BuiltInCategory.OST_StructuralColumns)
                configuration = "StrColumns";
            if (_bicOfConfiguration == BuiltInCategory.OST_Floors || _bicOfConfiguration == BuiltInCategory.OST_Roofs || _bicOfConfiguration == BuiltInCategory.OST_StructuralFoundation)
                configuration = "FloorsRoofsStrFound";

            // Categories outside the four groups leave every TooltipKey unset.
            if (string.IsNullOrEmpty(configuration))
                return;

            // Each of the six locations falls into exactly one of the three pairs, so every item
            // gets a key here.
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];

                if (item.Item == Location.Start || item.Item == Location.End)
                    item.TooltipKey = "StartEnd" + configuration;
                if (item.Item == Location.Left || item.Item == Location.Right)
                    item.TooltipKey = "LeftRight" + configuration;
                if (item.Item == Location.Top || item.Item == Location.Bottom)
                    item.TooltipKey = "TopBottom" + configuration;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetDisplayName(Location placementSide)
        {
            // Only walls and curtain wall panels relabel Left and Right as interior and exterior;
            // every other face and category uses the location's own multilanguage text.
            if (_bicOfConfiguration == BuiltInCategory.OST_Walls || _bicOfConfiguration == BuiltInCategory.OST_CurtainWallPanels)
            {
                if (placementSide == Location.Left) return Localization.GetString("labelInterior");
                if (placementSide == Location.Right) return Localization.GetString("labelExterior");
            }
            return placementSide.GetMultilanguageString();
        }

        private void IsSelectedChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to IsSelected; other property notifications and a null args object are
            // ignored.
            if (e?.PropertyName == nameof(MultiSelectItemModel<Location>.IsSelected))
            {
                UpateModel();
            }
        }

        private void UpateModel()
        {
            // Ticked items are read in list order: Top, Bottom, Left, Right, Start, End.
            var placementSides = Items.Where(x => x.IsSelected).Select(x => x.Item).ToList();

            placementSides = CompactToDoubleSidedLocations(placementSides);

            // Replaces the model list only when count or contents differ, so an unchanged
            // selection keeps the existing list instance; [Left] against [Left] is kept, [Left]
            // against [Right] is replaced.
            if (placementSides.Count != _model.Sides.PlacementSides.Count ||
                !placementSides.All(c => _model.Sides.PlacementSides.Contains(c)))
            {
                _model.Sides.PlacementSides = placementSides;
            }

            // Visibility notifications are raised even when the model list was kept.
            UpdateVisibility();
        }

        /// <summary>
        /// Changes and returns the same list: each pair present in full is removed and its combined
        /// value appended at the end, so [Top, Start, End] becomes [Top, StartAndEnd]. A lone
        /// member of a pair stays as it is.
        /// </summary>
        private List<Location> CompactToDoubleSidedLocations(List<Location> placementSides)
        {
            if (placementSides.Contains(Location.Start) && placementSides.Contains(Location.End))
            {
                placementSides.Remove(Location.Start);
                placementSides.Remove(Location.End);
                placementSides.Add(Location.StartAndEnd);
            }

            if (placementSides.Contains(Location.Left) && placementSides.Contains(Location.Right))
            {
                placementSides.Remove(Location.Left);
                placementSides.Remove(Location.Right);
                placementSides.Add(Location.LeftAndRight);
            }

            if (placementSides.Contains(Location.Top) && placementSides.Contains(Location.Bottom))
            {
                placementSides.Remove(Location.Top);
                placementSides.Remove(Location.Bottom);
                placementSides.Add(Location.TopAndBottom);
            }

            return placementSides;
        }


        /// <summary>
        /// A fixed set of six, in the order Refresh gives to the items.
        /// </summary>
        private IEnumerable<Location> GetAvailablePlacementSides()
        {
            return new List<Location> { Location.Top, Location.Bottom, Location.Left, Location.Right, Location.Start, Location.End };
        }

        /// <summary>
        /// Tells the view to reread the six visibility properties, which are computed from the
        /// model on every read.
        /// </summary>
        private void UpdateVisibility()
        {
            OnPropertyChanged(nameof(TopVisibility));
            OnPropertyChanged(nameof(BottomVisibility));
            OnPropertyChanged(nameof(StartVisibility));
            OnPropertyChanged(nameof(EndVisibility));
            OnPropertyChanged(nameof(BackVisibility));
            OnPropertyChanged(nameof(FrontVisibility));
        }

        /// <summary>
        /// Each face is shown when the model holds it on its own or through its combined value.
        /// </summary>
        public Visibility TopVisibility => _model.Sides.PlacementSides.Any(x => x == Location.Top || x == Location.TopAndBottom) ? Visibility.Visible : Visibility.Collapsed;
        public Visibility BottomVisibility => _model.Sides.PlacementSides.Any(x => x == Location.Bottom || x == Location.TopAndBottom) ? Visibility.Visible : Visibility.Collapsed;
        public Visibility StartVisibility => _model.Sides.PlacementSides.Any(x => x == Location.Start || x == Location.StartAndEnd) ? Visibility.Visible : Visibility.Collapsed;
        public Visibility EndVisibility => _model.Sides.PlacementSides.Any(x => x == Location.End || x == Location.StartAndEnd) ? Visibility.Visible : Visibility.Collapsed;
        /// <summary>
        /// BackVisibility follows Left and FrontVisibility follows Right.
        /// </summary>
        public Visibility BackVisibility => _model.Sides.PlacementSides.Any(x => x == Location.Left || x == Location.LeftAndRight) ? Visibility.Visible : Visibility.Collapsed;
        public Visibility FrontVisibility => _model.Sides.PlacementSides.Any(x => x == Location.Right || x == Location.LeftAndRight) ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Returns the pack URI folder for the category's images; walls, curtain panels, parts and
        /// any unlisted category get the PlacementSides root with no subfolder, while OST_Floors
        /// adds PlaneBased.
        /// </summary>
        private string GetBasePath()
        {
            string basePath = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\PlacementSides\\";
            switch (_bicOfConfiguration)
            {
                case BuiltInCategory.OST_StructuralColumns:
                    basePath += @"Columns\";
                    break;
                case BuiltInCategory.OST_GenericModel:
                case BuiltInCategory.OST_StructuralFraming:
                    basePath += @"LineBased\";
                    break;
                case BuiltInCategory.OST_StructuralFoundation:
                case BuiltInCategory.OST_Roofs:
                case BuiltInCategory.OST_Floors:
                    basePath += @"PlaneBased\";
                    break;
            }
            return basePath;
        }


        /// <summary>
        /// Each path is rebuilt on every read, so it follows the current category; Top returns the
        /// folder from GetBasePath plus Top.png.
        /// </summary>
        public string None => GetBasePath() + "None.png";
        public string Top => GetBasePath() + "Top.png";
        public string Bottom => GetBasePath() + "Bottom.png";
        public string Left => GetBasePath() + "Left.png";
        public string Right => GetBasePath() + "Right.png";
        public string Start => GetBasePath() + "Start.png";
        public string End => GetBasePath() + "End.png";
        public string Front => GetBasePath() + "Front.png";
        public string Back => GetBasePath() + "Back.png";

        /// <summary>
        /// Stores the category and rebuilds the items, which reselects them from the model and
        /// recomputes names and tooltips.
        /// </summary>
        public void SetConfigurationCategory(BuiltInCategory builtInCategoryOfConfiguration)
        {
            _bicOfConfiguration = builtInCategoryOfConfiguration;
            Refresh();
        }
    }
}
