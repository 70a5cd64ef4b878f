/*
 * Decides whether a Revit framing element is a plate or a stud, using its usage text, structural
 * usage or category, and fills its formula-driven parameters with the calculator that matches the
 * active tool. The frame-level entry points first set the Rotate180 orientation of the frame's
 * studs and plates from their facing directions. They then run the per-element calculation on each
 * beam, but only for the steel tool or when the frame's settings enable formulas for wood
 * elements. The single-element pass picks a wood calculator or a general one, and persists virtual
 * parameters only when the element belongs to the frame being updated. Every method that changes
 * the model swallows all exceptions, so a failure ends the remaining work without any signal to
 * the caller.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing
{
    using LanmeNo.ElementUtils;
    using LanmeNo.ElementUtils.ExtensionMethods;
    using LanmeNo.Geometry;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
    using LanmeNo.Revit.FramingExtensions4D.FormulaManager;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
    using LanmeNo.CollectionExtensions;
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LanmeNo.Geometry.Extensions;
    using LanmeNo.Utilities.Extensions;

    /// <summary>Автоматическая установка значений в параметрах для балок.</summary>
    public static class BeamAutoParameterFiller
    {
        #region Public Methods and Operators

        /// <summary>Автоматически высчитывает и устанавливает значения параметров для балки, основываясь на значениях других параметров.</summary>
        /// <param name="beam">Балка для рассчета параметров.</param>
        /// <param name="isCurrentFrameUpdate">Если true - элемент обновляется в данном фрейме, иначе - елемент в другом.</param>
        public static void AutoCalculateFormulas(
            Element beam,
            TotalFrame frame,
            CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both,
            bool isCurrentFrameUpdate = true)
        {
            try
            {
                // A pinned element is left unchanged. A null beam returns before any
                // classification is tried.
                if (beam == null || beam.Pinned == true)
                {
                    return;
                }

                // Plates are checked before studs and return early, so an element that passes both
                // checks is only ever calculated as a plate.
                if (BeamCreator.IsPlateForFormulas(beam))
                {
                    if (GLOBAL_STATE.IsWoodTool())
                    {
                        // With no frame, V-connections are recalculated by default; with a frame,
                        // the tools setting decides.
                        var useFormulasForVConnection = true;

                        if (frame != null)
                        {
                            useFormulasForVConnection = frame.CommonWallFrameInfo.ToolsSettings.RecalculateVConnections;
                        }


                        // The layer width passed here is null when there is no frame, because of
                        // the null-conditional call.
                        IBeamFormulaCalculator manager = new WoodPlateAutoFormulaManager(frame?.GetCurrentLayerWidth(), useFormulasForVConnection, frame: frame);
                        manager.Calculate(beam, calculateEnds);
                    }
                    else
                    {
                        var manager = new AutoFormulaManager();
                        manager.CalculatePlate(beam, calculateEnds);
                    }

                    // Virtual parameters are persisted only when the element is updated in this
                    // frame. An element updated from another frame still gets its formulas
                    // recalculated, but nothing is persisted.
                    if (isCurrentFrameUpdate == true)
                    {
                        var vParameterFactory = VirtualParameterFactory.Create();
                        vParameterFactory.PersistVirtualParameters(beam);
                    }

                    return;
                }

                // Reached only for non-plates. An element that is neither a plate nor a stud gets
                // no change at all.
                if (BeamCreator.IsStudForFormulas(beam))
                {
                    if (GLOBAL_STATE.IsWoodTool())
                    {
                        // Unlike the plate calculator, the stud calculator receives the frame
                        // itself and no V-connection flag.
                        IBeamFormulaCalculator manager = new WoodStudAutoFormulaManager(frame, frame?.GetCurrentLayerWidth());
                        manager.Calculate(beam, calculateEnds);
                    }
                    else
                    {
                        var manager = new AutoFormulaManager();
                        manager.CalculateStud(beam, calculateEnds);
                    }

                    if (isCurrentFrameUpdate == true)
                    {
                        var vParameterFactory = VirtualParameterFactory.Create();
                        vParameterFactory.PersistVirtualParameters(beam);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the usage value: "Plate", "Brace" and "Bridging"
        /// count as plates, but "plate" or "Top Plate" do not.
        /// </summary>
        public static bool IsPlate(Element beam)
        {
            var usage = beam.GetBeamUsage();
            return usage == "Plate" ||
                usage == "Brace" ||
                usage == "Bridging";
        }

        /// <summary>
        /// Exact, case-sensitive match, so "stud" or "King Stud" return false.
        /// </summary>
        public static bool IsStud(Element beam)
        {
            var usage = beam.GetBeamUsage();
            return usage == "Stud";
        }

        /// <summary>
        /// Looser than IsPlate: the usage is lowercased and searched for substrings, so "Top Plate"
        /// or "Rim Joist" qualify. Any family instance whose structural usage is a truss chord
        /// counts as a plate regardless of its usage text.
        /// </summary>
        public static bool IsPlateByContains(Element beam)
        {
            var usage = beam.GetBeamUsage().ToLower();

            if (beam is FamilyInstance)
            {
                if ((beam as FamilyInstance).StructuralUsage == global::Autodesk.Revit.DB.Structure.StructuralInstanceUsage.TrussChord)
                {
                    return true;
                }
            }


            return usage.Contains("plate") ||
                    usage.Contains("brace") ||
                    usage.Contains("bridging") ||
                    usage.Contains("rim joist") ||
                    usage.Contains("girder") ||
                    usage.Contains("board");
        }

        /// <summary>
        /// Truss webs are studs whatever their usage. Otherwise a usage containing "joist" counts
        /// only if it does not also contain "rim joist", so "Floor Joist" is a stud while "Rim
        /// Joist" is left to the plate check.
        /// </summary>
        public static bool IsStudByContains(Element beam)
        {
            if (beam is FamilyInstance)
            {
                if ((beam as FamilyInstance).StructuralUsage == global::Autodesk.Revit.DB.Structure.StructuralInstanceUsage.TrussWeb)
                {
                    return true;
                }
            }


            var usage = beam.GetBeamUsage().ToLower();

            if (usage.Contains("stud") ||
                (usage.Contains("joist") && !usage.Contains("rim joist")) ||
                usage.Contains("column") ||
                usage.Contains("post"))
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Reads the Usage parameter from the instance or type and matches it exactly against
        /// "Plate" or "Stud". Any other value leaves the element untouched. Both ends are always
        /// calculated, and no virtual parameters are persisted.
        /// </summary>
        public static void AutoCalculateFormulasTruss(Element beam)
        {
            try
            {
                if (beam == null)
                {
                    return;
                }

                var property = beam.GetParameterValueInstaceOrTypeAsStringNotNullable("Usage");

                if (property == "Plate")
                {
                    var manager = new AutoFormulaManagerTruss();
                    manager.CalculatePlate(beam, CalculateFormulasForEnds.Both);
                }
                else if (property == "Stud")
                {
                    var manager = new AutoFormulaManagerTruss();
                    manager.CalculateStud(beam, CalculateFormulasForEnds.Both);
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Collects the frame's beams, with the two flags passed as true and false, and runs the
        /// full frame pass over them, including the Rotate180 step.
        /// </summary>
        internal static void AutoCalculateFormulas(TotalFrame totalWallFrame, Document doc)
        {
            try
            {
                var beams = totalWallFrame.GetAllFrameBeams(doc, true, false);
                AutoCalculateFormulas(doc, totalWallFrame, beams, totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
            }
            catch
            {
            }
        }

        public static void AutoCalculateFormulas(Document doc, TotalFrame frame, List<FamilyInstance> beams, XYZ frameLeftToRightDir, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both, bool setStudRotated = true)
        {
            try
            {
                // Rotation is set first for every beam passed, even when the formula step below is
                // skipped.
                if (setStudRotated == true)
                {
                    SetStudRotated(beams, frame, doc);
                }

                // Для STEEL все значения формул для реечных профилей должны обновляться
                if (GLOBAL_STATE.IsSteelTool() || (frame?.CommonWallFrameInfo?.ToolsSettings?.EnableFormulasForWoodElements ?? false))
                {
                    // Each beam is treated as updated in the current frame, so its virtual
                    // parameters are persisted.
                    foreach (var beam in beams)
                    {
                        AutoCalculateFormulas(beam, frame, calculateEnds, true);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Устанавливает значения параметра ориентации профиля Rotate180 для всех элементов фрейма,
        /// кроме профелей с присоединениями и пользовательским видом стыков
        /// </summary>
        /// <param name="beams">Все элементы фрейма</param>
        /// <param name="frame">Фрейм</param>
        /// <param name="doc">Документ</param>
        private static void SetStudRotated(List<FamilyInstance> beams, TotalFrame frame, Document doc)
        {
            try
            {
                // настройка глобальной перезаписи состояния Rotate180 для элементов фрейма
                if (BeamCreator.SetRotate180ParameterFromCustomJoins == true)
                {
                    // When the global setting takes Rotate180 from custom joins, no element in the
                    // frame is touched here.
                    return;
                }

                var fv = frame.CommonWallFrameInfo.FrameV;
                // Decides which of the two horizontal facing directions is the one that gets
                // flipped.
                var isStudStartFromLeftToRight = frame.Get180();

                // Starts from every stud type and removes the four bracing and additional-element
                // types.
                var studType = Enum.GetValues(typeof(StudType)).Cast<StudType>().ToList();
                studType.RemoveAll(x => x == StudType.BracingStud ||
                        x == StudType.BracingGroupStud ||
                        x == StudType.HorAdditionalElementStud ||
                        x == StudType.VerAdditionalElementStud);

                // Все кроме бейсера, раскосов и полноразмерных элементов
                var studs = frame.GetBeams(doc, studType, null);

                // Вертикальные плиты
                var verticalPlateBeams = frame.GetAllTopBottomPlateBeams(doc, true).Where(x => x.GetVectorOfElementLocationCurve().IsVectorsEqualAnySide(fv.BottomToTop)).ToList();

                // Вычислить все пилы из studs кроме тех что стоят на вертикальных плитах
                var studs2 = studs.Where(x => verticalPlateBeams.All(vp => x.Id != vp.Id)).ToList().FindAll(x => x.FacingOrientation.IsVectorsEqualAnySide(fv.LeftToRight));

                // Определяем пилы, которые нужно перевернуть на 180 градусов
                var rotated = new List<FamilyInstance>();

                // With Get180 false, a stud facing exactly LeftToRight is set to rotated and one
                // facing the opposite way is set to not rotated. With Get180 true the roles swap.
                if (isStudStartFromLeftToRight == false)
                {
                    // Кандидаты на переворот на 180 - пилки с ориентацией от левого края фрейма к правому
                    rotated = studs2.FindAll(x => x.FacingOrientation.IsVectorsEqual(fv.LeftToRight));
                }
                else
                {
                    // отрицательное направление фрейма (крайний элемент фрейма направлен к началу фрейма)
                    rotated = studs2.FindAll(x => x.FacingOrientation.IsVectorsEqual(fv.LeftToRight.Negate()));
                }

                rotated.ForEach(x => BeamCreator.SetIsRotated180(x, true)); // перевернуть пилки на 180 градусов
                studs2.FindAll(x => rotated.All(y => y.Id != x.Id)).ForEach(z => BeamCreator.SetIsRotated180(z, false)); // остальные пилки с ориентацией от левого края фрейма к правому оставить не перевернутыми

                // =========================================================================

                // Определяем пилки у которых ориентация от вертикальной оси фрейма
                var studsOrientationFromTopToBottom = studs.FindAll(x => x.FacingOrientation.IsVectorsEqualAnySide(fv.Normal));

                // обычная пилка ориентированная вверх фрейма
                var studsOrientationFromTopToBottomRotatedNot180 = studsOrientationFromTopToBottom.FindAll(x => x.FacingOrientation.IsVectorsEqual(fv.Normal));
                // Studs facing exactly along the frame normal are set to rotated, and those facing
                // against it are set to not rotated. This group does not depend on Get180.
                studsOrientationFromTopToBottomRotatedNot180.ForEach(x => BeamCreator.SetIsRotated180(x, true));

                // развернутая пилка  ориентированная вниз фрейма
                studsOrientationFromTopToBottom.Where(x => studsOrientationFromTopToBottomRotatedNot180.All(r => r.Id != x.Id)).ForEachExt(x => BeamCreator.SetIsRotated180(x, false));

                // Определяем горизонтальные пилки без присоединений со стороны левого края
                var studsAndCrippleByLeftToRight = studs.FindAll(x => studs2.All(stud => stud.Id != x.Id) && studsOrientationFromTopToBottom.All(external => external.Id != x.Id) && verticalPlateBeams.All(vp => vp.Id != x.Id));

                // вычисляем все вертикальные плиты которые нужно развернуть на 180 градусов
                var plateRotated180Vector = fv.BottomToTop.Negate();
                // For the remaining studs, the flip direction is downward (the negated
                // BottomToTop) for other tools but upward for the wood tool. An element facing
                // that side is set to rotated, and every other element in the group is set to not
                // rotated.
                if (GLOBAL_STATE.IsWoodTool())
                {
                    plateRotated180Vector = plateRotated180Vector.Negate();
                }

                var rotatedPlates = studsAndCrippleByLeftToRight.FindAll(plate => plate.FacingOrientation.IsVectorPointingToSide(plateRotated180Vector, 0));
                rotatedPlates.ForEach(x => BeamCreator.SetIsRotated180(x, true));
                studsAndCrippleByLeftToRight.FindAll(x => rotatedPlates.All(y => y.Id != x.Id)).ForEach(z => BeamCreator.SetIsRotated180(z, false));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Wraps the single element in a one-item list and delegates.
        /// </summary>
        internal static void AutoCalculateFormulasIfNeeded(FamilyInstance additionalElement, XYZ frameStartToEndDir, TotalFrame frame, Document doc)
        {
            try
            {
                AutoCalculateFormulasIfNeeded(new List<FamilyInstance>() { additionalElement }, frameStartToEndDir, frame, doc);
            }
            catch
            {
            }
        }

        internal static void AutoCalculateFormulasIfNeeded(List<FamilyInstance> additionalElements, XYZ frameStartToEndDir, TotalFrame frame, Document doc)
        {
            try
            {
                // Regenerating before the pass gives the calculators current geometry after
                // earlier edits, and regenerating after makes the new values visible to later
                // code. Both regenerations use the first element's document. An empty list throws
                // in First, which is swallowed, so nothing is done. Defaults apply, so Rotate180
                // is reset and both ends are calculated.
                LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(additionalElements.First().Document);
                AutoCalculateFormulas(doc, frame, additionalElements, frameStartToEndDir);
                LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(additionalElements.First().Document);
            }
            catch
            {
            }
        }

        /// <summary>
        /// An element with blank usage text counts as a stud, so unclassified elements fall to the
        /// stud side.
        /// </summary>
        public static bool IsStudByContainsOrEmptyUsage(Element element)
        {
            return IsStudByContainsOrColumn(element) || string.IsNullOrWhiteSpace(element.GetBeamUsage());
        }

        /// <summary>
        /// Returns true by any of three routes: column structural usage, stud-like usage text via
        /// IsStudByContains, or membership in the structural columns category, compared as a long
        /// id.
        /// </summary>
        public static bool IsStudByContainsOrColumn(Element element)
        {
            if (element is FamilyInstance)
            {
                if ((element as FamilyInstance).StructuralUsage == global::Autodesk.Revit.DB.Structure.StructuralInstanceUsage.Column)
                {
                    return true;
                }
            }

            if (IsStudByContains(element) == true || element?.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralColumns)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
