using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// Records the dimensions a configuration placed in a view as one dimension group in the view's
    /// dimension repository, so they can be found and deleted together later.
    /// </summary>
    public class DimensionPersister
    {
        private readonly Guid _configurationId;
        private readonly string _configurationName;
        private readonly DimensionGroupEntityRepository _repository;

        public DimensionPersister(MeasureConfiguration configuration, DimensionGroupEntityRepository repository)
            : this(configuration?.ID ?? Guid.Empty, configuration?.Name ?? "", repository)
        {
        }

        public DimensionPersister(Guid configurationId, string configurationName, DimensionGroupEntityRepository repository)
        {
            _configurationId = configurationId;
            _configurationName = configurationName;
            _repository = repository;
        }

        /// <summary>Saves the dimensions as a new group; returns the group's id (the parent of its text notes and tags).</summary>
        public Guid SaveDimensions(IEnumerable<Dimension> dimensions)
        {
            var group = new DimensionGroup
            {
                ConfigID = _configurationId,
                ConfigName = _configurationName,
                Dimensions = (dimensions ?? Enumerable.Empty<Dimension>()).Where(x => x != null).Select(x => x.Id.Value).ToList()
            };
            _repository.Save(group);
            return group.ID;
        }
    }
}
