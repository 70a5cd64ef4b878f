/*
 * One group of details of a frame (holes on plates, details on horizontal members, or details on
 * studs and joists): the settings they are placed with and the details inserted, each with its
 * created segment. Serialized with the frame.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles
{
    public class VerticalHolesManager
    {
        public VerticalHolesManager()
        {
        }

        /// <summary>
        /// Settings of details on horizontal members or on studs and joists are marked as such; holes
        /// keep the kind their settings have.
        /// </summary>
        public VerticalHolesManager(VerticalHolesInfo settings, bool isDetailsOnHorizontal = false, bool isDetailsOnStuds = false)
        {
            VertHoleSettings = settings;
            if (settings != null)
            {
                if (isDetailsOnHorizontal)
                    settings.StudsType = StudType.DetailsOnHorizontal;
                else if (isDetailsOnStuds)
                    settings.StudsType = StudType.DetailsOnStud;
            }
        }

        public VerticalHolesInfo VertHoleSettings { get; set; }

        public List<VerticalHoleInstance> InsertedDetails { get; set; } = new List<VerticalHoleInstance>();

        /// <summary>The elements of every inserted detail; details without a created segment are skipped.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var rtn = new List<FamilyInstance>();
            try
            {
                foreach (var detail in InsertedDetails)
                {
                    if (detail?.CreatedSegment != null)
                        rtn.AddRange(detail.CreatedSegment.GetAllBeams(doc));
                }
            }
            catch
            {
            }

            return rtn;
        }
    }
}
