/*
 * The members of a type setting that place and turn framing members: the family type at the
 * setting's size, the member's turn (facing, braces), its extended ends, and the record of a type
 * that wasn't found in the project. Written from their callers (bracing, brace groups, stud
 * flipping, type checks, UtilsWallPlus).
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public partial class CommonTypeInfoBase
    {
        /// <summary>
        /// Set when the type asked for wasn't found in the project: what was asked for, kept for the user.
        /// </summary>
        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyNotFoundInProject { get; set; }

        /// <summary>
        /// Whether the document is regenerated around each rotation of a member, so that its facing is read anew.
        /// </summary>
        public static bool RegenerateDocumentBeforeAfterRotate { get; set; } = true;

        public static bool IsFlippedFacing(FamilyInstance familyInstance) => familyInstance != null && familyInstance.FacingFlipped;

        /// <summary>
        /// Turns the member about its axis until it faces the direction (its back does when the
        /// settings don't face members left to right).
        /// </summary>
        public static void RotateBeam(FamilyInstance beam, XYZ direction, TotalFrame.CreateBeamSettings settings)
        {
            UtilsWallPlus.RotateBeam(beam, direction, settings?.RotateFacingLeftToRight ?? true);
        }

        /// <summary>
        /// A brace faces along the frame's normal, the other way when it stands opposite or is turned by 180 degrees.
        /// </summary>
        public void RotateBeamByParameterBrace(FamilyInstance beam, bool opposite, FrameVectors frameVectors, TotalFrame.CreateBeamSettings settings)
        {
            RotateBeamByParameterBrace(beam, opposite, frameVectors, Rotate180, settings);
        }

        public void RotateBeamByParameterBrace(FamilyInstance beam, bool opposite, FrameVectors frameVectors, bool rotate180, TotalFrame.CreateBeamSettings settings)
        {
            if (beam == null || frameVectors?.Normal == null)
                return;
            var direction = opposite != rotate180 ? frameVectors.Normal.Negate() : frameVectors.Normal;
            RotateBeam(beam, direction, settings);
        }

        /// <summary>
        /// Marks both ends of the member extended as the type says, or as given.
        /// </summary>
        public void SetExtendedEnds(Element beam, bool? extendEnds = null)
        {
            if (beam != null)
                BeamEndExtendService.SetStartAndEndExtended(beam, extendEnds ?? ExtendEnds);
        }

        /// <summary>
        /// The family type of the stored type at its width and depth (the layer's width as depth when
        /// UseCoreData is set), made when missing unless onlyFind; its id is stored.
        /// </summary>
        public FamilySymbol GetFramingSymbol(Document doc, double coreLayerWidth, bool swapWidthAndDepth = false, bool onlyFind = false)
        {
            var symbol = UpdateTypeInfo(doc);
            var fs = FramingSymbolUtils.GetOrCreateFamilyType(doc, symbol, Width, UseCoreData ? coreLayerWidth : Depth, swapWidthAndDepth, UseCoreData, onlyFind);
            if (fs == null)
                return symbol;
            TypeUID = fs.UniqueId;
            return fs;
        }
    }
}
