/*
 * Finds the Revit Level an element belongs to, and picks levels out of a document by name or by
 * elevation. Two resolvers, GetLevelAndLevelName and GetLevelOrLevelName, try a fixed sequence of
 * sources: the element's LevelId, several built-in level parameters, a containing room, and for
 * assemblies the members of the naming category. They stop at the first source that yields a
 * Level. A reference-level text parameter can leave them with only a name, which the public
 * GetLevel and GetLevelName wrappers either return or turn back into a Level by name. The
 * elevation helpers gather every element of the Levels category, sort by Elevation, match within a
 * small tolerance, and fall back to the level below or the nearest level when asked. Many methods
 * catch all exceptions and return null instead of throwing.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using View = Autodesk.Revit.DB.View;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Stateless helpers with no fields; every method reads only the document passed in or the one
    /// reached through the element.
    /// </summary>
    public static class LevelUtils
    {
        /// <summary>
        /// Reads the element's own LevelId and fetches that element, returning it only if it is a
        /// Level. A null element, an invalid id, an id of some other element type, or any exception
        /// all give null. Every resolver below tries this first.
        /// </summary>
        public static Level Level(this Element element)
        {
            Level level = null;

            try
            {
                if (element != null)
                {
                    ElementId levelId = element.LevelId;

                    // InvalidElementId means the element carries no level of its own, so no lookup
                    // is made.
                    if (levelId != ElementId.InvalidElementId)
                        level = CollectorUtils.GetElement(element.Document, levelId) as Level;
                }
            }
            catch { level = null; }
            return level;
        }

        /// <summary>
        /// Podana lista levels jest takze uzywana jeżeli jest podana
        /// </summary>
        /// <param name="document"></param>
        /// <param name="name"></param>
        /// <param name="levels"></param>
        /// <returns></returns>
        public static Level GetLevelByName(Document document, string name, List<Level> levels = null)
        {
            // Succeeds only when exactly one level has the given name, compared with string ==, so
            // case and spacing must match. No match, two levels sharing the name, or any exception
            // all return null. A supplied list is searched as it is, which lets callers collect
            // levels once and reuse them over many lookups.
            try
            {
                if (levels == null)
                    levels = GetLevelsFromDocument(document);

                List<Level> levelsByName = levels.Where(item => item.Name == name).ToList();

                if (levelsByName.Count == 1)
                    return levelsByName[0];
            }
            catch (Exception)
            {
            }


            return null;
        }

        /// <summary>
        /// Runs the full GetLevelAndLevelName chain and returns the found Level's name, otherwise
        /// the text name from the reference-level parameter, otherwise null. Because level is
        /// passed by ref, the caller also receives the resolved Level and can tell a real level
        /// from a name-only result. The incoming value of level is ignored, since the chain
        /// overwrites it at once.
        /// </summary>
        public static string GetLevelName(this Element element, ref Level level, bool skipIfPhaseNull = false, bool checkForRoomLevelInEnd = false)
        {
            string levelName = null;

            GetLevelAndLevelName(element, ref level, ref levelName, skipIfPhaseNull, checkForRoomLevelInEnd);

            // A found Level takes priority, so a name from the reference-level text is returned
            // only when no Level was resolved.
            if (level != null)
            {
                return level.Name;
            }
            else if (levelName != null)
            {
                return levelName;
            }
            return null;
        }

        /// <summary>
        /// Returns the same kind of result as the overload above but uses the shorter
        /// GetLevelOrLevelName chain. That chain skips rooms, the work-plane and schedule-level
        /// parameters and the Levels-category check, and can optionally search assembly members.
        /// </summary>
        public static string GetLevelName(Element element, bool checkAssemblyMembers = false)
        {
            Level level = null;
            string levelName = null;

            GetLevelOrLevelName(element, ref level, ref levelName, checkAssemblyMembers);
            if (level != null)
            {
                return level.Name;
            }
            else if (levelName != null)
            {
                return levelName;
            }
            return null;
        }

        /// <summary>
        /// Uses the chain with checkForRoomLevelInEnd set, so a containing room is consulted only
        /// after all parameters. When the chain ends with only a name, GetLevelByName turns it into
        /// a Level; this leaves null if several levels share the name or none matches. A call with
        /// just an element binds here rather than to the overload with checkAssemblyMembers,
        /// because C# prefers the candidate that needs no default argument.
        /// </summary>
        public static Level GetLevel(this Element element)
        {
            Level level = null;
            string levelName = GetLevelName(element, ref level, false, true);

            if (level == null && !string.IsNullOrEmpty(levelName))
            {
                level = GetLevelByName(element.Document, levelName);
            }

            return level;
        }


        /// <summary>
        /// search level or level name
        /// </summary>
        /// <param name="element"></param>
        /// <param name="level"></param>
        /// <param name="levelName"></param>
        private static void GetLevelOrLevelName(Element element, ref Level level, ref string levelName, bool checkAssemblyMembers = false)
        {

            //bez sprawdzenia czy poziom nie jest zagnieżdżony w wyższym poziomie !!!
            level = Level(element);
            // Tries, in order: the element's own LevelId, WALL_BASE_CONSTRAINT,
            // FAMILY_BASE_LEVEL_PARAM, FAMILY_LEVEL_PARAM, TRUSS_BOTTOM_LEVEL_PARAM for any
            // element type, then the reference-level text. It returns as soon as a Level is set.
            // Clearing levelName keeps a name left over from the previous assembly member in the
            // recursion from surviving when this pass finds nothing.
            levelName = null;

            if (level != null)
                return;

            Parameter parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.WALL_BASE_CONSTRAINT);

            // IntOrLong() turns the id into a number, and -1 is the value of an unset ElementId,
            // so such parameters are passed over. The is Level test lets a parameter that points
            // at some other element fall through to the next source.
            if (parameter != null && parameter.AsElementId().IntOrLong() != -1)
            {
                Element onLevelElement = CollectorUtils.GetElement(element.Document, parameter.AsElementId());
                if (onLevelElement != null && onLevelElement is Level)
                {
                    level = onLevelElement as Level;
                    return;
                }
            }
            #region BuiltInParameter.FAMILY_BASE_LEVEL_PARAM

            // Each id block below has the same shape: read the parameter, pass over a missing one
            // or one holding -1, fetch the element, and accept it only if it is a Level.
            Parameter lbParam = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);

            if (lbParam != null && lbParam.AsElementId().IntOrLong() != -1)
            {
                Element lbElement = CollectorUtils.GetElement(element.Document, lbParam.AsElementId());

                if (lbElement != null && lbElement is Level)
                {
                    level = lbElement as Level;
                    return;
                }
            }

            #endregion

            #region BuiltInParameter.FAMILY_LEVEL_PARAM wyszukiwania
            Parameter flParam = ParameterUtilsAc.GetParameter(element,
                BuiltInParameter.FAMILY_LEVEL_PARAM);

            if (flParam != null && flParam.AsElementId().IntOrLong() != -1)
            {
                Element flElement = CollectorUtils.GetElement(element.Document, flParam.AsElementId());

                if (flElement != null && flElement is Level)
                {
                    level = flElement as Level;
                    return;
                }
            }
            #endregion

            #region BuiltInParameter.TRUSS_BOTTOM_LEVEL_PARAM
            // Checked here for every element, whereas GetLevelAndLevelName reads it only for Truss
            // elements and before FAMILY_BASE_LEVEL_PARAM.
            Parameter tbParam = ParameterUtilsAc.GetParameter(element,
                BuiltInParameter.TRUSS_BOTTOM_LEVEL_PARAM);

            if (tbParam != null && tbParam.AsElementId().IntOrLong() != -1)
            {
                Element lbElement = CollectorUtils.GetElement(element.Document, tbParam.AsElementId());

                if (lbElement != null && lbElement is Level)
                {
                    level = lbElement as Level;
                    return;
                }
            }
            #endregion

            #region BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM
            // This parameter is read as text, not an id, so it can only yield a name. The part
            // after the last colon is kept and trimmed: "A : B" gives "B", and text with no colon
            // is kept whole. Unlike the fuller chain, this step does not return, so an assembly
            // still goes on to its members.
            Parameter irParam = ParameterUtilsAc.GetParameter(element, BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);

            if (irParam != null)
            {
                try
                {
                    string refLevel = irParam.AsString();
                    //irParam.AsValueString() a nie zwraca poziomu dla sciany pol-parametrycznej nizej niz poziom do którego jest zawieszona lub uciety ;/
                    if (refLevel != null)
                    {

                        string[] subs = refLevel.Split(':');
                        string subtitle = subs[subs.Length - 1].Trim();
                        levelName = subtitle;
                    }
                }
                catch
                {
                }
            }
            #endregion

            // For an assembly, looks up the category given by NamingCategoryId and searches only
            // members of that category, in the order GetMemberIds returns them; the first member
            // that resolves to a Level wins. The recursive call leaves checkAssemblyMembers false,
            // so nested assemblies are not descended. Each member call also resets levelName, so a
            // name-only result comes from the last member tried.
            if (level == null && checkAssemblyMembers && element is AssemblyInstance)
            {
                AssemblyInstance assembly = element as AssemblyInstance;
                ICollection<ElementId> assemblyMembers = new List<ElementId>();

                assemblyMembers = assembly.GetMemberIds();
                ElementId namingcategoryid = assembly.NamingCategoryId;
                Category namingCategory = element.Document.Settings.Categories.get_Item(
                    (BuiltInCategory)namingcategoryid.IntOrLong());

                foreach (ElementId id in assemblyMembers)
                {
                    Element memberElement = CollectorUtils.GetElement(element.Document, id);

                    if (memberElement != null && memberElement.Category != null &&
                        memberElement.Category.Id.IntOrLong() == namingCategory.Id.IntOrLong())
                    {
                        GetLevelOrLevelName(memberElement, ref level, ref levelName);

                        if (level != null)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the full chain with the room lookup early and an optional assembly search. A
        /// name-only result is resolved with a collector over Level elements whose string
        /// parameter, selected by the numeric id given to ElementIdWrapper.Create, equals the name.
        /// Unlike GetLevelByName, this accepts a name shared by several levels.
        /// </summary>
        public static Level GetLevel(Element element, bool checkAssemblyMembers = false)
        {
            Level level = null;
            string levelName = null;

            GetLevelAndLevelName(element, ref level, ref levelName, false, false, checkAssemblyMembers);

            if (level == null && levelName != null)
            {
                ParameterValueProvider value = new ParameterValueProvider(ElementIdWrapper.Create(-1008000L));

                FilterStringEquals evaluator = new FilterStringEquals();
                ElementParameterFilter filter = new ElementParameterFilter(new FilterStringRule(value, evaluator, levelName));

                FilteredElementCollector fec = new FilteredElementCollector(element.Document);

                // The loop breaks after the first element, so when several levels pass the filter,
                // the collector's order decides which one is returned.
                foreach (Element levelElement in fec.OfClass(typeof(Level)).WherePasses(filter).ToElements().ToList())
                {
                    level = levelElement as Level;
                    break;
                }
            }

            return level;
        }


        #region GetLevel and GetLevelName Additional Options

        /// <summary>
        /// The full resolver. It tries, in order: LevelId, WALL_BASE_CONSTRAINT,
        /// TRUSS_BOTTOM_LEVEL_PARAM for trusses, FAMILY_BASE_LEVEL_PARAM, a containing room (here
        /// or near the end, by checkForRoomLevelInEnd), FAMILY_LEVEL_PARAM, the reference-level
        /// text, the work-plane name, SCHEDULE_BASE_LEVEL_PARAM, the element itself if it is in the
        /// Levels category, and for assemblies the naming-category members. It returns at the first
        /// step that sets level, or after the reference-level step sets only levelName.
        /// </summary>
        public static void GetLevelAndLevelName(Element element, ref Level level, ref string levelName, bool skipIfPhaseNull = false, bool checkForRoomLevelInEnd = false, bool checkAssemblyMembers = false)
        {

            //bez sprawdzenia czy poziom nie jest zagnieżdżony w wyższym poziomie !!!
            level = Level(element);
            // Clearing the name matters in the assembly recursion, where the same ref variable is
            // reused for each member.
            levelName = null;

            if (level != null)
                return;

            Parameter parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.WALL_BASE_CONSTRAINT);

            if (parameter != null && parameter.AsElementId().IntOrLong() != -1)
            {
                Element onLevelElement = CollectorUtils.GetElement(element.Document, parameter.AsElementId());
                if (onLevelElement != null && onLevelElement is Level)
                {
                    level = onLevelElement as Level;
                    return;
                }
            }

            // The truss bottom level is consulted only for Truss elements here, and ahead of
            // FAMILY_BASE_LEVEL_PARAM.
            if (element is Truss)
            {
                Parameter tbParam = ParameterUtilsAc.GetParameter(element,
                    BuiltInParameter.TRUSS_BOTTOM_LEVEL_PARAM);

                if (tbParam != null && tbParam.AsElementId().IntOrLong() != -1)
                {
                    Element lbElement = CollectorUtils.GetElement(element.Document, tbParam.AsElementId());

                    if (lbElement != null && lbElement is Level)
                    {
                        level = lbElement as Level;
                        return;
                    }
                }
            }
            #region BuiltInParameter.FAMILY_BASE_LEVEL_PARAM

            Parameter lbParam = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);

            if (lbParam != null && lbParam.AsElementId().IntOrLong() != -1)
            {
                Element lbElement = CollectorUtils.GetElement(element.Document, lbParam.AsElementId());

                if (lbElement != null && lbElement is Level)
                {
                    level = lbElement as Level;
                    return;
                }
            }

            #endregion

            // With checkForRoomLevelInEnd false, the room is asked before FAMILY_LEVEL_PARAM and
            // every later source. The room's own LevelId decides, and a room without one falls
            // through. skipIfPhaseNull is passed straight to SpatialElementUtils.GetRoom.
            if (!checkForRoomLevelInEnd)
            {
                Room roomElement = SpatialElementUtils.GetRoom(element, true, skipIfPhaseNull);

                if (roomElement != null)
                {
                    Level roomLevel = Level(roomElement);

                    if (roomLevel != null)
                    {
                        level = roomLevel;
                        return;
                    }
                }
            }

            #region BuiltInParameter.FAMILY_LEVEL_PARAM wyszukiwania
            Parameter flParam = ParameterUtilsAc.GetParameter(element,
                BuiltInParameter.FAMILY_LEVEL_PARAM);

            if (flParam != null && flParam.AsElementId().IntOrLong() != -1)
            {
                Element flElement = CollectorUtils.GetElement(element.Document, flParam.AsElementId());

                if (flElement != null && flElement is Level)
                {
                    level = flElement as Level;
                    return;
                }
            }
            #endregion

            #region BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM
            // Reached only when no earlier source gave a Level. The trimmed text after the last
            // colon becomes the name, and the method returns without resolving it. So whenever
            // this parameter holds text, the work-plane, schedule, late-room and assembly steps
            // are never tried. A null string makes Split throw; the exception is caught and the
            // search continues below.
            Parameter irParam = ParameterUtilsAc.GetParameter(element, BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM);

            if (irParam != null)
            {
                try
                {
                    string refLevel = irParam.AsString();
                    //irParam.AsValueString() a nie zwraca poziomu dla sciany pol-parametrycznej nizej niz poziom do którego jest zawieszona lub uciety ;/
                    string[] subs = refLevel.Split(':');
                    string subtitle = subs[subs.Length - 1].Trim();
                    levelName = subtitle;
                    return;
                }
                catch
                {
                }
            }
            #endregion

            #region BuiltInParameter.FAMILY_WORK_PLANE
            // The work-plane text is cut the same way, and the piece after the last colon is
            // looked up with GetLevelByName. It counts only when exactly one level has that name;
            // a plane whose name matches no single level falls through.
            Parameter wpParam = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_WORK_PLANE);

            if (wpParam != null)
            {
                try
                {
                    string wpName = wpParam.AsString();
                    if (wpName != null)
                    {
                        string[] subs = wpName.Split(':');
                        string subtitle = subs[subs.Length - 1].Trim();
                        Level wpLevel = GetLevelByName(element.Document, subtitle);
                        if (wpLevel != null)
                        {
                            level = wpLevel;
                            levelName = subtitle;
                            return;
                        }
                    }
                }
                catch
                {
                }
            }
            #endregion

            #region BuiltInParameter.SCHEDULE_BASE_LEVEL_PARAM
            if (level == null)
            {
                Parameter lParam = ParameterUtilsAc.GetParameter(element, BuiltInParameter.SCHEDULE_BASE_LEVEL_PARAM);

                if (lParam != null && lParam.AsElementId().IntOrLong() != -1)
                {
                    Element schLElement = CollectorUtils.GetElement(element.Document, lParam.AsElementId());

                    if (schLElement != null && schLElement is Level)
                    {
                        level = schLElement as Level;
                        return;
                    }
                }
            }
            #endregion

            // With checkForRoomLevelInEnd true, the room is consulted only here, after every
            // parameter has failed.
            if (checkForRoomLevelInEnd)
            {
                Room roomElement = SpatialElementUtils.GetRoom(element, true, skipIfPhaseNull);

                if (roomElement != null)
                {
                    Level roomLevel = Level(roomElement);

                    if (roomLevel != null)
                    {
                        level = roomLevel;
                        return;
                    }
                }
            }

            try
            {
                // Handles an element of the Levels category passed in directly, returning both the
                // cast Level and the element's Name. A null Category throws here and is swallowed,
                // so the assembly step still runs.
                if (level == null && element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Levels)
                {
                    level = element as Level;
                    levelName = element.Name;
                    return;
                }
            }
            catch { }

            #region check if element is Assembly and try to get level from one of assembly members
            // Same member search as in GetLevelOrLevelName, but the recursion passes
            // skipIfPhaseNull and checkForRoomLevelInEnd on, while leaving checkAssemblyMembers
            // false.
            if (level == null && checkAssemblyMembers && element is AssemblyInstance)
            {
                AssemblyInstance assembly = element as AssemblyInstance;
                ICollection<ElementId> assemblyMembers = new List<ElementId>();

                assemblyMembers = assembly.GetMemberIds();
                ElementId namingcategoryid = assembly.NamingCategoryId;
                Category namingCategory = element.Document.Settings.Categories.get_Item(
                    (BuiltInCategory)namingcategoryid.IntOrLong());

                foreach (ElementId id in assemblyMembers)
                {
                    Element memberElement = CollectorUtils.GetElement(element.Document, id);

                    if (memberElement != null && memberElement.Category != null &&
                        memberElement.Category.Id.IntOrLong() == namingCategory.Id.IntOrLong())
                    {
                        GetLevelAndLevelName(memberElement, ref level, ref levelName, skipIfPhaseNull, checkForRoomLevelInEnd);

                        if (level != null)
                        {
                            return;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion

        #region GetDocumentLevels
        /// <summary>
        /// Get lists with all levels in document ordered by elevation. No project base point corection!!!
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<Level> GetDocumentLevels(Document document)
        {
            // Collects every element of the Levels category, keeps those that cast to Level, and
            // sorts them by Elevation ascending. Any exception gives null rather than an empty
            // list.
            try
            {
                List<Level> documentLevels = new List<Level>();
                FilteredElementCollector fecLevels = new FilteredElementCollector(document);


                IList<Element> levels = fecLevels.OfCategory(BuiltInCategory.OST_Levels).ToElements();

                foreach (Element e in levels)
                {
                    if (e != null)
                    {
                        Level level = e as Level;

                        if (level != null)
                        {
                            try
                            {
                                documentLevels.Add(level);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                documentLevels = documentLevels.OrderBy(level => level.Elevation).ToList();
                return documentLevels;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region GetAllLevels
        /// <summary>
        /// Get lists with all levels in document. No project base point corection!!!
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<Level> GetAllLevels(this Document document)
        {
            // Same collection without sorting, so the order is whatever the collector yields. A
            // null document gives an empty list, never null.
            List<Level> documentLevels = new List<Level>();

            if (document != null)
            {
                FilteredElementCollector fecLevels = new FilteredElementCollector(document);
                IList<Element> levels = fecLevels.OfCategory(BuiltInCategory.OST_Levels).ToElements();

                foreach (Element e in levels)
                {
                    if (e != null)
                    {
                        Level level = e as Level;

                        if (level != null)
                        {
                            try
                            {
                                documentLevels.Add(level);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            return documentLevels;
        }
        #endregion

        #region GetLevelsFromDocument
        /// <summary>
        /// Get lists with all levels in document ordered by elevation. No project base point correction!!!
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<Level> GetLevelsFromDocument(Document document)
        {
            // Same result as GetDocumentLevels, but nothing is caught, so a failure from the
            // collector reaches the caller. GetLevelByName calls this when no list is given and
            // catches such a failure itself.
            FilteredElementCollector fecLevels = new FilteredElementCollector(document);
            IList<Element> levels = fecLevels.OfCategory(BuiltInCategory.OST_Levels).ToElements();
            List<Level> documentLevels = new List<Level>();
            foreach (Element e in levels)
            {
                if (e != null)
                {
                    Level level = e as Level;
                    if (level != null)
                    {
                        double elevation = level.Elevation;
                        try
                        {
                            documentLevels.Add(level);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            documentLevels = documentLevels.OrderBy(level => level.Elevation).ToList();
            return documentLevels;
        }
        #endregion

        #region GetLevelByElevation
        /// <summary>
        /// Get level by elevation. Returns nearest level
        /// </summary>
        /// <param name="elevation"></param>
        /// <param name="lookForNearest"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public static Level GetLevelByElevation(double elevation, bool lookForNearest, Document document, bool takeBotom = false)
        {
            // Fetches the unsorted GetAllLevels list and hands it to the overload below, which
            // sorts it; the sorted list is not kept here.
            List<Level> documentLevels = GetAllLevels(document);

            return GetLevelByElevation(elevation, lookForNearest, takeBotom, ref documentLevels);
        }
        #endregion

        /// <summary>
        /// Picks a level in three stages: an exact match within 0.001, then the level below if
        /// takeBotom is set, then the nearest level if lookForNearest is set. Each stage runs only
        /// while result is still null, so an exact match always wins. Once takeBotom runs over a
        /// list with any non-null level, nothing is left for lookForNearest. A null list or any
        /// exception gives null.
        /// </summary>
        public static Level GetLevelByElevation(double elevation, bool lookForNearest, bool takeBotom, ref List<Level> levelsList)
        {
            Level result = null;

            try
            {
                // Reassigning the ref parameter hands the caller back a new list sorted by
                // Elevation in place of the one it passed.
                levelsList = levelsList.OrderBy(level => level.Elevation).ToList();

                foreach (Level level in levelsList)
                {
                    if (level != null)
                    {
                        double levelElevation = level.Elevation;

                        // There is no break, so when several levels lie within tolerance, the last
                        // one in ascending order is returned.
                        if (Math.Abs(elevation - levelElevation) < 0.001)
                        {
                            result = level;
                        }
                    }
                }

                // botttomLevel ends as the last level, in ascending order, strictly below the
                // elevation: the highest level beneath it. Example: levels at 0, 3 and 6 with
                // elevation 4.5; both 0 and 3 are below, so 3 is returned. If no level is below,
                // as with elevation -1, the nearest level tracked in the same loop (0) is returned
                // instead.
                if (result == null && takeBotom)
                {
                    double minimalRange = Double.MaxValue;
                    Level botttomLevel = null;

                    foreach (Level level in levelsList)
                    {
                        if (level != null)
                        {
                            double levelElevation = level.Elevation;
                            double range2Level = Math.Abs(elevation - levelElevation);
                            if (range2Level < minimalRange)
                            {
                                minimalRange = range2Level;
                                result = level;
                            }
                            if (elevation - levelElevation > 0)
                            {
                                botttomLevel = level;
                            }
                        }
                    }

                    if (botttomLevel != null)
                    {
                        result = botttomLevel;
                    }
                }

                // Plain nearest by absolute distance. The strict < keeps the lower level on a tie:
                // levels 0 and 4 with elevation 2 give 0.
                if (result == null && lookForNearest)
                {
                    double minimalRange = Double.MaxValue;

                    foreach (Level level in levelsList)
                    {
                        if (level != null)
                        {
                            double levelElevation = level.Elevation;
                            double range2Level = Math.Abs(elevation - levelElevation);
                            if (range2Level < minimalRange)
                            {
                                minimalRange = range2Level;
                                result = level;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Unlike the overloads above, this one neither sorts nor falls back. It collects every
        /// level within 0.001 of the elevation, in list order, and returns null when there is none.
        /// With several matches, it returns the first whose Name exactly equals desiredLevelName,
        /// else the first match. A null list or any exception gives null.
        /// </summary>
        public static Level GetLevelByElevation(List<Level> levels, double elevation, string desiredLevelName = "")
        {
            try
            {
                Level level = null;
                List<Level> elevationLevels = null;

                foreach (Level lvl in levels)
                {
                    if (lvl != null)
                    {
                        if (Math.Abs(elevation - lvl.Elevation) < 0.001)
                        {
                            if (elevationLevels == null)
                            {
                                elevationLevels = new List<Level>();
                            }

                            elevationLevels.Add(lvl);
                        }
                    }
                }

                if (elevationLevels != null)
                {
                    if (elevationLevels.Count == 1)
                    {
                        level = elevationLevels[0];
                    }
                    else
                    {
                        level = elevationLevels[0];

                        if (!string.IsNullOrEmpty(desiredLevelName))
                        {
                            foreach (Level l in elevationLevels)
                            {
                                if (l != null)
                                {
                                    if (l.Name.Equals(desiredLevelName))
                                    {
                                        level = l;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return level;
            }
            catch
            {
                return null;
            }
        }

        #region GetNearestLevel
        /// <summary>
        /// Returns nearest level based on start level elevation and top offset. No project base point correction!!!
        /// </summary>
        /// <param name="startLevelElevation"></param>
        /// <param name="offset"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public static Level GetNearestLevel(double startLevelElevation, double offset, Document document)
        {
            // Keeps only levels strictly above startLevelElevation and returns the one whose
            // height above the start is closest to offset. Example: start 0, offset 3.2, levels at
            // 0, 3 and 6; the candidates are 3 (distance 0.2) and 6 (distance 2.8), so 3 is
            // returned. With no level above the start, it returns null. Ties keep the lower level,
            // because of the strict < and the ascending order.
            try
            {
                Level resultLevel = null;

                FilteredElementCollector fecLevels = new FilteredElementCollector(document);

                IList<Element> levels = fecLevels.OfCategory(BuiltInCategory.OST_Levels).ToElements();
                List<Level> documentLevels = new List<Level>();
                foreach (Element e in levels)
                {
                    if (e != null)
                    {
                        Level level = e as Level;

                        if (level != null)
                        {
                            try
                            {
                                documentLevels.Add(level);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                documentLevels = documentLevels.OrderBy(level => level.Elevation).ToList();
                // The strict > drops a level at exactly the start elevation, so the start level
                // itself is never a candidate.
                documentLevels = documentLevels.Where(l => l.Elevation > startLevelElevation).ToList();

                double minimalRange = Double.MaxValue;

                if (documentLevels != null && documentLevels.Count > 0)
                {
                    foreach (Level l in documentLevels)
                    {
                        double st = l.Elevation - startLevelElevation;

                        double range2Level = Math.Abs(offset - st);
                        if (range2Level < minimalRange)
                        {
                            resultLevel = l;
                            minimalRange = range2Level;
                        }
                    }
                }

                return resultLevel;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Collects the document's levels unless a list is given, sorts them, and looks for an
        /// exact match within 0.001. It compares against ProjectElevation instead of Elevation when
        /// takeProjectElevation is set. Failing a match, and with lookForNearest set, it searches
        /// for the nearest level, limited to levels below when takeBotom is set. Any exception
        /// gives null.
        /// </summary>
        public static Level GetLevelByElevationOrNearest(double elevation, bool lookForNearest, Document document, List<Level> levelsList = null, bool takeBotom = false, bool takeProjectElevation = false)
        {
            try
            {
                if (levelsList == null)
                {
                    FilteredElementCollector fecLevels = new FilteredElementCollector(document);

                    IList<Element> levels = fecLevels.OfCategory(BuiltInCategory.OST_Levels).ToElements();
                    levelsList = new List<Level>();
                    foreach (Element e in levels)
                    {
                        if (e != null)
                        {
                            Level level = e as Level;

                            if (level != null)
                            {
                                try
                                {
                                    levelsList.Add(level);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }

                // The nearest search below depends on this ascending order to stop at the right
                // level.
                levelsList = levelsList.OrderBy(level => level.Elevation).ToList();

                Level resultLevel = null;

                // As in the overloads above, the last level within tolerance wins because the loop
                // does not break.
                foreach (Level level in levelsList)
                {
                    if (level != null)
                    {
                        double levelElevation = takeProjectElevation ? level.ProjectElevation : level.Elevation;

                        if (Math.Abs(elevation - levelElevation) < 0.001)
                        {
                            resultLevel = level;
                        }
                    }
                }

                // minimalRange stores the signed difference. In ascending order the difference
                // shrinks, so each level below the elevation replaces the previous one. The first
                // level above replaces it only if closer; the stored value then turns negative and
                // no later level can beat it. Example: levels 0, 3 and 6 with elevation 4 pick 0,
                // then 3 (difference 1); 6 is 2 away, not under 1, so 3 stays. With takeBotom, the
                // loop breaks at the first level above.
                if (resultLevel == null && lookForNearest)
                {
                    double minimalRange = Double.MaxValue;

                    foreach (Level level in levelsList)
                    {
                        if (level != null)
                        {
                            double levelElevation = takeProjectElevation ? level.ProjectElevation : level.Elevation;
                            double differenceRange = elevation - levelElevation;

                            if (takeBotom && differenceRange < 0.0)
                            {
                                break;
                            }

                            if (Math.Abs(differenceRange) < minimalRange)
                            {
                                minimalRange = differenceRange;
                                resultLevel = level;
                            }
                        }
                    }
                }

                // When takeBotom finds no level below, as with an elevation under the lowest
                // level, the method calls itself with only the first four arguments. takeBotom and
                // takeProjectElevation therefore revert to false, and the nearest level by
                // Elevation is taken if lookForNearest is set.
                if (takeBotom && resultLevel == null)
                {
                    resultLevel = GetLevelByElevationOrNearest(elevation, lookForNearest, document, levelsList);
                }

                return resultLevel;
            }
            catch
            {
                return null;
            }
        }

        #region GetLevelFromStartPoint
        /// <summary>
        /// Return start point level. No project base point correction!!!
        /// </summary>
        /// <param name="point"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public static Level GetLevelFromStartPoint(XYZ point, Document document)
        {
            // Walks the sorted levels in consecutive pairs and returns the lower level of the pair
            // whose range [lower, upper) holds the point's Z, or a level within 0.0001 of Z.
            // Example: with levels 0, 3 and 6, Z 4 gives 3, Z 6 gives 6, and Z 7 gives 6 after the
            // loop. A Z below the lowest level gives null, as do an empty level list and any
            // exception, such as from a null point.
            try
            {
                double cordZ = point.Z;


                FilteredElementCollector fecLevels = new FilteredElementCollector(document);
                IList<Element> levels = fecLevels.OfCategory(BuiltInCategory.OST_Levels).ToElements();

                List<Level> documentLevels = new List<Level>();
                foreach (Element e in levels)
                {
                    if (e != null)
                    {
                        Level level = e as Level;
                        if (level != null)
                        {
                            try
                            {
                                documentLevels.Add(level);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                documentLevels = documentLevels.OrderBy(level => level.Elevation).ToList();
                Level lastLevel = null;

                foreach (Level level in documentLevels)
                {
                    if (level != null)
                    {
                        if (lastLevel == null)
                        {
                            lastLevel = level;
                        }
                        else
                        {
                            if (cordZ >= lastLevel.Elevation && cordZ < level.Elevation)
                            {
                                return lastLevel;
                            }

                            // Reached only when Z lies outside [lower, upper). This catches a Z
                            // equal to the upper level, or one just under the lower level:
                            // -0.00005 with levels 0 and 3 gives 0. A Z just under the upper level
                            // is already taken by the range test and gives the lower level.
                            if (Math.Abs(cordZ - level.Elevation) < 0.0001)
                            {
                                return level;
                            }
                            if (Math.Abs(cordZ - lastLevel.Elevation) < 0.0001)
                            {
                                return lastLevel;
                            }
                            lastLevel = level;
                        }
                    }
                }

                // A Z above the top level, or within tolerance of it, returns the top level.
                // Anything left over lies below the lowest level and gives null; with a single
                // level, only Z at or above it matches.
                if (lastLevel != null)
                {
                    if (cordZ > lastLevel.Elevation || Math.Abs(cordZ - lastLevel.Elevation) < 0.0001)
                    {
                        return lastLevel;
                    }
                    return null;
                }
                return lastLevel;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Fetches the element named by the level's type id and returns it only if it is a
        /// LevelType. A null level or any exception gives null.
        /// </summary>
        public static LevelType GetLevelType(Level level)
        {
            try
            {
                if (level != null)
                {
                    return CollectorUtils.GetElement(level.Document, level.GetTypeId()) as LevelType;
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Looks first at the element's top-level parameters. Only if neither holds a Level does it
        /// take the top corner of the bounding box, pass it through
        /// TransformUtils.TransformPointByProjectLocation, and return the lowest level whose
        /// Elevation satisfies IsMoreOrEqual against that Z. A supplied level list is used instead
        /// of collecting one. A missing bounding box or any other exception gives null.
        /// </summary>
        public static Level GetLevelAbove(Element element, List<Level> allLevels = null)
        {
            Level resultLevel = null;

            try
            {
                resultLevel = GetLevelAboveByBuiltInParameter(element);

                if (resultLevel == null)
                {
                    BoundingBoxXYZ bbox = element.get_BoundingBox(null);
                    // get_BoundingBox(null) asks for the element's model box rather than one tied
                    // to a view; its Max corner is what the level elevations are compared with.
                    XYZ point = TransformUtils.TransformPointByProjectLocation(bbox.Max, element.Document, false);

                    if (allLevels == null)
                        allLevels = GetAllLevels(element.Document);

                    // Filtering and then ordering by Elevation ascending makes FirstOrDefault
                    // return the lowest qualifying level, or null when no level is high enough.
                    resultLevel = allLevels.Where(l => l.Elevation.IsMoreOrEqual(point.Z)).OrderBy(l=>l.Elevation).FirstOrDefault();
                }
            }
            catch
            {
            }

            return resultLevel;
        }

        /// <summary>
        /// Tries WALL_HEIGHT_TYPE first and FAMILY_TOP_LEVEL_PARAM second. The cast drops any value
        /// that is not a Level, and exceptions are swallowed, so the result is always a Level or
        /// null.
        /// </summary>
        public static Level GetLevelAboveByBuiltInParameter(Element element)
        {
            Level level = null;

            try
            {
                level = ParameterUtilsAc.GetParameterValueAsElement(element, BuiltInParameter.WALL_HEIGHT_TYPE) as Level;

                if (level == null)
                {
                    level = ParameterUtilsAc.GetParameterValueAsElement(element, BuiltInParameter.FAMILY_TOP_LEVEL_PARAM) as Level;
                }
            }
            catch
            {
            }

            return level;
        }
    }
}
