using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>Records the tags placed with a dimension group (the tags of the dimensions and tags made), under the group's id, in the view's tag repository.</summary>
    public class TagsPersister
    {
        private readonly MeasureConfiguration _configuration;
        private readonly TagEntityRepository _repository;

        public TagsPersister(MeasureConfiguration configuration, TagEntityRepository repository)
        {
            _configuration = configuration;
            _repository = repository;
        }

        public void Save(IEnumerable<DimensionAndTag> tags, Guid parentId)
        {
            List<long> ids = (tags ?? Enumerable.Empty<DimensionAndTag>()).Where(x => x?.Tag != null).Select(x => x.Tag.Id.Value).ToList();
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
