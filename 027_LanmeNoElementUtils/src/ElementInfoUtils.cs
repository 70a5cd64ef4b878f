/*
 * Reads descriptive data from Revit elements: family and type names, marks and type marks,
 * grouping keys, category ids, volume, area, compound-structure and face materials, system type
 * names and family symbols. It also checks whether a selection can change type and wraps
 * ChangeTypeId. Every member is static and the class keeps no state. Parameter reads go through
 * ParameterUtilsAc and id lookups through CollectorUtils.GetElement. Name and mark lookups try a
 * FamilyInstance's type first, then the type found through SYMBOL_ID_PARAM, then the element's own
 * parameters. Many methods catch exceptions and return a fallback such as "", "Unknown type", -1,
 * 0 or null instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils.PartUtilities;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Helper methods to read information from Revit elements.
    /// </summary>
    public static class ElementInfoUtils
    {
        #region Name of Family and Type

        /// <summary>
        /// Returns only the combined "family : type" text from GetFamilyAndTypeInfo and discards
        /// the separate names and the space. skipSpace is passed on as skipSpaceIfNull.
        /// </summary>
        public static string GetFamilyAndTypeName(Element element, bool skipSpace = false)
        {
            string familyName = string.Empty;
            string typeName = string.Empty;
            string familyTypeName = string.Empty;
            Space space = null;
            try
            {
                // An exception part-way through is swallowed, so familyTypeName is returned as it
                // stood at that moment, which is the initial empty string if nothing was set yet.
                GetFamilyAndTypeInfo(element, ref familyName, ref typeName, ref familyTypeName, ref space, skipSpace);
            }
            catch (Exception) { }
            return familyTypeName;
        }

        /// <summary>
        /// Get Family and Type name.
        /// </summary>
        /// <param name="familySymbol"></param>
        /// <returns></returns>
        public static string GetFamilyAndTypeName(ElementType familySymbol)
        {
            // The cast gives null for any ElementType that is not a FamilySymbol. The FamilySymbol
            // overload then throws on the null and returns "Unknown type". Because the argument's
            // static type is FamilySymbol, overload resolution picks that overload and does not
            // recurse.
            return GetFamilyAndTypeName(familySymbol as FamilySymbol);
        }

        /// <summary>
        /// Get Family and Type name.
        /// </summary>
        /// <param name="familySymbol"></param>
        /// <returns></returns>
        public static string GetFamilyAndTypeName(FamilySymbol familySymbol)
        {
            try
            {
                // Builds "Family : Type" with a space on both sides of the colon, e.g. family
                // "Desk" and type "Large" give "Desk : Large". A null symbol or family throws, and
                // the catch turns that into "Unknown type".
                return familySymbol.Family.Name + " : " + familySymbol.Name;
            }
            catch (Exception) { }
            return "Unknown type";
        }

        /// <summary>
        /// Extension method that reads both names from the element's own parameters. The separator
        /// is ": " with no leading space, unlike the " : " used by the other builders, so the two
        /// formats never compare equal for the same element.
        /// </summary>
        public static string GetFamilyAndTypeNameFromParameter(this Element element)
        {
            try
            {
                return ParameterUtilsAc.GetParameterValueString(element, BuiltInParameter.ALL_MODEL_FAMILY_NAME) + ": " + ParameterUtilsAc.GetParameterValueString(element, BuiltInParameter.SYMBOL_NAME_PARAM);
            }
            catch (Exception) { }
            return "Unknown type";
        }

        /// <summary>
        /// Get mark for a element
        /// </summary>
        /// <param name="hostElement"></param>
        /// <returns></returns>
        public static object GetMark(Element hostElement)
        {
            // The declared return type is object, but both paths return a string: the mark text,
            // or "" when reading throws.
            try
            {
                return ParameterUtilsAc.GetParameterValueString(hostElement, BuiltInParameter.ALL_MODEL_MARK);
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Get element's familyName.
        /// </summary>
        public static string GetFamilyName(ElementType elementType)
        {
            try
            {
                // Any failure, including a null result from GetParameter dereferenced here, ends
                // in the catch and gives "".
                return ParameterUtilsAc.GetParameter(elementType, BuiltInParameter.ALL_MODEL_FAMILY_NAME).AsString();
            }
            catch (Exception) { }
            return "";
        }

        /// <summary>
        /// Get element's familyName.
        /// </summary>
        public static string GetFamilyName(Element element)
        {
            // Tries four sources in order and stops at the first non-blank value: the element's
            // ALL_MODEL_FAMILY_NAME, its SYMBOL_FAMILY_NAME_PARAM, then the same two parameters on
            // its element type. At each step AsString is tried first, and AsValueString only when
            // that result is blank.
            string familyName = "";
            try
            {
                Parameter parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                if (parameter != null)
                {
                    familyName = parameter.AsString();
                    if (string.IsNullOrWhiteSpace(familyName))
                    {
                        familyName = parameter.AsValueString();
                    }
                }
                // Falls through to the next source only when the earlier one gave null, empty or
                // whitespace. A non-blank first value skips everything below.
                if (string.IsNullOrWhiteSpace(familyName))
                {
                    parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                    if (parameter != null)
                    {
                        familyName = parameter.AsString();
                        if (string.IsNullOrWhiteSpace(familyName))
                        {
                            familyName = parameter.AsValueString();
                        }
                    }

                    //try to get the family name from the element type
                    if (string.IsNullOrWhiteSpace(familyName))
                    {
                        // GetElementType returns the element itself when it already is an
                        // ElementType, so for a type the same two parameters are read a second
                        // time.
                        Element elementType = GetElementType(element);
                        if (elementType != null)
                        {
                            parameter = ParameterUtilsAc.GetParameter(elementType, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                            if (parameter != null)
                            {
                                familyName = parameter.AsString();
                                if (string.IsNullOrWhiteSpace(familyName))
                                {
                                    familyName = parameter.AsValueString();
                                }
                            }
                            if (string.IsNullOrWhiteSpace(familyName))
                            {
                                parameter = ParameterUtilsAc.GetParameter(elementType, BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                                if (parameter != null)
                                {
                                    familyName = parameter.AsString();
                                    if (string.IsNullOrWhiteSpace(familyName))
                                    {
                                        familyName = parameter.AsValueString();
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }
            catch (Exception) { }
            // Returns the last value read even when it is blank. If an exception occurs, the value
            // reached before it is kept.
            return familyName;
        }

        /// <summary>
        /// Get element FamilyName and TypeName.
        /// </summary>
        public static void GetFamilyAndTypeName(Element element, ref string familyName, ref string typeName)
        {
            // Family instances take the family from Symbol.Family and the type name from the
            // element found through GetTypeId. Nothing in this method catches exceptions, so a
            // null type element here throws to the caller.
            if(element is FamilyInstance)
            {
                var famInstance = element as FamilyInstance;
                Element symbol = GetObjectTypeAsElement(famInstance);

                familyName = famInstance.Symbol.Family.Name;
                typeName = symbol.Name;
            }
            else
            {
                // Other elements find their type through SYMBOL_ID_PARAM. If that parameter is
                // missing, both ref values stay exactly as the caller passed them, so callers
                // should initialise them.
                Parameter parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.SYMBOL_ID_PARAM);
                if (parameter != null)
                {
                    Parameter elementTypeParameter = null;
                    ElementId typeId = parameter.AsElementId();
                    // When the id resolves, both names are read from the type element. A parameter
                    // missing there leaves the matching ref untouched.
                    Element typeIdElement = CollectorUtils.GetElement(element.Document, typeId);
                    if (typeIdElement != null)
                    {
                        elementTypeParameter = ParameterUtilsAc.GetParameter(typeIdElement, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                        if (elementTypeParameter != null)
                        {
                            familyName = elementTypeParameter.AsString();
                        }
                        elementTypeParameter = ParameterUtilsAc.GetParameter(typeIdElement, BuiltInParameter.SYMBOL_NAME_PARAM);
                        if (elementTypeParameter != null)
                        {
                            typeName = elementTypeParameter.AsString();
                        }
                    }
                    else
                    {
                        // When the id does not resolve, the element's own parameters are read
                        // instead. Each read has its own try, so a failure on the family name
                        // still lets the type name be read.
                        try
                        {
                            elementTypeParameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                            if (elementTypeParameter != null)
                            {
                                familyName = elementTypeParameter.AsString();
                            }
                        }
                        catch { }
                        try
                        {
                            elementTypeParameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.SYMBOL_NAME_PARAM);
                            if (elementTypeParameter != null)
                            {
                                typeName = elementTypeParameter.AsString();
                            }
                        }
                        catch { }
                    }
                    
                }
            }
                
        }
        /// <summary>
        /// Get element FamilyName and TypeName.
        /// </summary>
        public static void GetFamilyAndTypeInfo(Element element, ref string familyName, ref string typeName, ref string familyTypeName, ref Space space, bool skipSpaceIfNull = false)
        {
            // Follows the same lookup order as the ref overload of GetFamilyAndTypeName, and also
            // fills the combined name and, for family instances only, the Space. Any ref not set
            // on the path taken keeps the caller's value.
            var famInstance = element as FamilyInstance;
            if (famInstance != null)
            {
                Element symbol = GetObjectTypeAsElement(famInstance);

                familyName = famInstance.Symbol.Family.Name;
                typeName = symbol.Name;

                // The combined text uses ALL_MODEL_TYPE_NAME from the type element, not typeName,
                // and is set only when that parameter exists. For example, family "Chair" with
                // type name "Std" gives "Chair : Std".
                Parameter parameter = ParameterUtilsAc.GetParameter(symbol, BuiltInParameter.ALL_MODEL_TYPE_NAME);
                if (parameter != null)
                {
                    familyTypeName = familyName + " : " + parameter.AsString();
                }
                try
                {
                    // space is assigned only when skipSpaceIfNull is false and the instance
                    // reports a non-null Space. An exception while reading Space is swallowed and
                    // leaves space unchanged.
                    if(!skipSpaceIfNull && famInstance.Space != null)
                    space = famInstance.Space;
                }
                catch (Exception) { }
            }
            else
            {
                Parameter parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.SYMBOL_ID_PARAM);
                if (parameter != null)
                {
                    Parameter elementTypeParameter = null;
                    ElementId typeId = parameter.AsElementId();
                    Element typeIdElement = CollectorUtils.GetElement(element.Document, typeId);
                    if(typeIdElement != null)
                    {
                        elementTypeParameter = ParameterUtilsAc.GetParameter(typeIdElement, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                        if (elementTypeParameter != null)
                        {
                            familyName = elementTypeParameter.AsString();
                        }
                        elementTypeParameter = ParameterUtilsAc.GetParameter(typeIdElement, BuiltInParameter.SYMBOL_NAME_PARAM);
                        if (elementTypeParameter != null)
                        {
                            typeName = elementTypeParameter.AsString();
                        }
                        // The combined name is built only when both parts are non-empty; otherwise
                        // familyTypeName keeps its incoming value.
                        if (!string.IsNullOrEmpty(typeName) && !string.IsNullOrEmpty(familyName))
                            familyTypeName = familyName + " : " + typeName;
                    }
                    else
                    {
                        try
                        {
                            elementTypeParameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                            if (elementTypeParameter != null)
                            {
                                familyName = elementTypeParameter.AsString();
                            }
                        }
                        catch { }
                        try
                        {
                            elementTypeParameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.SYMBOL_NAME_PARAM);
                            if (elementTypeParameter != null)
                            {
                                typeName = elementTypeParameter.AsString();
                            }
                        }
                        catch { }
                        // The fallback path uses the same rule: both parts must be non-empty
                        // before "family : type" is written.
                        try
                        {
                            if (!string.IsNullOrEmpty(typeName) && !string.IsNullOrEmpty(familyName))
                                familyTypeName = familyName + " : " + typeName;
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a unique Id for the element within the document and can be used to find the host file
        /// </summary>
        public static string GetFullId(Element element)
        {
            try
            {
                // Joins the numeric element id and the document's PathName with a dash, so element
                // 4512 in a document with path P gives "4512-P". The path keeps equal ids from
                // different documents apart. Any exception returns null.
                long id = element.Id.IntOrLong();
                return id + "-" + element.Document.PathName;
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// return unique family/category for family instances and Assembly to be able to find same elements from schedule table
        /// </summary>
        public static string GetElementUniqueSpecificId(Element element)
        {
            // Builds a grouping key by concatenating, with no separators, the type id, assembly
            // instance id, group id and parameter count. For example, pieces that render as 301,
            // -1 and -1 with 42 parameters give "301-1-142".
            ElementId typeId = element.GetTypeId();
            if(typeId == ElementId.InvalidElementId)
            {
                // Such elements use their own id, so they only share a key with that same element.
                typeId = element.Id; //some elements type is invalidElement, but the symbol id can be used as type
            }            
            string id = typeId.IntOrLong().ToString() + element.AssemblyInstanceId.IntOrLong().ToString() + element.GetGroupID().IntOrLong().ToString();
            try
            {
                // The parameter count separates elements that match on type, assembly and group
                // but carry different parameter sets. If reading the parameters throws, the key is
                // returned without the count.
                var parameters = element.ParametersSet();            
                id += parameters.Size.ToString();
            }
            catch { }
            return id;
        }

        /// <summary>
        /// return unique family/category for family instances and Assembly to be able to find same elements from schedule table
        /// </summary>
        public static string GetElementUniqueSpecificIdByFamilyNameCategoryAssemblyAndGroup(Element element)
        {
            // Keys on family name instead of type id. If Category is null, the ?. chain yields
            // null, which string concatenation treats as empty, so the key then has no category
            // part.
            return GetFamilyName(element) + element.Category?.Id?.IntOrLong().ToString() + element.AssemblyInstanceId.IntOrLong().ToString() + element.GetGroupID().IntOrLong().ToString();
        }

        public static string GetElementUniqueSpecificIdByFamilyNameAndCategory(Element element)
        {
            // Follows the same null-category rule: a missing category adds nothing to the key.
            string id = GetFamilyName(element) + element.Category?.Id?.IntOrLong().ToString();

            // For Part elements the key also gets "+SourceCategory" followed by the category id of
            // the element returned by GetPartParent. This keeps parts with the same family name
            // but different source categories in separate groups.
            if (element is Part)
            {
                var part = element as Part;
                var partParent = part.GetPartParent();
                if(partParent != null && partParent.Category != null && partParent.Category.Id != null && partParent.Category.Id != ElementId.InvalidElementId)
                {
                    id += $"+SourceCategory{partParent.Category.Id.IntOrLong()}";
                }
            }

            return id;
        }

        /// <summary>
        /// Get element Type Mark.
        /// </summary>
        public static string GetTypeMark(Element elType)
        {
            try
            {
                // Reads ALL_MODEL_TYPE_MARK from whatever element is passed, so callers should
                // pass the type element. An exception gives "".
                return ParameterUtilsAc.GetParameterValueString(elType, BuiltInParameter.ALL_MODEL_TYPE_MARK);
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Get element Type Mark from tse id parameter.
        /// </summary>
        public static string GetTypeMarkInfo(Element element)
        {
            // Family instances read the mark from their type element. If that lookup returns null,
            // the null goes to GetTypeMark, whose catch returns "" if the read throws.
            if (element is FamilyInstance)
            {
                return GetTypeMark(GetObjectTypeAsElement(element as FamilyInstance));
            }
            else
            {
                // Other elements resolve their type through SYMBOL_ID_PARAM. Without that
                // parameter the result is "" and the element's own mark is not read.
                Parameter parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.SYMBOL_ID_PARAM);
                if (parameter != null)
                {
                    ElementId typeId = parameter.AsElementId();
                    Element typeIdElement = CollectorUtils.GetElement(element.Document, typeId);
                    if (typeIdElement != null)
                    {
                        return GetTypeMark(typeIdElement);
                    }
                    else
                    {
                        // When the type id does not resolve, the element's own type-mark parameter
                        // is read instead.
                        try
                        {
                            return GetTypeMark(element);
                        }
                        catch { }
                    }
                }
            }
            
            return "";
        }

        #endregion

        #region comparer

        /// <summary>
        /// Compare 2 elements
        /// </summary>
        public static bool Compare(Element oElement1, Element oElement2)
        {
            // Two nulls count as equal and one null as different. Otherwise only UniqueId decides,
            // so one element fetched twice as two objects compares true.
            if ((oElement1 == null && oElement2 != null) || (oElement1 != null && oElement2 == null))
            {
                return false;
            }
            if (oElement1 != null && oElement2 != null && oElement1.UniqueId != oElement2.UniqueId)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Element Type


        /// <summary>
        /// Get family Type as Element.
        /// </summary>
        public static Element GetObjectTypeAsElement(this Element element, Document doc = null)
        {
            // Looks up the element referenced by GetTypeId in the element's own document. Returns
            // null for a null element or when anything throws.
            try
            {
                if (element != null)
                {
                    ElementId typeId = element.GetTypeId();
                    return CollectorUtils.GetElement(element.Document, typeId);
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Get family Type as ElementType.
        /// </summary>
        public static ElementType GetObjectTypeAsElementType(this Element element)
        {
            // Unlike GetElementType, this always goes through GetTypeId, so passing an ElementType
            // does not just return the element itself.
            return GetObjectTypeAsElement(element) as ElementType;
        }

        
        /// <summary>
        /// Get family Type as ElementType.
        /// </summary>
        public static ElementType GetElementType(this Element element)
        {
            try
            {
                if (element != null)
                {
                    
                    // Types are returned as they are, so callers may pass either an instance or
                    // its type and get the type back.
                    if (element is ElementType)
                    {
                        return element as ElementType;
                    }

                    ElementId typeId = element.GetTypeId();
                    // An invalid type id returns null without a lookup.
                    if (typeId != null && typeId != ElementId.InvalidElementId)
                    {
                        return CollectorUtils.GetElement(element.Document, typeId) as ElementType;
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns ElementType.FamilyName, read from the type's property rather than a parameter,
        /// or an empty string when no type is found.
        /// </summary>
        public static string GetFamilyNameFromElementType(Element element)
        {
            var elementType = GetElementType(element);
            if(elementType != null)
            {
                return elementType.FamilyName;
            }
            return string.Empty;
        }

        /// <summary>
        /// If family type, return its symbole Id, else return its type Id. 
        /// </summary>
        public static ElementId GetElementTypeId(Element element)
        {
            // Mirrors GetElementType: a type's own id, otherwise its GetTypeId value. A null
            // element or an exception gives InvalidElementId.
            try
            {
                if (element != null)
                {
                    if (element is ElementType)
                    {
                        return element.Id;
                    }

                    return element.GetTypeId();
                }
            }
            catch { }
            return ElementId.InvalidElementId;
        }

        /// <summary>
        /// Get element category Id. 
        /// </summary>
        public static long GetCategoryId(Element element)
        {
            // -1 means "no category": a null Category throws inside the try and ends on that
            // value.
            try
            {
                return element.Category.Id.IntOrLong();
            }
            catch (Exception) { }
            return -1;
        }

        /// <summary>
        /// Check if it's a window/door and not null. 
        /// </summary>
        public static bool IsWindowOrDoor(Element element)
        {
            try
            {
                // Compares the numeric category id with the built-in Doors and Windows category
                // values. Elements without a category, or any exception, give false.
                if (element.Category != null && (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors || element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        #endregion

        #region geometry management

        /// <summary>
        /// Get element volume from parameter and piping properly.
        /// </summary>
        public static double GetVolume(Element e)
        {
            // Prefers the HOST_VOLUME_COMPUTED parameter. Geometry is summed only when the element
            // has no such parameter, so a parameter holding 0 is returned as 0 with no geometry
            // fallback. Both sources give Revit internal units.
            double volume = 0;
            Parameter parameter = ParameterUtilsAc.GetParameter(e, BuiltInParameter.HOST_VOLUME_COMPUTED);
            if (parameter != null)
            {
                volume = parameter.AsDouble();
            }
            else //parse geometry to get its volume
            {
                GeometryElement geoElt = GeometryObjectUtils.GetGeometryElement(e); //try to get geometry
                // Makes two passes over the geometry. The first adds solids at the top level; the
                // second adds solids one level inside each GeometryInstance's SymbolGeometry.
                // Deeper nesting is not visited. For example, a top-level solid of 2.0 plus an
                // instance solid of 0.5 gives 2.5.
                if (geoElt != null && geoElt.Count() > 0)
                {
                    foreach (GeometryObject geoObj in geoElt)
                    {
                        Solid s = geoObj as Solid;
                        if (s != null)
                        {
                            volume += s.Volume;
                        }
                    }

                    foreach (GeometryObject geoObj in geoElt)
                    {
                        GeometryInstance geoInstance = geoObj as GeometryInstance;
                        if (geoInstance != null && geoInstance.SymbolGeometry != null && geoInstance.SymbolGeometry != null)
                        {
                            foreach (GeometryObject geoObj2 in geoInstance.SymbolGeometry)
                            {
                                Solid s = geoObj2 as Solid;
                                if (s != null)
                                {
                                    volume += s.Volume;
                                }
                            }
                        }
                    }
                }
            }
            return volume;
        }

        /// <summary>
        /// Calculate area indifferently if it's a wall, a system family or a basic family.
        /// </summary>
        public static double CalculateArea(Element element)
        {
            // The type element is fetched up front but is used only by the last width-by-length
            // fallback.
            Element elType = GetObjectTypeAsElement(element);
            double area = 0;
            Parameter parameter;
            // This branch sizes the instance from GetWidthAndHeight, so width 3 and height 7 give
            // an area of 21.
            if (element is FamilyInstance && element.Category != null && element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors | element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows) //it should never be here
            {
                FamilyInstance fi = element as FamilyInstance;
                double width = 0, height = 0;
                fi.GetWidthAndHeight(ref width, ref height);
                area = width * height;
            }
            else
            {
                // Otherwise the first parameter that exists wins, in the order HOST_AREA_COMPUTED,
                // ROOM_AREA, WINDOW_AREA. Presence is what counts, so an existing parameter
                // holding 0 ends the search.
                parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.HOST_AREA_COMPUTED);
                if (parameter != null)
                {
                    area = parameter.AsDouble();
                }
                else
                {
                    parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.ROOM_AREA);
                    if (parameter != null)
                    {
                        area = parameter.AsDouble();
                    }
                    else
                    {
                        parameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.WINDOW_AREA);
                        if (parameter != null)
                        {
                            area = parameter.AsDouble();
                        }
                        else
                        {
                            // The last resort multiplies WALL_ATTR_WIDTH_PARAM by
                            // CURVE_ELEM_LENGTH, first on the instance and then on the type. Both
                            // must exist on the same element: width 0.5 and length 10 give 5. If
                            // nothing matches, the area stays 0.
                            Parameter widthParam = ParameterUtilsAc.GetParameter(element, BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
                            Parameter lengthParam = ParameterUtilsAc.GetParameter(element, BuiltInParameter.CURVE_ELEM_LENGTH);
                            if (widthParam != null && lengthParam != null)
                            {
                                area = widthParam.AsDouble() * lengthParam.AsDouble();
                            }
                            else
                            if (elType != null) //try to get parameter from type if available
                            {
                                widthParam = ParameterUtilsAc.GetParameter(elType, BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
                                lengthParam = ParameterUtilsAc.GetParameter(elType, BuiltInParameter.CURVE_ELEM_LENGTH);
                                if (widthParam != null && lengthParam != null)
                                {
                                    area = widthParam.AsDouble() * lengthParam.AsDouble();
                                }
                            }
                        }
                    }
                }
            }
            return area;
        }

        #endregion

        #region Materials

        /// <summary>
        /// Get element compound structure if available.
        /// </summary>
        public static CompoundStructure GetCompoundStructure(Element element)
        {
            try
            {
                // Roofs, walls and floors read the structure from their own type property.
                RoofBase roofBase = element as RoofBase;
                if (roofBase != null)
                {
                    return roofBase.RoofType.GetCompoundStructure();
                }
                else
                {
                    Wall wall = element as Wall;
                    if (wall != null)
                    {
                        return wall.WallType.GetCompoundStructure();
                    }
                    else
                    {
                        Floor floor = element as Floor;
                        if (floor != null)
                        {
                            return floor.FloorType.GetCompoundStructure();
                        }
                        else
                        {
                            // Any other CeilingAndFloor gets the structure from its type cast to
                            // HostObjAttributes. Floor derives from CeilingAndFloor, so the Floor
                            // test must come before this one. Any other element, or any exception,
                            // gives null.
                            if (element is CeilingAndFloor)
                            {
                                HostObjAttributes elType = GetObjectTypeAsElementType(element) as HostObjAttributes;
                                if (elType != null)
                                {
                                    return elType.GetCompoundStructure();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Get element wall material if available.
        /// </summary>
        public static Material GetMaterialFromCompoundStructure(Element element, bool first)
        {
            // With first set to true, returns the first layer's material. With first set to false,
            // every matching layer overwrites mat, so the last layer's material wins. Returns null
            // when there is no compound structure.
            Material mat = null;
            CompoundStructure compoundStructure = GetCompoundStructure(element);
            if (compoundStructure != null)
            {
                IList<CompoundStructureLayer> layers = compoundStructure.GetLayers();
                if (layers != null)
                {
                    foreach (CompoundStructureLayer layer in layers)
                    {
                        // Layers whose MaterialId does not resolve to a Material are skipped and
                        // do not affect the result.
                        Element possibleMaterial = CollectorUtils.GetElement(element.Document, layer.MaterialId.IntOrLong());
                        if (possibleMaterial is Material)
                        {
                            mat = possibleMaterial as Material;
                            if (first)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return mat;
        }

        public static string GetFaceMaterialName(Document document, Face face)
        {
            try
            {
                // Returns the Name of whatever element the face's material id resolves to, not
                // only Material instances. Gives "" when nothing resolves or on an exception.
                var material = CollectorUtils.GetElement(document, face.MaterialElementId);
                if (material == null)
                    return "";

                return material.Name;
            }
            catch (Exception) { }
            return "";
        }

        public static Material GetFaceMaterial(Document document, Face face)
        {
            try
            {
                // Unlike GetFaceMaterialName, returns only a real Material; any other resolved
                // element gives null.
                var material = CollectorUtils.GetElement(document, face.MaterialElementId);
                if (material != null && material is Material)
                    return material as Material;
            }
            catch (Exception) { }
            return null;
        }

        #endregion

        #region Revit manipulations

        /// <summary>
        /// Return true if all elements' data can be changed via ChangeTypeId (only FamilyInstance which are not curtain panel)
        /// </summary>
        public static bool CheckIfChangeTypeIsAvailable(List<Element> selectedElements)
        {
            // Fails fast: the first element that is not a FamilyInstance, or that
            // CanHaveTypeAssigned rejects, returns false. An empty list returns true.
            foreach (Element element in selectedElements)
            {
                if (element is FamilyInstance)
                {
                    if ((element as FamilyInstance).CanHaveTypeAssigned())
                    {
                        continue;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keep data from valid type assigned element and fill invalid data into invalidChangeTypeElements
        /// </summary>
        /// <param name="selectedElements"></param>
        /// <param name="invalidChangeTypeElements">to set invalid type ass. elements</param>
        public static List<Element> CheckIfChangeTypeIsAvailable(List<Element> selectedElements, ref List<Element> invalidChangeTypeElements)
        {

            // Instances that accept a type go into the returned list; everything else is appended
            // to invalidChangeTypeElements. That list is created only when null, so entries
            // already in it are kept.
            List<Element> validTypedAssignedElement = new List<Element>();
            if (invalidChangeTypeElements == null)
                invalidChangeTypeElements = new List<Element>();

            // If anything throws, both lists are returned as they stood when the exception
            // occurred.
            try
            {
                foreach (Element element in selectedElements)
                {
                    if (element is FamilyInstance)
                    {
                        FamilyInstance famInstance = element as FamilyInstance;
                        if (famInstance != null && famInstance.CanHaveTypeAssigned())
                        {
                            validTypedAssignedElement.Add(famInstance);
                        }
                        else
                        {
                            invalidChangeTypeElements.Add(famInstance);
                        }
                    }
                    else
                    {
                        invalidChangeTypeElements.Add(element);
                    }
                }
            }
            catch { }
            return validTypedAssignedElement;

        }

        /// <summary>
        /// Check if all element are FamilyInstance, and are of the same family type
        /// It won't check if type is a system family.
        /// </summary>
        public static bool CheckIfChangeTypeIsAvailable(List<Element> selectedElements, out Family fam)
        {
            try
            {
                // fam is the family of the first element, and every later element must share that
                // family's Id. An empty list returns true with fam null. An early false can leave
                // fam set to the first element's family; an exception resets it to null.
                fam = null;
                foreach (Element element in selectedElements)
                {
                    if (element is FamilyInstance)
                    {
                        if (!(element as FamilyInstance).CanHaveTypeAssigned())
                        {
                            return false;
                        }
                        if (fam == null)
                        {
                            fam = (element as FamilyInstance).Symbol.Family; //first element
                        }
                        else if (fam.Id != (element as FamilyInstance).Symbol.Family.Id) //not same type, return
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                fam = null;
            }
            return false;
        }

        /// <summary>
        /// Change element type without locking it.
        /// </summary>
        public static ElementId ChangeTypeId<T>(ref T element, ElementId elementId) where T : Element
        {
            try
            {
                // The document is captured before the change because the ref may be replaced
                // afterwards.
                Document doc = element.Document;
                ElementId newTypeId = element.ChangeTypeId(elementId);
                // When the returned id is not -1, the ref is replaced with the element fetched by
                // that id cast to T, which is null if the cast fails. The returned id is passed
                // back either way. An exception returns null and leaves the ref unchanged.
                if (newTypeId.IntOrLong() != -1)
                {
                    element = CollectorUtils.GetElement(doc, newTypeId) as T;
                }
                return newTypeId;
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Change element type without locking it.
        /// </summary>
        public static ElementId ChangeTypeId(ref Element element, ElementId elementId, ref bool error)
        {
            // Works like the generic version but without the cast. error is only ever set to true,
            // on an exception, and never reset, so callers should initialise it to false.
            try
            {
                Document doc = element.Document;
                ElementId newTypeId = element.ChangeTypeId(elementId);
                if (newTypeId.IntOrLong() != -1)
                {
                    Element newElement = CollectorUtils.GetElement(doc, newTypeId);
                    element = newElement;
                }
                return newTypeId;
            }
            catch (Exception)
            {
                error = true;
            }
            return null;
        }

        /// <summary>
        /// Get element unique Id.
        /// </summary>
        public static string GetElementUniqueId(Element element)
        {
            try
            {
                // Returns null if reading UniqueId throws, for example on a null element.
                return element.UniqueId;
            }
            catch (Exception) { }
            return null;
        }

        public static Material GetPipeTypeMaterial(PipeType pipeType)
        {
            Material mat = null;
            try
            {
                if (pipeType != null)
                {
                    // The material comes from the pipe type's PIPE_MATERIAL_PARAM. The result is
                    // null for a null type, for an id that does not resolve to a Material, or on
                    // an exception.
                    ElementId id = pipeType.GetParameterValueAsElementId(BuiltInParameter.PIPE_MATERIAL_PARAM);
                    if (id != null)
                    {
                        mat = CollectorUtils.GetElement(pipeType.Document, id) as Material;
                    }
                }
            }
            catch { }
            return mat;
        }

        public static ElementSet GetCopings(FamilyInstance familyInstance)
        {
            // Returns null rather than an empty set when there are no copings or none resolve, so
            // callers must check for null. The set is created when the first coping is found.
            ElementSet set = null;

            try
            {
                if (familyInstance != null)
                {
                    var copingIds = familyInstance.GetCopingIds();
                    if (copingIds != null && copingIds.Count > 0)
                    {
                        foreach (var copingId in copingIds)
                        {
                            if (copingId != null)
                            {
                                var element = CollectorUtils.GetElement(familyInstance.Document, copingId);
                                if (element != null)
                                {
                                    if (set == null)
                                        set = new ElementSet();

                                    set.Insert(element);
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return set;
        }

        public static string GetSystemTypeName(Element element)
        {
            string systemName = string.Empty;
            try
            {
                if (element != null)
                {
                    // Tries three system-type parameters in order (piping, pipe, then duct) and
                    // keeps the first non-null value. Only an ElementId value is resolved, and the
                    // referenced element's name is returned; otherwise the result is an empty
                    // string.
                    var idObject = element.GetParameterValue(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM);
                    if (idObject == null)
                        idObject = element.GetParameterValue(BuiltInParameter.RBS_PIPE_SYSTEM_TYPE_PARAM);
                    if (idObject == null)
                        idObject = element.GetParameterValue(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);

                    if (idObject != null && idObject is ElementId)
                    {
                        try
                        {
                            Element ductSystem = CollectorUtils.GetElement(element.Document, idObject as ElementId);
                            if (ductSystem != null)
                            {
                                systemName = ductSystem.Name;
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }

            return systemName;
        }

        /// <summary>
        /// Return the family symbol (type) with the given name from family parameter
        /// </summary>
        /// <returns></returns>
        public static FamilySymbol GetSymbol(this Family family, string symbolName)
        {
            // Matches symbol names exactly and case-sensitively. Returns the first match, or null
            // when the family has none.
            List<FamilySymbol> symbols = Symbols(family);            
            if (!symbols.IsNullOrEmptyIList())
            {
                foreach (FamilySymbol symbol in symbols)
                {
                    if (symbol.Name == symbolName)
                    {
                        return symbol;
                    }
                }
            }            
            return null;
        }

        /// <summary>
        /// Return all family symbols (type instances) from family parameter
        /// </summary>
        /// <returns></returns>
        public static List<FamilySymbol> Symbols(this Family family)
        {
            // Collects the family's symbols, skipping invalid ids and ids that do not resolve to a
            // FamilySymbol. A null family gives an empty list; an exception mid-loop returns the
            // symbols gathered so far.
            List<FamilySymbol> symbVals = new List<FamilySymbol>();
            try
            {
                if (family != null)
                {
                    ISet<ElementId> famSymbs = family.GetFamilySymbolIds();
                    if (!CollectionUtils.IsNullOrEmpty(famSymbs))
                    {
                        foreach (var symbId in famSymbs)
                        {
                            if (symbId != ElementId.InvalidElementId)
                            {
                                 var symb = CollectorUtils.GetElement(family.Document, symbId) as FamilySymbol;
                                if(symb != null)
                                {
                                    symbVals.Add(symb);
                                }
                                
                            }
                        }
                    }
                }
            }
            catch { }
            return symbVals;
        }

        #endregion
    }
}
