/*
 * Resolves group membership in a Revit document. It finds an element's parent group, creates
 * groups from ids, and lists members either one level deep or flattened through nested groups. It
 * also lists the groups that share a group type. Member lookups go through
 * CollectorUtils.GetElement on the group's own Document, and creation uses
 * Document.Create.NewGroup, which Revit only allows inside an open transaction. Failures are
 * caught, and most methods return null or an empty list instead of throwing.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils
{
    public static class GroupUtils
    {
        public static Group GetGroup(this Element element)
        {
            Group grp = null;

            try
            {
                // A Group passed in yields null here, not its own parent group.
                if (element is Group)
                {
                    return grp;
                }

                if (element != null && element.Document != null && element.GroupId != null)
                {
                    // The id is resolved in the element's own document, and if it resolves to
                    // nothing or to a non-Group element, the as cast leaves null.
                    grp = CollectorUtils.GetElement(element.Document, element.GroupId) as Group;
                }
            }
            catch
            {
            }

            return grp;
        }

        public static ElementId GetGroupID(this Element e)
        {
            ElementId ID = ElementId.InvalidElementId;

            try
            {
                // Any exception while reading GroupId, such as one from a null element, gives
                // InvalidElementId instead.
                ID = e.GroupId;
            }
            catch
            {
                ID = ElementId.InvalidElementId;
            }

            return ID;
        }

        public static Group NewGroup(Document document, ElementSet elementSet)
        {
            Group grp = null;

            try
            {
                // GetElementIds returns null for a null or empty set, and that null is passed to
                // NewGroup unchanged; any exception leaves grp null.
                List<ElementId> elementIds = GeneralUtils.GetElementIds(elementSet);

                grp = document.Create.NewGroup(elementIds);
            }
            catch
            {
            }

            return grp;
        }

        public static Group NewGroup(Document document, List<ElementId> elementsIds)
        {
            Group grp = null;

            try
            {
                // Any failure during group creation, including a missing transaction, is caught
                // and returned as null.
                grp = document.Create.NewGroup(elementsIds);
            }
            catch
            {
            }

            return grp;
        }

        public static List<Element> GetGroupsElements(this GroupSet groupSet)
        {
            List<Element> elements = new List<Element>();

            try
            {
                if (groupSet != null)
                {
                    // Flattens one level only: the members of each group are appended in group
                    // order, and nested groups appear as Group elements without being expanded.
                    foreach (Group item in groupSet)
                    {
                        List<Element> groupElements = GetGroupElements(item);
                        if (groupElements != null)
                            elements.AddRange(groupElements);
                    }
                }
            }
            catch
            {
            }

            return elements;
        }

        public static List<Element> GetGroupElements(this Group group)
        {
            // Stays null unless at least one member id resolves, so an empty group returns null
            // rather than an empty list.
            List<Element> elements = null;

            try
            {
                if (group != null && group.Document != null)
                {
                    IList<ElementId> idMembers = group.GetMemberIds();
                    if (idMembers != null && idMembers.Count > 0)
                    {
                        for (int i = 0; i < idMembers.Count; i++)
                        {
                            Element innerEl = CollectorUtils.GetElement(group.Document, idMembers[i]);
                            if (innerEl != null)
                            {
                                if (elements == null) elements = new List<Element>();
                                elements.Add(innerEl);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return elements;
        }

        public static List<Element> GetGroupElementsWithRecursion(Group group)
        {
            List<Element> elements = null;

            try
            {
                if (group != null && group.Document != null)
                {
                    IList<ElementId> idMembers = group.GetMemberIds();
                    if (idMembers != null && idMembers.Count > 0)
                    {
                        for (int i = 0; i < idMembers.Count; i++)
                        {
                            Element innerEl = CollectorUtils.GetElement(group.Document, idMembers[i]);
                            if (innerEl != null)
                            {
                                // The list is created before recursing, so a group whose only
                                // members are empty groups returns an empty list rather than null.
                                if (elements == null) elements = new List<Element>();

                                // Nested groups are replaced by their leaf members and are not
                                // included themselves: group G holding element X and subgroup S
                                // with element Y yields [X, Y].
                                if (innerEl is Group)
                                {
                                    List<Element> innerElements = GetGroupElementsWithRecursion(innerEl as Group);
                                    if (innerElements != null)
                                        elements.AddRange(innerElements);
                                }
                                else
                                {
                                    elements.Add(innerEl);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return elements;
        }

        public static List<Element> GetAllGroupElements(this Group groupElement)
        {
            List<Element> outputList = null;

            try
            {
                // Copies GetGroupElements' result without nulls; null is returned when there are
                // no members and also when anything throws.
                List<Element> subList = GetGroupElements(groupElement);

                if (subList != null && subList.Count > 0)
                {
                    outputList = new List<Element>();

                    foreach (Element item in subList)
                    {
                        if (item != null)
                            outputList.Add(item);
                    }
                }
            }
            catch
            {
                outputList = null;
            }

            return outputList;
        }

        public static List<Group> GetGroupTypeGroups(this Group group, bool excludeCurrentGroup = false)
        {
            var groups = new List<Group>();

            try
            {
                // Collects the groups that share this group's GroupType; if the group or its type
                // is null, the foreach throws and the catch returns the empty list.
                var gruopTypeRelatedGroups = group?.GroupType?.Groups;
                foreach (Group item in gruopTypeRelatedGroups)
                {
                    // The current group is matched by Id with == and is skipped only when
                    // excludeCurrentGroup is true.
                    if (excludeCurrentGroup && item.Id == group.Id)
                        continue;
                    else
                        groups.Add(item);
                }
            }
            catch { }

            return groups;
        }
    }
}
