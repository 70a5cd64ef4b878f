/*
 * Collects the framing instances created for a named group of additional-stud create data. It
 * mirrors AdditionlStudGroup but holds AdditionalVerticalAdditionalStudCreateData items.
 * GetAllBeams walks the group and merges each created segment's beams into one list.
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

public class SupportStudGroup
{
      /// <summary>
      /// This is kept next to the group; GetAllBeams reads only Group, never this field.
      /// </summary>
      public AdditionalVerticalAdditionalStudCreateData MainGroupSegment;
      public IGrouping<string, AdditionalVerticalAdditionalStudCreateData> Group;

      public SupportStudGroup(AdditionalVerticalAdditionalStudCreateData mainGroupSegment,
            IGrouping<string, AdditionalVerticalAdditionalStudCreateData> @group)
      {
            MainGroupSegment = mainGroupSegment;
            Group = @group;
      }

      /// <summary>
      /// Builds a new list on each call from the segments that currently exist, so results can grow
      /// as more segments get created.
      /// </summary>
      public List<FamilyInstance> GetAllBeams(Document doc)
      {
            var rtn = new List<FamilyInstance>();
            // A failure in any item, or a null Group, is swallowed, and the partial list built so
            // far is returned.
            try
            {
                  foreach (var additionalVerticalCreateData in Group)
                  {
                        // Items whose CreatedSegment is still null contribute nothing.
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
