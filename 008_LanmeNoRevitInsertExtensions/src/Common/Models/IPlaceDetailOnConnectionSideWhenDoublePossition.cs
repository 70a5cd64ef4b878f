/*
 * A rule for L/T joins whose details could stand on both sides: it picks from the joins the ones
 * to place on, and gives the direction the detail is searched in at a join.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;

namespace LanmeNo.Revit.InsertExtensions.Common.Models
{
    public interface IPlaceDetailOnConnectionSideWhenDoublePossition
    {
        List<ConnectionData> Apply(List<ConnectionData> joins);

        Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider();
    }
}
