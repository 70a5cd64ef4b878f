/*
 * The gravity point of one element, with the elements it hosts (rebars among them), worked out
 * without inserting anything: the centre of the masses that can be counted, and for each element
 * whose mass can't be had, an error naming what it lacked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Infrastructure.Common;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.Extentions.GravityPoint
{
    public partial class GravityPointManager
    {
        private Func<Element, List<Solid>> _rebarSolidProvider;

        /// <summary>A manager that only calculates points (CalculateGravityPoint) and inserts none.</summary>
        public GravityPointManager()
        {
        }

        /// <summary>
        /// Where rebar solids are read from (rebars have none in the model unless a view shows them
        /// solid): the provider gives an element's solids, or null to read them from the model.
        /// </summary>
        public void SetRebarSolidProvider(Func<Element, List<Solid>> rebarSolidProvider)
        {
            _rebarSolidProvider = rebarSolidProvider;
        }

        /// <summary>
        /// The centre of mass of the element, with the elements it hosts when withHostedElements,
        /// counting only the elements the filter allows. Each element whose mass can't be had is
        /// added to errors and left out. Null when the element itself can't be counted or nothing
        /// is. When a rebar solid provider is set, the running transaction is committed and started
        /// again first, so that the rebars shown solid are regenerated before their solids are read.
        /// </summary>
        public GravityPointResult CalculateGravityPoint(Document document, ITransaction transaction, bool withHostedElements, Element element,
            ref List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>> errors, Func<Element, bool> filter)
        {
            errors ??= new List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>();
            if (element == null)
            {
                return null;
            }
            if (_rebarSolidProvider != null)
            {
                if (transaction != null)
                {
                    transaction.Commit();
                    transaction.Start();
                }
                else
                {
                    document.Regenerate();
                }
            }

            var elements = new List<Element> { element };
            if (withHostedElements)
            {
                elements.AddRange(element.FindElementsHostetByElement(document).Where(e => e != null && e.Id != element.Id));
            }

            XYZ weighted = XYZ.Zero;
            double total = 0;
            foreach (Element counted in elements.Where(e => filter == null || filter(e)))
            {
                List<Solid> solids = _rebarSolidProvider?.Invoke(counted) ?? SolidUtilities.GetSolids(counted);
                Tuple<XYZ, double> mass = GetCenterOfMass(counted, solids, out GravityPointMissinCommponent? missing, out string materialName);
                if (mass == null)
                {
                    errors.Add(Tuple.Create(counted.Id, counted, missing ?? GravityPointMissinCommponent.Solid,
                        new GravityPointErroLogItemTextData { MaterialName = materialName }));
                    if (counted.Id == element.Id)
                    {
                        return null;
                    }
                    continue;
                }
                weighted += mass.Item1 * mass.Item2;
                total += mass.Item2;
            }
            return total > 0 ? new GravityPointResult(weighted / total) : null;
        }

        /// <summary>A calculated gravity point.</summary>
        public class GravityPointResult
        {
            public GravityPointResult(XYZ point)
            {
                Point = point;
            }

            public XYZ Point { get; }
        }
    }
}
