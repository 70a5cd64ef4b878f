/*
 * Groups frame elements into one module under a single UID. The constructor is private, so
 * instances come only from Create.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public class FrameLayerModule
    {
        /// <summary>
        /// один UID на весь модуль
        /// </summary>
        public string UID { get; private set; }
        public List<Element> Members { get;private set; }
        private FrameLayerModule()
        {
        }
        public static FrameLayerModule Create(string uid,List<Element> elements)
        {
            var res = new FrameLayerModule();
            // A null uid is replaced by a newly generated GUID string.
            res.UID=uid??Guid.NewGuid().ToString();
            // Stores the caller's list reference, so later changes to that list show in Members.
            res.Members=elements;
            return res;   
        }
    }
}
