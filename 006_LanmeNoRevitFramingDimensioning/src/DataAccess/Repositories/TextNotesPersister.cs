using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>Records the text notes placed with a dimension group, under the group's id, in the view's text note repository.</summary>
    public class TextNotesPersister
    {
        private readonly MeasureConfiguration _configuration;
        private readonly TextNotesGroupEntityRepository _repository;

        public TextNotesPersister(MeasureConfiguration configuration, TextNotesGroupEntityRepository repository)
        {
            _configuration = configuration;
            _repository = repository;
        }

        public void Save(IEnumerable<Element> textNotes, Guid parentId)
        {
            List<long> ids = (textNotes ?? Enumerable.Empty<Element>()).Where(x => x != null).Select(x => x.Id.Value).ToList();
            if (!ids.Any())
                return;
            _repository.Save(new DimensionGroup(parentId)
            {
                ConfigID = _configuration?.ID ?? Guid.Empty,
                ConfigName = _configuration?.Name ?? "",
                Dimensions = ids
            });
        }
    }
}
