/*
 * Lets the user pick a host object (wall, floor, ceiling, roof) that holds a frame. Framing data
 * isn't asked for when skipFramedWallChecking is set; the ids in excludeIds can't be picked. With
 * checkCategoriesOfTool only the tool's categories can be picked (those set by
 * SetBuiltinCategoriesOfToolInt, else walls, floors, ceilings and roofs). A predicate set by
 * SetFrameTypePredicate must accept the host as well. With CheckParts a host whose parts hold a
 * frame passes too. Without includeInvalidAutomatedFrames a frame whose info names another host
 * (copied with its host) doesn't count. Written from its callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes
{
    public class FramedHostObjectSelectionFilter : ISelectionFilter
    {
        private static readonly List<long> DefaultToolCategories = new List<long>
        {
            (long)BuiltInCategory.OST_Walls,
            (long)BuiltInCategory.OST_Floors,
            (long)BuiltInCategory.OST_Ceilings,
            (long)BuiltInCategory.OST_Roofs
        };

        private readonly bool _skipFramedWallChecking;
        private readonly List<ElementId> _excludeIds;
        private readonly bool _checkCategoriesOfTool;
        private List<long> _builtinCategoriesOfTool;
        private Predicate<Element> _frameTypePredicate;
        private readonly bool _includeInvalidAutomatedFrames;

        public FramedHostObjectSelectionFilter(bool skipFramedWallChecking = false, IEnumerable<ElementId> excludeIds = null,
            bool checkCategoriesOfTool = false, IEnumerable<long> builtinCategoriesOfTool = null, bool includeInvalidAutomatedFrames = true)
        {
            _includeInvalidAutomatedFrames = includeInvalidAutomatedFrames;
            _skipFramedWallChecking = skipFramedWallChecking;
            _excludeIds = excludeIds?.ToList() ?? new List<ElementId>();
            _checkCategoriesOfTool = checkCategoriesOfTool;
            _builtinCategoriesOfTool = builtinCategoriesOfTool?.ToList();
        }

        /// <summary>Also lets through a host whose frame is held by its parts.</summary>
        public bool CheckParts { get; set; }

        public FramedHostObjectSelectionFilter SetFrameTypePredicate(Predicate<Element> frameTypePredicate)
        {
            _frameTypePredicate = frameTypePredicate;
            return this;
        }

        public FramedHostObjectSelectionFilter SetBuiltinCategoriesOfToolInt(List<long> builtinCategoriesOfTool)
        {
            _builtinCategoriesOfTool = builtinCategoriesOfTool;
            return this;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                if (!(elem is HostObject) || elem.Category == null)
                    return false;
                if (_excludeIds.Any(x => x != null && x.Value == elem.Id.Value))
                    return false;
                if (_checkCategoriesOfTool && !(_builtinCategoriesOfTool ?? DefaultToolCategories).Contains(elem.Category.Id.Value))
                    return false;
                if (_frameTypePredicate != null && !_frameTypePredicate(elem))
                    return false;
                return _skipFramedWallChecking || HasFrameInfo(elem) ||
                       (CheckParts && TotalFrameUtils.GetFramesFromParts((HostObject)elem).Count > 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>A frame whose info names another host (one copied with its host) is invalid; it counts only when invalid frames are included.</summary>
        private bool HasFrameInfo(Element elem) =>
            TotalFrameUtils.HasFrameInfo(elem, out string wallUid) && (_includeInvalidAutomatedFrames || elem.UniqueId == wallUid);

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
