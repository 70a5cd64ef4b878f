/*
 * What the last gravity point calculation of a smart details host missed (element, component and
 * the text of its report line); empty when the last calculation found its point.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.GravityPoint;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem
{
    public static class SmartDetailsErrorManager
    {
        public static List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>> LastGravityPointErrors =
            new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>();
    }
}
