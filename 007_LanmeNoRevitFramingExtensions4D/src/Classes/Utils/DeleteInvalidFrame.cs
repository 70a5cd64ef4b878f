/*
 * Deletes the generated studs of frames reported as invalid. CollectAllFrameStuds scans structural
 * framing and generic model elements, keeps those that yield stud info, and groups them by frame
 * id. DeleteInvalidFrameStuds builds that grouping once, then deletes each invalid frame's group.
 * Exceptions are swallowed at every level, so a failing element or frame is silently skipped.
 */
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.CompoundStructureExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

public static class DeleteInvalidFrame
{
    public static void DeleteInvalidFrameStuds(Document doc, List<StudInfo> invalidStuds)
    {
        try
        {
            if (invalidStuds != null && invalidStuds.Count > 0)
            {
                // delete invalid studs
                List<StudInfo_Info> allStuds = CollectAllFrameStuds(doc);

                foreach (var inv in invalidStuds)
                {
                    try
                    {
                        // If no group has this frame id, Find returns null and reading Studs
                        // throws; the inner catch skips only that frame.
                        DocumentUtils.DeleteElements(allStuds.Find(x => x.FrameGUID == inv.FrameUID).Studs, doc);
                    }
                    catch { }
                }
            }
        }
        catch { }
    }

    public static List<StudInfo_Info> CollectAllFrameStuds(Document doc)
    {
        List<StudInfo_Info> allStuds = new List<StudInfo_Info>();

        try
        {
            var Studs = doc.GetElementsOfCategory(BuiltInCategory.OST_StructuralFraming);
            var familyInstances = doc.GetElementsOfCategory(BuiltInCategory.OST_GenericModel);

            // Generic models are appended to the framing list, so both categories are scanned in
            // one loop.
            Studs.AddRange(familyInstances);

            foreach (var item in Studs)
            {
                if (item != null)
                {
                    var exStudinfo = StudInfo.GetStudInfoFromElement(item);

                    if (exStudinfo != null)
                    {
                        // The first stud of a frame creates its group, and later studs join it.
                        var finded = allStuds.Find(x => x.FrameGUID == exStudinfo.FrameUID);

                        //find and add old studs
                        if (finded != null)
                        {
                            finded.Studs.Add(item);
                        }
                        //add new
                        else
                        {
                            StudInfo_Info newStudInfo = new StudInfo_Info();
                            newStudInfo.FrameGUID = exStudinfo.FrameUID;
                            newStudInfo.Studs.Add(item);

                            allStuds.Add(newStudInfo);
                        }
                    }
                }
            }
        }
        catch { }

        // After an exception, this returns whatever groups were built so far, possibly none.
        return allStuds;
    }
}
