/*
 * Describes one detail insertion: the point, the face it lands on with its transform, the search
 * line and the location implied by the search direction. An optional callback lets the face be
 * fetched again. The parameterless constructor leaves every value null.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Insertion;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.InsertExtensions.Model.DTOs;

public class InsertInfo
{
    private Func<FaceAndTransfom> _refreshFaceCallback;

    public InsertInfo(PointDetailInsertion insertion, FaceAndTransfom insertFace, XYZ insertLocation,
        Line faceSearchingLine, Location? locationDeterminedFromSearchDirection,
        Func<FaceAndTransfom> refreshFaceCallback = null) : this()
    {
        _refreshFaceCallback = refreshFaceCallback;
        Insertion = insertion;
        InsertFace = insertFace;
        InsertLocation = insertLocation;
        FaceSearchingLine = faceSearchingLine;
        LocationDeterminedFromSearchDirection = locationDeterminedFromSearchDirection;
    }

    public InsertInfo()
    {
    }

    public Location? LocationDeterminedFromSearchDirection { get; private set; }

    public PointDetailInsertion Insertion { get; set; }
    public FaceAndTransfom InsertFace { get; set; }
    public XYZ InsertLocation { get; set; }
    public Line FaceSearchingLine { get; set; }
    public Line LayoutLine { get; set; }

    public bool InsertDetailReferenceDirectionIsBuged()
    {
        // Only cylindrical and ruled faces are flagged; a null wrapper or null face gives false.
        return InsertFace?.Face is CylindricalFace || InsertFace?.Face is RuledFace;
    }

    public bool UseDetailPlaneForRotate() => UseDetailPlaneForRotate(InsertFace);

    /// <summary>
    /// Only ruled faces use the detail plane for rotation; null gives false.
    /// </summary>
    public static bool UseDetailPlaneForRotate(FaceAndTransfom face) => face?.Face is RuledFace;

    public bool RefreshFace()
    {
        // Returns false when there is no callback or when it returns null. In the second case
        // InsertFace has already been overwritten with null.
        if (_refreshFaceCallback is not null)
        {
            InsertFace = _refreshFaceCallback();
            if (InsertFace is not null)
                return true;
        }
        return false;
    }
}
