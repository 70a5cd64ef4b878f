/*
 * Collects the framing instances created for a named group of additional vertical create data. It
 * walks every item in the group and gathers the beams from each item's created segment. Items
 * whose segment was never created add nothing.
 */
using System.Linq;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Xml.Serialization;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.Extentions.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

/// <summary>
/// The group can hold several items; MainGroupSegment is stored apart from it and plays no part in
/// GetAllBeams.
/// </summary>
public class AdditionlStudGroup
{
      public AdditionalVerticalCreateData MainGroupSegment;
      public IGrouping<string, AdditionalVerticalCreateData> Group;

      public AdditionlStudGroup(AdditionalVerticalCreateData mainGroupSegment,
            IGrouping<string, AdditionalVerticalCreateData> @group)
      {
            MainGroupSegment = mainGroupSegment;
            Group = @group;
      }

      /// <summary>
      /// Returns a new list on every call, so callers may change it freely; the doc is passed
      /// through to each created segment's own GetAllBeams.
      /// </summary>
      public List<FamilyInstance> GetAllBeams(Document doc)
      {
            var rtn = new List<FamilyInstance>();
            // Any exception in the loop is swallowed, and the beams gathered before it are still
            // returned. A null Group ends up here too and gives an empty list.
            try
            {
                  foreach (var additionalVerticalCreateData in Group)
                  {
                        // Items that have no created segment are skipped.
                        if (additionalVerticalCreateData.CreatedSegment != null)
                        {
                              rtn.AddRange(additionalVerticalCreateData.CreatedSegment.GetAllBeams(doc));
                        }
                  }
            }
            catch
            {
            }

            return rtn;
      }
}
