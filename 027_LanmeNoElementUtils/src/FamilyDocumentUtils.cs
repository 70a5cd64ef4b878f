using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.ElementUtils
{
    public class FamilyDocumentUtils
    {
        /// <summary>
        /// Creates list of family instances from family creation data. Method is much faster because for all instances this methods uses the some base instance for all.
        /// </summary>
        /// <param name="familyDocument"></param>
        /// <param name="familyInstanceCreationData"></param>
        /// <returns></returns>
        public static ElementSet NewInstances(Autodesk.Revit.DB.Document familyDocument, List<FamilyInstanceCreationData> familyInstanceCreationData)
        {
            ElementSet instances = null;

            ICollection<ElementId> elementIds = familyDocument.FamilyCreate.NewFamilyInstances2(familyInstanceCreationData);

            if (elementIds != null && elementIds.Count > 0)
            {
                foreach (ElementId elementId in elementIds)
                {
                    Element element = CollectorUtils.GetElement(familyDocument, elementId);
                    if (element != null)
                    {
                        if (instances == null)
                        {
                            instances = new ElementSet();
                        }

                        instances.Insert(element);
                    }
                }
            }
            return instances;
        }
    }
}
