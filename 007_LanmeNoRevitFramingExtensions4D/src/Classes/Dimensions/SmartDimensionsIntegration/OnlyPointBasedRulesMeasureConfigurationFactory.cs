/*
 * The first configuration of smart dimensions inside smart assemblies: a configuration with the
 * given name whose rules are only the point based ones keyed by group (Category -1), the face based
 * details (GroupId 1, which also take the host based points) and the point based elements
 * (GroupId 2). The rebar rule is added when the configuration is read back (see
 * SmartDimensionConfigurationRepository.AfterDeserialize).
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;

public class OnlyPointBasedRulesMeasureConfigurationFactory : IFactory<MeasureConfiguration, string>
{
    public MeasureConfiguration Create(string name)
    {
        var configuration = new MeasureConfiguration { Name = name };

        var faceBased = new MeasureRule { GroupId = (int)ChainingPointsType.Face, IsPointBased = true };
        faceBased.CommonDetails.FilterElementsConfig.FaceOrHostBasedFilter = PointFaceOrHostBasedFilter.AllPoints;
        configuration.Rules.Add(faceBased);

        configuration.Rules.Add(new MeasureRule { GroupId = 2, IsPointBased = true });

        return configuration;
    }
}
