/*
 * Places family instances: at a point or along a curve on a level, or at a point in a view. The
 * symbol is activated first when it is not yet, as Revit places only active symbols.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.ElementUtils.CreateElementUtils
{
    /// <summary>
    /// Each NewFamilyInstance overload takes the same arguments as one of Revit's
    /// document.Create.NewFamilyInstance overloads, calls ActivateSymbolIfNeeded on the symbol,
    /// then hands every argument unchanged to Revit and returns the new instance. Activation has to
    /// come before creation. Both steps change the document, so the caller must already have a
    /// transaction open. A null symbol skips activation and reaches Revit as it is.
    /// </summary>
    public static class CreateFamilyInstanceUtils
    {
        public static void ActivateSymbolIfNeeded(FamilySymbol familySymbol)
        {
            // Checking IsActive first means only an inactive symbol is changed, so calling this
            // before every placement does no extra activation.
            if (familySymbol != null && !familySymbol.IsActive)
            {
                familySymbol.Activate();
            }
        }

        public static FamilyInstance NewFamilyInstance(Document document, XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(location, symbol, level, structuralType);
        }

        /// <summary>
        /// The host, such as a wall, carries the instance, and the level is passed on as well.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(location, symbol, host, level, structuralType);
        }

        public static FamilyInstance NewFamilyInstance(Document document, XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(location, symbol, host, structuralType);
        }

        /// <summary>
        /// The referenced face hosts the instance at the location, and referenceDirection orients
        /// it within that face's plane.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(reference, location, referenceDirection, symbol);
        }

        /// <summary>
        /// The line lies on the referenced face and gives the instance's position and length, as
        /// line-based face-hosted families need.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, Reference reference, Line line, FamilySymbol symbol)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(reference, line, symbol);
        }

        public static FamilyInstance NewFamilyInstance(Document document, Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(face, location, referenceDirection, symbol);
        }

        public static FamilyInstance NewFamilyInstance(Document document, XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(location, symbol, structuralType);
        }

        /// <summary>
        /// The curve gives the instance its path, as beams and other curve-driven families need,
        /// with the level as its reference.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(curve, symbol, level, structuralType);
        }

        /// <summary>
        /// Places a view-specific instance, such as a detail component, that belongs to and shows
        /// only in that view.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(Document document, XYZ origin, FamilySymbol symbol, View view)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(origin, symbol, view);
        }

        public static FamilyInstance NewFamilyInstance(Document document, Line line, FamilySymbol symbol, View view)
        {
            ActivateSymbolIfNeeded(symbol);
            return document.Create.NewFamilyInstance(line, symbol, view);
        }
    }
}
