/*
 * Moves assembly section views along their view direction so that the offset between a center
 * point and the view origin matches the offset in the corresponding view of a template assembly.
 * The template assembly is the owner of the first sheet produced by the configuration's sheet
 * config items (GetAnyTemplateSheet, then GetTemplateAssembly). The instance Align gathers section
 * B, section A and elevation plan views, uses the assemblies' location points as centers, and
 * matches views with UniqueComparer.IsEqual. The static Align does the geometry and moves the
 * view's first viewer element, which changes the document, so a transaction must be open on it.
 */
using System.Collections.Generic;
using System.Linq;

using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies;

using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services
{
    public class AlignViewsByTemplateAssembly
    {
        public void Align(List<View> assViews, DefaultWorkShopmanager dConfig, AssemblyInstance currentAssembly)
        {
            Document doc = currentAssembly.Document;
            // Any exception here ends alignment for all remaining views without reporting it.
            try
            {
                AssemblyInstanceViews assemblyViews = new AssemblyInstanceViews(assViews);
                var allAssemblyAlignedViews = assemblyViews.ViewSectionB.Concat(assemblyViews.ViewSectionA).Concat(assemblyViews.ElevationPlan);
                AssemblyInstance templateAssembly = GetTemplateAssembly(dConfig, doc);
                if (templateAssembly != null)
                {
                    // Location points of the two assemblies act as the centers from which each
                    // origin offset is measured.
                    XYZ templateCenterPoint = LocationUtils.GetLocationPointPoint(templateAssembly);
                    XYZ currentCenterPoint = LocationUtils.GetLocationPointPoint(currentAssembly);
                    List<View> allViewsOfTemplateHost = CollectorUtils.GetAllAssemblyViews(templateAssembly);
                    // Every gathered view is cast to ViewSection; Find below returns null for a
                    // view with no template match, and the static Align then does nothing.
                    foreach (ViewSection view in allAssemblyAlignedViews)
                    {
                        View templateView = allViewsOfTemplateHost.Find(x => UniqueComparer.IsEqual(x, view));
                        Align(view, templateView, currentCenterPoint, templateCenterPoint, doc);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Aligns views
        /// </summary>
        public static void Align(View view, View templateView, XYZ currentCenterPoint, XYZ templateCenterPoint, Document doc)
        {
            // A null template view makes this a no-op.
            if (templateView != null)
            {
                // Both planes share the view direction as normal, so the distance between them is
                // the origin's offset from the center along that direction. The branches below
                // combine these distances as magnitudes and take the side from the booleans that
                // follow.
                Plane templatePlane = PlaneUtils.NewPlane(templateView.ViewDirection, templateCenterPoint);
                Plane templateOriginPlane = PlaneUtils.NewPlane(templateView.ViewDirection, templateView.Origin);
                double templateDistanceBetweenCenterPointAndOrigin = PlaneUtils.GetDistanceBetweenPlanes(templatePlane, templateOriginPlane);

                Plane currentPlane = PlaneUtils.NewPlane(view.ViewDirection, currentCenterPoint);
                Plane currentOriginPlane = PlaneUtils.NewPlane(view.ViewDirection, view.Origin);
                double currentDistanceBetweenCenterPointAndOrigin = PlaneUtils.GetDistanceBetweenPlanes(currentPlane, currentOriginPlane);

                bool isTemplateCenterOriginVectorEqualViewDirection = templateView.ViewDirection.IsVectorsEqual(PlaneUtils.GetVectorBetweenPlanes(templatePlane, templateOriginPlane));
                // The current check also accepts a zero vector, so an origin lying on the center
                // plane counts as being on the view-direction side; the template check does not
                // accept zero.
                bool isCurrentCenterOriginVectorEqualViewDirection = view.ViewDirection.IsVectorsEqualOrZero(PlaneUtils.GetVectorBetweenPlanes(currentPlane, currentOriginPlane));

                // Views move only when the origin sits on a different side than in the template,
                // or at a different distance within DoubleUtilities tolerance.
                if (isCurrentCenterOriginVectorEqualViewDirection != isTemplateCenterOriginVectorEqualViewDirection ||
                    !DoubleUtilities.IsDoublesEqual(templateDistanceBetweenCenterPointAndOrigin, currentDistanceBetweenCenterPointAndOrigin))
                {
                    double tempDistance = 0;
                    XYZ currentDir = view.ViewDirection;
                    //to up
                    if (isCurrentCenterOriginVectorEqualViewDirection)
                    {
                        if (isTemplateCenterOriginVectorEqualViewDirection)
                        {
                            tempDistance = templateDistanceBetweenCenterPointAndOrigin - currentDistanceBetweenCenterPointAndOrigin;//(x < y)
                        }
                        else
                        {
                            tempDistance = -(templateDistanceBetweenCenterPointAndOrigin + currentDistanceBetweenCenterPointAndOrigin);//c < -b| -b > -a 
                        }
                    }
                    //to down
                    else
                    {
                        // Distances are now applied along the reversed direction. Example: current
                        // at -3 and template at +5 gives -(5+3) = -8 along -direction, carrying
                        // the origin to +5. With the template at -5, the shift is 5-3 = 2 along
                        // -direction, giving -5.
                        currentDir = view.ViewDirection.Negate();

                        if (isTemplateCenterOriginVectorEqualViewDirection)
                        {
                            tempDistance = -(templateDistanceBetweenCenterPointAndOrigin + currentDistanceBetweenCenterPointAndOrigin);//-x > -y 
                        }
                        else
                        {
                            tempDistance = templateDistanceBetweenCenterPointAndOrigin - currentDistanceBetweenCenterPointAndOrigin;//-y < x ^ -x < y 
                        }
                    }
                    // The view is repositioned by moving its viewer element; only the first viewer
                    // is moved, and with no viewer nothing moves.
                    var viewers = ViewSectionHidingUtils.GetAllViewersFromView(view);
                    if (viewers.Count > 0)
                    {
                        ElementTransformUtils.MoveElement(doc, viewers[0].Id, currentDir * tempDistance);
                    }
                }
            }
        }
        ///Get Any Template sheet
        public static ViewSheet GetAnyTemplateSheet(DefaultWorkShopmanager dConfig, Document doc)
        {
            ViewSheet resultSheet = null;
            // Only sheet config items that have a view template are tried, in config order; the
            // first non-null sheet wins, and null is returned when none resolves.
            foreach (AssemblyViewConfigItem item in dConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Where(x => x is AssemblyViewSheetConfigItem))
            {
                if (item.ViewTemplate != null)
                {
                    resultSheet = SheetTemplateDecorator.GetSheetTemplate(item, doc, null);
                    if (resultSheet != null)
                    {
                        break;
                    }
                }
            }
            return resultSheet;
        }
        
        /// Gets the template assemply.
        
        public static AssemblyInstance GetTemplateAssembly(DefaultWorkShopmanager dConfig, Document doc)
        {
            AssemblyInstance templateAssembly = null;
            ViewSheet templateSheet = GetAnyTemplateSheet(dConfig, doc);
            if (templateSheet != null)
            {
                // The assembly comes from the sheet through GetAssemblyFromElement and may be
                // null.
                templateAssembly = templateSheet.GetAssemblyFromElement();
            }
            return templateAssembly;
        }
    }
}
