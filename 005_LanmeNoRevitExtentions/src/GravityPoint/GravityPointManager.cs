/*
 * Gravity point of elements and assemblies: the centre of their mass (each solid's centroid
 * weighted by its volume times the unit weight of its material), marked by an instance of a
 * non-hosted generic model family. It also holds what the error reports read: what an element
 * lacked for the mass calculation, and the table row that describes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.Extentions.GravityPoint
{
    public partial class GravityPointManager
    {
        /// <summary>The material parameter holding the weight of a unit of volume.</summary>
        public const string UnitWeightParameterName = "Unit Weight";

        private readonly UIApplication _uiApp;
        private readonly Document _document;
        private readonly string _caption;
        private readonly bool _oneGravityPoint;
        private readonly string _libraryLocation;
        private List<Element> _selectedElements = new List<Element>();
        private List<DocumentInfo> _documents = new List<DocumentInfo>();
        private FamilySymbol _symbol;

        /// <summary>
        /// oneGravityPoint: one point for all the elements together, else one for each.
        /// libraryLocation: where a gravity point family is loaded from when the document has none.
        /// </summary>
        public GravityPointManager(UIApplication uiApp, string caption, bool oneGravityPoint, string libraryLocation)
        {
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;
            _caption = caption;
            _oneGravityPoint = oneGravityPoint;
            _libraryLocation = libraryLocation;
        }

        /// <summary>
        /// Finds the family to mark the points with: a non-hosted generic model type, one named for
        /// gravity points first. When the document has none, the library's gravity point families
        /// (*GravityPoint*.rfa) are loaded. False, with a message, when there is still none.
        /// </summary>
        public bool CheckIfAnyGenericFamilyIsAvailableForInsertionAsGravityPoint()
        {
            _symbol = FindSymbol();
            if (_symbol == null && Directory.Exists(_libraryLocation))
            {
                foreach (string file in Directory.GetFiles(_libraryLocation, "*GravityPoint*.rfa"))
                {
                    _document.LoadFamily(file, out Family _);
                }
                _symbol = FindSymbol();
            }
            if (_symbol == null)
            {
                MessageBox.Show(Ac.Mui.Localization.GetString("messageNoPointBasedGenericSymbols"), _caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return _symbol != null;
        }

        /// <summary>Whether the element is a gravity point: an instance of a generic model type named for gravity points.</summary>
        public static bool IsElementPelreLiaGravityPoint(Element element)
        {
            return element is FamilyInstance instance && instance.Symbol != null &&
                   instance.Category?.Id.Value == (long)BuiltInCategory.OST_GenericModel &&
                   (instance.Symbol.FamilyName + instance.Symbol.Name).IndexOf("Gravity", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>The gravity points among the elements.</summary>
        public static List<Element> FindGravityPoints(List<Element> elements)
        {
            return (elements ?? new List<Element>()).Where(IsElementPelreLiaGravityPoint).ToList();
        }

        private FamilySymbol FindSymbol()
        {
            List<FamilySymbol> symbols = new FilteredElementCollector(_document).OfCategory(BuiltInCategory.OST_GenericModel).WhereElementIsElementType()
                .OfType<FamilySymbol>().Where(fs => HostUtils.GetFamilyHostingBehavior(fs) == FamilyHostingBehavior.None).ToList();
            return symbols.FirstOrDefault(fs => (fs.FamilyName + fs.Name).IndexOf("Gravity", StringComparison.OrdinalIgnoreCase) >= 0) ?? symbols.FirstOrDefault();
        }

        /// <summary>The selected elements, or else the ones the user picks; false when there are none.</summary>
        public bool RetrieveOrPromptToGetSelectedElements()
        {
            UIDocument uiDocument = _uiApp.ActiveUIDocument;
            _selectedElements = uiDocument.GetSelectionElements() ?? new List<Element>();
            if (_selectedElements.Count == 0)
            {
                try
                {
                    _selectedElements = uiDocument.Selection.PickObjects(ObjectType.Element, _caption)
                        .Select(r => _document.GetElement(r)).Where(e => e != null).ToList();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    _selectedElements = new List<Element>();
                }
            }
            return _selectedElements.Count > 0;
        }

        /// <summary>The document and its links, so that points of linked elements land where the links show them.</summary>
        public void FillAllDocumentsInformation()
        {
            _documents = DocumentInfo.GetAllDocumentsInformation(_document, false) ?? new List<DocumentInfo>();
        }

        /// <summary>
        /// Inserts the gravity point(s) into the running transaction: one at the centre of mass of
        /// all the elements, or one at each element's. Returns how many were inserted.
        /// </summary>
        public int InsertGravityPointsByMass()
        {
            if (_symbol == null)
            {
                return 0;
            }
            if (!_symbol.IsActive)
            {
                _symbol.Activate();
            }
            var masses = new List<Tuple<XYZ, double>>();
            int inserted = 0;
            foreach (Element element in _selectedElements)
            {
                Tuple<XYZ, double> mass = GetCenterOfMass(element, out _);
                if (mass == null)
                {
                    continue;
                }
                Instance link = DocumentInfo.GetLinkedDocument(_documents, element)?.LinkDocInst;
                XYZ point = link != null ? link.GetTransform().OfPoint(mass.Item1) : mass.Item1;
                if (_oneGravityPoint)
                {
                    masses.Add(Tuple.Create(point, mass.Item2));
                }
                else if (Insert(point) != null)
                {
                    inserted++;
                }
            }
            if (_oneGravityPoint && masses.Count > 0)
            {
                double total = masses.Sum(m => m.Item2);
                XYZ center = masses.Aggregate(XYZ.Zero, (sum, m) => sum + m.Item1 * (m.Item2 / total));
                inserted += Insert(center) != null ? 1 : 0;
            }
            return inserted;
        }

        private FamilyInstance Insert(XYZ point)
        {
            return _document.Create.NewFamilyInstance(point, _symbol, StructuralType.NonStructural);
        }

        /// <summary>
        /// The centre of mass of each element, in its own document's coordinates. Elements whose
        /// mass can't be had are left out and named in exception.
        /// </summary>
        public static Dictionary<Element, XYZ> GetLocationPointForGravityCenter(List<Element> elements, ref string exception)
        {
            var centers = new Dictionary<Element, XYZ>();
            foreach (Element element in elements ?? new List<Element>())
            {
                Tuple<XYZ, double> mass = GetCenterOfMass(element, out GravityPointMissinCommponent? missing);
                if (mass != null)
                {
                    centers[element] = mass.Item1;
                }
                else
                {
                    exception += " - " + element.Id.Value + " " + element.Name + ": " + missing + ";\n";
                }
            }
            return centers;
        }

        /// <summary>
        /// The element's centre of mass and its mass: each solid's centroid weighted by its volume
        /// times the unit weight of its material (the material of its faces, else the element's).
        /// Null, naming what was missing, when a solid, a material or a unit weight is lacking.
        /// </summary>
        public static Tuple<XYZ, double> GetCenterOfMass(Element element, out GravityPointMissinCommponent? missing)
        {
            return GetCenterOfMass(element, SolidUtilities.GetSolids(element), out missing, out _);
        }

        /// <summary>
        /// As above, from the given solids of the element; materialName names the material that
        /// lacked a unit weight.
        /// </summary>
        private static Tuple<XYZ, double> GetCenterOfMass(Element element, List<Solid> elementSolids, out GravityPointMissinCommponent? missing, out string materialName)
        {
            missing = null;
            materialName = string.Empty;
            List<Solid> solids = elementSolids?.Where(s => s != null && s.Volume > 0).ToList();
            if (solids == null || solids.Count == 0)
            {
                missing = GravityPointMissinCommponent.Solid;
                return null;
            }
            ElementId elementMaterial = element.GetMaterialIds(false).FirstOrDefault() ?? ElementId.InvalidElementId;
            XYZ weighted = XYZ.Zero;
            double total = 0;
            foreach (Solid solid in solids)
            {
                ElementId materialId = solid.Faces.Cast<Face>().Select(f => f.MaterialElementId).FirstOrDefault(id => id != ElementId.InvalidElementId) ?? elementMaterial;
                if (!(element.Document.GetElement(materialId) is Material material))
                {
                    missing = GravityPointMissinCommponent.Material;
                    return null;
                }
                Parameter unitWeight = material.LookupParameter(UnitWeightParameterName);
                if (unitWeight == null || !unitWeight.HasValue || unitWeight.AsDouble() <= 0)
                {
                    missing = GravityPointMissinCommponent.UnitWeight;
                    materialName = material.Name;
                    return null;
                }
                double mass = solid.Volume * unitWeight.AsDouble();
                weighted += solid.ComputeCentroid() * mass;
                total += mass;
            }
            return Tuple.Create(weighted / total, total);
        }
        /// <summary>What an element lacked, so that its mass could not be counted.</summary>
        public enum GravityPointMissinCommponent
        {
            Material,
            UnitWeight,
            Solid
        }

        /// <summary>Names the report shows beside the element: the material concerned, when there is one.</summary>
        public class GravityPointErroLogItemTextData
        {
            public string MaterialName { get; set; } = string.Empty;
        }

        /// <summary>
        /// One row describing the error: the element (family and type), its id, the parent element
        /// it was counted for, and under messageCaption the text saying what was missing.
        /// </summary>
        public static DataTable CreateDataTableGravityPoints(Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData> error,
            string messageCaption, Element parentElement)
        {
            var table = new DataTable();
            table.Columns.Add("Element");
            table.Columns.Add("Id");
            table.Columns.Add("Parent");
            table.Columns.Add(messageCaption);

            string material = error.Item4?.MaterialName ?? string.Empty;
            string message = error.Item3 switch
            {
                GravityPointMissinCommponent.Material => "has no material.",
                GravityPointMissinCommponent.UnitWeight => ("material " + material + " has no unit weight.").Replace("  ", " "),
                _ => "has no solid geometry."
            };
            table.Rows.Add(error.Item2 == null ? string.Empty : ElementInfoUtils.GetFamilyAndTypeName(error.Item2),
                error.Item1?.Value.ToString() ?? string.Empty,
                parentElement == null ? string.Empty : ElementInfoUtils.GetFamilyAndTypeName(parentElement),
                message);
            return table;
        }
    }
}
