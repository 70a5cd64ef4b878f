/*
 * Holds the shared state produced by parsing one model element: document and element, position
 * vectors, several bounding-plane variants, joined solid, faces, bounding faces, initial cut
 * candidates, and length, width and height derived from the solids.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IParsedElement
{
    string ElementUID { get; set; }
    Document Doc { get; set; }
    Element E { get; set; }
    PositionVectors ElementPv { get; set; }
    PositionVectors PV { get; set; }
    BoundingPlanes BPInitial { get; set; }
    BoundingPlanes BP { get; set; }
    BoundingPlanes BPOriginal { get; set; }

    BoundingPlanes BpByElementPv { get; set; } //Alternative BoundingPlanes from ElementPv
    /// <summary>
    /// Flag paired with BpOriginalGeometry; the interface only stores it and enforces no choice
    /// between plane sets.
    /// </summary>
    bool UseBpOriginalGeometry { get; set; } 
    BoundingPlanes BpOriginalGeometry { get; set; } 
    Solid JoinedSolid { get; set; }
    List<FaceInfo> Faces { get; set; }
    BoundingFaces BF { get; set; }
    List<CutInfo> InitialCutouts { get; set; }
    Curve LC_by_Solids { get; }
    double L_by_Solids { get; }
    double W_by_Solids { get; }
    double H_by_Solids { get; }

    double L_by_Solids_PV { get; }
    double W_by_Solids_PV { get; }
    double H_by_Solids_PV { get; }

    /// <summary>
    /// Open string-keyed cache of computed values; entries are typed as object, so readers must
    /// cast them.
    /// </summary>
    Dictionary<string, object> AdditionalCachedProperties { get; set; }
    BoundaryPointsByFrame CornerPoints { get; set; }

}
