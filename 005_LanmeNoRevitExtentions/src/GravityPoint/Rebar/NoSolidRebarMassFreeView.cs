/*
 * Rebars show no solid geometry unless a view shows them solid, so their mass can't be counted
 * from the model alone. Before a gravity point calculation this makes a free 3D view and shows
 * the rebars solid in it; the calculation reads their solids from that view; afterwards the view
 * is deleted again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.Extentions.GravityPoint.Rebar
{
    public class NoSolidRebarMassFreeView
    {
        private readonly Document _document;
        private View3D _view;

        public NoSolidRebarMassFreeView(Document document)
        {
            _document = document;
        }

        /// <summary>
        /// Makes the free 3D view and shows the rebars (bars and bars in systems) among the
        /// elements solid in it. Nothing is made when there are no rebars.
        /// </summary>
        public void PreGravityMassCalculation(List<Element> elements)
        {
            List<Element> rebars = (elements ?? new List<Element>()).Where(IsRebar).ToList();
            if (rebars.Count == 0)
            {
                return;
            }
            _view = ViewUtils.NewView3D(_document, new XYZ(-1, 1, -1));
            if (_view == null)
            {
                return;
            }
            foreach (Element rebar in rebars)
            {
                if (rebar is Autodesk.Revit.DB.Structure.Rebar bar)
                {
                    bar.SetSolidInView(_view, true);
                }
                else if (rebar is RebarInSystem barInSystem)
                {
                    barInSystem.SetSolidInView(_view, true);
                }
            }
        }

        /// <summary>
        /// The solids of a rebar as the free view shows them; null for other elements, or when no
        /// view was made, so that their solids are read from the model.
        /// </summary>
        public Func<Element, List<Solid>> GetRebarSolidFunc()
        {
            return element =>
            {
                if (_view == null || !IsRebar(element))
                {
                    return null;
                }
                return SolidUtilities.GetSolids(element.get_Geometry(new Options { View = _view }));
            };
        }

        /// <summary>Deletes the free view.</summary>
        public void PostGravityMassCalculation()
        {
            if (_view != null)
            {
                _document.Delete(_view.Id);
                _view = null;
            }
        }

        private static bool IsRebar(Element element)
        {
            return element is Autodesk.Revit.DB.Structure.Rebar || element is RebarInSystem;
        }
    }
}
