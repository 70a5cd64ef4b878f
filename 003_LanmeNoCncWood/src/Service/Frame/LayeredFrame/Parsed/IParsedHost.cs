/*
 * Result of analyzing one frame: its source frame, bounding planes, frame vectors, corner points,
 * bounding length, height and thickness, a transform rotating it to XYZ, and the parsed layers.
 * HostedCuts and LayersHostedCuts are read-only, while most geometry is settable so it can be
 * filled in after the host is created.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

public interface IParsedHost
{
	DocumentContainer DocH { get; set; }

	ICncFrame Frame { get; set; }
	BoundingPlanes BP { get; set; }
	FrameVectors FrameVectors { get; set; }
	List<XYZ> CornerPoints { get; set; }
	double BoundingL { get; set; }
	double BoundingH { get; set; }
	double BoundingThickness { get; set; }
	Transform RotationToXYZTransform { get; set; }
	List<IParsedLayer> ParsedLayers { get; set; }
	List<ICut> HostedCuts { get;  }
	List<ICut> LayersHostedCuts { get;  }
	bool IsRotated(FamilyInstance fi);
	int GetRoundingPrecision();
	double GetAllLayersThickness(bool getBpByLayers);
	BoundingPlanes GetBoundaryByAllLayers();
	bool ExportFlipped { get; }
}

/// <summary>
/// Receives only the document container, so frame data has to be set on the returned host through
/// its settable properties.
/// </summary>
public interface IParsedHostProvider
{
	IParsedHost Provide(DocumentContainer docH);
}
