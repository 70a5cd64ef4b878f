/*
 * Creates or updates the two nogging arrays of a frame. It chooses a manager for each array,
 * initialises it with the wall profile, opening boxes and frame manager, and hands it to
 * NoggingsUpdater.CreateUpdateNoggngsInner with array index 1 and then 2. A nonzero diagonal
 * placement setting makes one diagonal manager serve both arrays. Otherwise each array's
 * attach-to-plate setting picks a plain or a diagonal manager. Both entry points catch and discard
 * every exception, so a failure ends the update without reaching the caller.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit;
using System.Collections.Generic;
using ConfigurationType = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class DiagonalNoggingUpdater
    {
        /// <summary>
        /// Outer entry point: forwards every argument unchanged to
        /// CreateUpdateNoggingsMetalOrCutHoles inside a try whose empty catch keeps any failure
        /// from the caller.
        /// </summary>
        public static void CreateUpdateNoggings(NoggingsManager nm,
            FramePolygon framePolygon, Document doc, TotalFrame frame, FramingHost frameHost, HostObjectProfileInLayer wallsProfile,
            FramingUpdater framingUpdater, List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
            bool isCutOpenings,
            FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> openingBoxesFromElements,
            AutoNoggingSplitter autoNoggingSplitter,
            bool isCreateFramePhase = false)
        {
            try
            {
                CreateUpdateNoggingsMetalOrCutHoles(nm, framePolygon,
                    doc,
                    frame, frameHost, wallsProfile,
                    framingUpdater,
                    openingBoxes, openingBoxesRealHeight,
                    isCutOpenings,
                    verticalSymbol, openingBoxesFromElements,
                    autoNoggingSplitter,
                    isCreateFramePhase);
            }
            catch
            {
                
            }
        }

        public static void CreateUpdateNoggingsMetalOrCutHoles(NoggingsManager nm,
            FramePolygon framePolygon, Document doc,TotalFrame frame,
            FramingHost frameHost, HostObjectProfileInLayer wallsProfile,
            FramingUpdater framingUpdater, List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            bool isCutOpenings,
            FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> openingBoxesFromElements,
            AutoNoggingSplitter autoNoggingSplitter,
            bool isCreateFramePhase = false)
        {
            try
            {
                // The configuration type is resolved once per frame and passed to every manager
                // built below.
                ConfigurationType configurationType = nm.Settings.Settings.GetConfigurationType(frame);
                // Any nonzero PlacementType selects the shared-diagonal branch. Zero lets the
                // Array1 and Array2 settings decide per array.
                var dif = nm.Settings.Settings.DiagonalSettings.PlacementType != 0;

                TwoArrayNoggingsManager array1=null;
                TwoArrayNoggingsManager array2=null;
                if (dif)
                {
                    array1 = new DiagonalTwoArrayNoggingsManager(nm,
                        frameHost,
                        framePolygon, frame, configurationType);

                    array1.InitData(wallsProfile, openingBoxes,
                        openingBoxesRealHeight,
                        framingUpdater._frameManager,
                        framingUpdater);

                    // Both variables refer to the same initialised instance, so
                    // CreateUpdateNoggngsInner receives that one object twice, once with index 1
                    // and once with index 2.
                    array2 = array1;
                }
                else
                {
                    // The two flags come from different settings, Array1 and Array2. True means
                    // that array is attached to the top/bottom plate side and gets the diagonal
                    // manager.
                    var isFirstArray1Attached =
                        nm.Settings.Settings.Array1.AttachToTopBottomPlateSide;
                    var isSecondArray1Attached =
                        nm.Settings.Settings.Array2.AttachToTopBottomPlateSide;

                    if (!isFirstArray1Attached)
                    {
                        // Target-typed new builds the base TwoArrayNoggingsManager, the declared
                        // type of array1, for an array not attached to a plate side.
                        array1 = new(nm,
                            frameHost,
                            framePolygon, frame, configurationType);

                        // InitData must run before the manager is passed on, and every branch
                        // calls it with the same wall profile, opening boxes and frame manager.
                        array1.InitData(wallsProfile, openingBoxes,
                            openingBoxesRealHeight,
                            framingUpdater._frameManager,
                            framingUpdater);
                    }
                    else
                    {
                        array1 = new DiagonalTwoArrayNoggingsManager(nm,
                            frameHost,
                            framePolygon, frame, configurationType);

                        array1.InitData(wallsProfile, openingBoxes,
                            openingBoxesRealHeight,
                            framingUpdater._frameManager,
                            framingUpdater);
                    }

                    if (!isSecondArray1Attached)
                    {
                        // The same choice is made for array2 independently, so the two arrays may
                        // end up with different manager types.
                        array2 = new(nm,
                            frameHost,
                            framePolygon, frame, configurationType);

                        array2.InitData(wallsProfile, openingBoxes,
                            openingBoxesRealHeight,
                            framingUpdater._frameManager,
                            framingUpdater);
                    }
                    else
                    {
                        array2 = new DiagonalTwoArrayNoggingsManager(nm,
                            frameHost,
                            framePolygon, frame, configurationType);

                        array2.InitData(wallsProfile, openingBoxes,
                            openingBoxesRealHeight,
                            framingUpdater._frameManager,
                            framingUpdater);
                    }
                }

                
                
                // Array 1 is processed before array 2. If the first call throws, the catch below
                // skips the second.
                NoggingsUpdater.CreateUpdateNoggngsInner(array1, nm,  doc,frame,frameHost, framingUpdater,isCutOpenings,1,
                    verticalSymbol,openingBoxesFromElements, autoNoggingSplitter, isCreateFramePhase );
                NoggingsUpdater.CreateUpdateNoggngsInner(array2, nm,  doc,frame,frameHost, framingUpdater,isCutOpenings,2,
                    verticalSymbol,openingBoxesFromElements, autoNoggingSplitter, isCreateFramePhase  );
            }
            catch
            {
               
            }
        }
    }
}
