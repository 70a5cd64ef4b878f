/*
 * Computes a framing host's outline as a CurveArray by one of three paths. Curtain walls go to the
 * curtain wall calculator. Hosts whose direct frame host is a HostObject go to BaseProfileManager
 * together with a callback that caches opening outlines. All other hosts are measured inside a
 * SubTransaction that temporarily removes doors, sweeps and reveals and unjoins walls, then rolls
 * everything back. CalculateProfileWithOpenings shares the first two paths but reads the face as
 * it stands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.Extentions.Utilities;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using LanmeNo.Revit.FramingExtensions4D.Classes.CurtainWall;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.GeometryAnalyzer.Analyzers;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

/// <summary>
///     Считывание информации о профиле с основы.
/// </summary>
public static class FrameHostProfileReader
{
    /// <summary>
    ///     Расчет профиля хоста.
    /// </summary>
    /// <param name="hostObject"></param>
    /// <returns></returns>
    public static CurveArray CalculateProfile(FramingHost hostObject, Plane currentLayerPlane = null)
    {
        // Curtain walls are tested first, so they take this path even when their direct frame host
        // is a HostObject.
        if (CurtainWallAnalyzer.IsCurtainWall(hostObject))
            return CurtainWallProfileCurveModelCalculator.CalculateProfile(hostObject.ParentHost);
        // The predicate picks elements that have shadow inserts; the callback stores wall opening
        // outlines in CacheManager under the parent host's UniqueId followed by
        // "OpeningsOutlines".
        if (hostObject.DirectFrameHost is HostObject)
            return BaseProfileManager.CalculateProfile(hostObject.ParentHost,
                x => x.GetShadowInserts().Any(),
                x => { CacheManager.Set($"{hostObject.ParentHost.UniqueId}OpeningsOutlines", OpeningProfilesUtilities.GetWallOpeningsOutlines(x as Face, hostObject.ParentHost)); },
                currentLayerPlane);
        var result = new CurveArray();

        // The list starts with the parent host's own inserts, and the merged parent hosts' inserts
        // are appended to it.
        var inserts = BaseProfileManager.GetHostObjectInserts(hostObject.ParentHost).ToList();
        inserts.AddRange(hostObject.GetMergedParentHostsWithoutMainInserts());

        var st = new SubTransaction(hostObject.Document);
        st.Start();

        try
        {
            // Only inserts in the doors category are deleted; other inserts stay in the model
            // while the face is read.
            BaseProfileManager.TemporaryDeleteHostObjectInserts(hostObject.Document,
                inserts.Where(x => CollectorUtils.GetElement(hostObject.Document, x).IsElementOfCategory(BuiltInCategory.OST_Doors)).ToList());
            (hostObject.ParentHost as Wall).RemoveSweepsAndReveals(false);
            BaseProfileManager.TemporaryUnJoinGeometryConnectedWalls(hostObject.ParentHost);

            // Regenerating is required so that the face read below reflects the deletions,
            // removals and unjoins.
            DocumentRefreshUtils.RegenerateDocument(hostObject.Document);

            result = BaseProfileManager.CalculateProfile(
                hostObject.GetFaceForOpeningAnalysis());
            // The rollback restores the deleted doors, sweeps, reveals and joins, and the
            // following regeneration brings the model geometry back in line with them.
            if (st.GetStatus() == TransactionStatus.Started)
            {
                st.RollBack();
            }

            DocumentRefreshUtils.RegenerateDocument(hostObject.Document);
        }
        catch (Exception ex)
        {
            // On failure the same rollback and regeneration run, then the original exception is
            // rethrown to the caller.
            if (st.GetStatus() == TransactionStatus.Started)
            {
                st.RollBack();
            }
            DocumentRefreshUtils.RegenerateDocument(hostObject.Document);
            throw;
        }

        return result;
    }

    /// <summary>
    ///     Расчет внешнего профиля + профилей проемов хоста для обрисовки дополнительных категорий в вспомогательных видах для
    ///     документации.
    /// </summary>
    /// <param name="hostObject"></param>
    /// <returns></returns>
    public static CurveArray CalculateProfileWithOpenings(FramingHost hostObject, Plane currentLayerPlane = null)
    {
        if (CurtainWallAnalyzer.IsCurtainWall(hostObject))
            return CurtainWallProfileCurveModelCalculator.CalculateProfile(hostObject.ParentHost);
        // For other hosts this path makes no temporary edits, so doors, sweeps and joins remain on
        // the analyzed face.
        if (hostObject.DirectFrameHost is HostObject)
            return BaseProfileManager.CalculateProfileWithOpenings(hostObject.ParentHost, currentLayerPlane);
        //Получим фейс хоста в зависимости от типа хост объекта.
        return BaseProfileManager.CalculateProfile(hostObject.GetFaceForOpeningAnalysis());
    }
}
