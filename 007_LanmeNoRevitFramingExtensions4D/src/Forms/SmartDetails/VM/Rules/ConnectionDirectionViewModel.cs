/*
 * Presents the connection directions allowed for a connection-type settings object as a
 * multi-select list and writes the user's choice back to that object. Refresh builds the list from
 * every enum value that passes the allowance checks. It pre-selects what the model already stores,
 * subscribes to each item's changes, relabels Left/Right for walls and then syncs the model. Each
 * later IsSelected change runs UpdateModel. UpdateModel merges opposite pairs into their combined
 * values and replaces the model's list only when its contents differ. No write happens while the
 * configuration category is INVALID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using Autodesk.Revit.DB;
using Ac.Mui;
using EventHandlerUtils = LanmeNo.Wpf.Extensions.EventsHandlers.EventHandlerUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    using WorkShop;
    public class ConnectionDirectionViewModel : MultiSelectItemsWithColumnCaptions<ConnectionDirection>
    {
        #region Fields
        private readonly ConnTypeSettings _model;
        
        public Visibility Visible => _model.ConnectionType.IsValidConnection() ? Visibility.Visible : Visibility.Collapsed;

        #endregion

        #region Constructor

        public ConnectionDirectionViewModel(ConnTypeSettings model, BuiltInCategory bicOfConfiguration = BuiltInCategory.INVALID)
        {
            // The category must be assigned before Refresh, since both the available items and the
            // wall relabelling read it.
            _model = model;
            _bicOfConfiguration = bicOfConfiguration;
            DisplayColumnCaption = Localization.GetString("labelConnectRule");
            SelectColumnCaption = string.Empty;
            Refresh();
        }

        #endregion

        #region Multiple connections

        public bool IsMultipleConnectionsActive()
        {
            return _model.ConnectionType.IsLtJoins();
        }

        #endregion

        #region UI things

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Refresh()
        {
            var items = GetAvailableItems()
                .Select(
                    placementSide => new MultiSelectItemModel<ConnectionDirection>(
                        false,
                        MultilangEnumerationConv.GetMultilanguageString(placementSide),
                        placementSide
                    )
                )
                .OrderBy(x => x.DisplayName)
                .ToList();

            // A stored location with no matching available item is ignored, so directions no
            // longer allowed simply drop out of the selection.
            _model.ConnectionDirections.Directions.ForEachExt(
                direction =>
                {
                    foreach (var directionModel in direction.GetLocationOrLocations())
                    {
                        var item = items.FirstOrDefault(x => x.Item == directionModel);
                        if (item != null)
                            item.IsSelected = true;
                    }
                }
            );

            // Handlers are attached only after pre-selection, so the IsSelected assignments above
            // do not trigger UpdateModel once per item.
            items.ForEachExt(
                item => item.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<System.ComponentModel.PropertyChangedEventHandler>(
                    IsSelectedChanged,
                    h => item.PropertyChanged -= h
                )
            );

            Items = null;
            Items = items;

            // Relabelling happens after the sort, so the wall list keeps the order of the original
            // localized names.
            if (_bicOfConfiguration == BuiltInCategory.OST_Walls)
            {
                if (Items.FirstOrDefault(x => x.Item == ConnectionDirection.Left) != null)
                    Items.FirstOrDefault(x => x.Item == ConnectionDirection.Left).DisplayName = Ac.Mui.Localization.GetString("labelInterior");
                if (Items.FirstOrDefault(x => x.Item == ConnectionDirection.Right) != null)
                    Items.Where(x => x.Item == ConnectionDirection.Right).FirstOrDefault().DisplayName = Ac.Mui.Localization.GetString("labelExterior");
            }
            // This pushes the merged selection back once. For example, a model holding Start and
            // End separately ends up holding StartAndEnd.
            UpdateModel();
        }

        private void IsSelectedChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes, such as the DisplayName set for walls, are filtered out
            // here.
            if (e?.PropertyName == nameof(MultiSelectItemModel<ConnectionDirection>.IsSelected))
            {
                UpdateModel();
            }
        }

        private void UpdateModel()
        {
            // With no configuration category the view stays read-only towards the model.
            if (_bicOfConfiguration != BuiltInCategory.INVALID)
            {
                var directions = (from item in Items where item.IsSelected select item.Item).ToList();
                directions = CompactToDoubleSidedLocations(directions);
                // The comparison ignores order. A selection of Left and Right compacts to
                // [LeftAndRight], and a model already holding LeftAndRight is left untouched.
                if (directions.Count != _model.ConnectionDirections.Directions.Count
                    || !directions.All(c => _model.ConnectionDirections.Directions.Contains(c)))
                {
                    _model.ConnectionDirections.Directions = directions;
                }
            }
        }

        /// <summary>
        /// Change opposite faces (Left-Right , Top-Bottom, Start-End) to double sided locations ( StartAndEnd, LeftAndRight, TopAndBottom)
        /// so location could be visualised in 3B correctly
        /// </summary>
        private List<ConnectionDirection> CompactToDoubleSidedLocations(List<ConnectionDirection> directions)
        {
            // The list is changed in place and returned. Each combined value is appended at the
            // end, so [Start, Left, End] becomes [Left, StartAndEnd].
            if( directions.Contains(ConnectionDirection.Start) && directions.Contains(ConnectionDirection.End) )
            {
                directions.Remove(ConnectionDirection.Start);
                directions.Remove(ConnectionDirection.End);
                directions.Add(ConnectionDirection.StartAndEnd);
            }
            if (directions.Contains(ConnectionDirection.Left) && directions.Contains(ConnectionDirection.Right))
            {
                directions.Remove(ConnectionDirection.Left);
                directions.Remove(ConnectionDirection.Right);
                directions.Add(ConnectionDirection.LeftAndRight);
            }
            if (directions.Contains(ConnectionDirection.Top) && directions.Contains(ConnectionDirection.Bottom))
            {
                directions.Remove(ConnectionDirection.Top);
                directions.Remove(ConnectionDirection.Bottom);
                directions.Add(ConnectionDirection.TopAndBottom);
            }
            // The own-faces pair is merged the same way.
            if (directions.Contains(ConnectionDirection.BottomOwnFaces) && directions.Contains(ConnectionDirection.TopOwnFaces))
            {
                directions.Remove(ConnectionDirection.TopOwnFaces);
                directions.Remove(ConnectionDirection.BottomOwnFaces);
                directions.Add(ConnectionDirection.TopAndBottomOwnFaces);
            }

            return directions;
        }

        /// <summary>
        /// After rebuilding, an empty model gets a default selection: the item equal to the model's
        /// single ConnectionDirection, otherwise the first item. Setting IsSelected fires the
        /// handler, so the default is written through UpdateModel. If there are no items, nothing
        /// is selected.
        /// </summary>
        public void AvailableDirectionsChanged()
        {
            Refresh();
            if (!_model.ConnectionDirections.Directions.Any())
            {
                var item = Items.FirstOrDefault(x => x.Item == _model.ConnectionDirection) ?? Items.FirstOrDefault();
                if(item != null)
                    item.IsSelected = true;
            }
        }

        /// <summary>
        /// The iteration is lazy and runs when Refresh calls ToList. Double-sided values are
        /// offered only for the TopAndBottomFaces and StartAndEndFaces connection types.
        /// </summary>
        private IEnumerable<ConnectionDirection> GetAvailableItems()
        {
            foreach (ConnectionDirection direction in Enum.GetValues(typeof(ConnectionDirection)))
            {
                if (direction.IsConnectionRuleAllowed(_model, _bicOfConfiguration))
                {
                    if (!direction.IsDoubleSidedDirection() || _model.ConnectionType == ConnectionType.TopAndBottomFaces || _model.ConnectionType == ConnectionType.StartAndEndFaces)
                    {
                        yield return direction;
                    }
                }
            }
        }

        #endregion

        #region interface 

        /// <summary>
        /// Changing the category rebuilds the list, because which directions are allowed depends on
        /// it.
        /// </summary>
        public void SetConfigurationCategory(BuiltInCategory builtInCategoryOfConfiguration)
        {
            _bicOfConfiguration = builtInCategoryOfConfiguration;
            AvailableDirectionsChanged();
        }

        #endregion

        #region piping
        private BuiltInCategory _bicOfConfiguration = BuiltInCategory.INVALID;
        public BuiltInCategory GetBuiltInCategory() => _bicOfConfiguration;

        #endregion
    }
}
