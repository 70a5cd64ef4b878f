/*
 * Places spot elevations at the lowest and highest faces of the main element in every
 * front-elevation view of the list. The placed dimensions are added to each view's persisted
 * dimension data. Failures are traced per view, and processing continues with the next view.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.Persistance;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    public class SpotElevationManager
    {
        private readonly List<View> _views;
        private readonly Element _mainElement;

        public SpotElevationManager(List<View> views,  Element mainElement)
        {
            _mainElement = mainElement;
            _views = views;
        }

        public void Place()
        {
            // Only views whose assembly view type is ElevationFront are processed; all others are
            // ignored.
            foreach (var view in _views.FindAll(x =>
                         AssemblyViewConfigItem.GetViewType(x) ==
                         RevitAssemblyViewType.ElevationFront))
            {
                try
                {
                    // Leader offset is the default linear dimension type's snap distance × view
                    // scale × 1.5 / 2. A snap distance of 0.01 ft at scale 50 gives 0.01 × 50 ×
                    // 0.75 = 0.375 ft.
                    var diimensionLeaderDistance = DimensionUtils.GetDimensionSnapDistance(DimensionUtils.GetDefaultLinearDimensionType(view.Document)) * view.Scale *
                                                   1.5 / 2;
                    var sp = new SpotElevationPlacer(view, _mainElement, diimensionLeaderDistance);
                    var list = sp.PlaceSpotElevationOnTopAndBottom();
                    // View data is touched and persisted only when at least one spot elevation was
                    // created.
                    if (list.Any())
                    {
                        var vd = ViewDimensions.GetViewDimensions(view);
                        list.ForEach(x =>
                        {
                            vd.SpotDimensions.SpotDimensions.Add(new SpotDimensionInstance()
                            {
                                SpotDimension = new PersistableElement(x)
                            });
                        });
                        vd.Persist(view);
                    }
                }
                catch (System.Exception ex)
                {
                    // The error and view name go to the trace output, and the loop moves on.
                    System.Diagnostics.Trace.TraceError("Spot elevation placement failed in view " + view.Name + ": " + ex);
                }
            }
        }
    }
}
