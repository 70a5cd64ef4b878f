// Stands in for Revit's Autodesk.Revit.DB.SpecTypeId: the ids of the specs (kinds of value) a parameter can hold.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Each id here is only the spec name after the colon, while Revit's own SpecTypeId strings
    /// also end in a version part after a hyphen, so ids read from Revit differ from these as text.
    /// </summary>
    public static class SpecTypeId
    {
        public static ForgeTypeId Acceleration => new ForgeTypeId("autodesk.spec.aec:acceleration");
        public static ForgeTypeId AirFlow => new ForgeTypeId("autodesk.spec.aec:airFlow");
        public static ForgeTypeId AirFlowDensity => new ForgeTypeId("autodesk.spec.aec:airFlowDensity");
        public static ForgeTypeId AirFlowDividedByCoolingLoad => new ForgeTypeId("autodesk.spec.aec:airFlowDividedByCoolingLoad");
        public static ForgeTypeId AirFlowDividedByVolume => new ForgeTypeId("autodesk.spec.aec:airFlowDividedByVolume");
        public static ForgeTypeId Angle => new ForgeTypeId("autodesk.spec.aec:angle");
        public static ForgeTypeId ApparentPower => new ForgeTypeId("autodesk.spec.aec:apparentPower");
        public static ForgeTypeId Area => new ForgeTypeId("autodesk.spec.aec:area");
        public static ForgeTypeId AreaDividedByCoolingLoad => new ForgeTypeId("autodesk.spec.aec:areaDividedByCoolingLoad");
        public static ForgeTypeId AreaDividedByHeatingLoad => new ForgeTypeId("autodesk.spec.aec:areaDividedByHeatingLoad");
        public static ForgeTypeId AreaForce => new ForgeTypeId("autodesk.spec.aec:areaForce");
        public static ForgeTypeId AreaForceScale => new ForgeTypeId("autodesk.spec.aec:areaForceScale");
        public static ForgeTypeId AreaSpringCoefficient => new ForgeTypeId("autodesk.spec.aec:areaSpringCoefficient");
        public static ForgeTypeId BarDiameter => new ForgeTypeId("autodesk.spec.aec:barDiameter");
        public static ForgeTypeId CableTraySize => new ForgeTypeId("autodesk.spec.aec:cableTraySize");
        public static ForgeTypeId ColorTemperature => new ForgeTypeId("autodesk.spec.aec:colorTemperature");
        public static ForgeTypeId ConduitSize => new ForgeTypeId("autodesk.spec.aec:conduitSize");
        public static ForgeTypeId CoolingLoad => new ForgeTypeId("autodesk.spec.aec:coolingLoad");
        public static ForgeTypeId CoolingLoadDividedByArea => new ForgeTypeId("autodesk.spec.aec:coolingLoadDividedByArea");
        public static ForgeTypeId CoolingLoadDividedByVolume => new ForgeTypeId("autodesk.spec.aec:coolingLoadDividedByVolume");
        public static ForgeTypeId CrackWidth => new ForgeTypeId("autodesk.spec.aec:crackWidth");
        public static ForgeTypeId CrossSection => new ForgeTypeId("autodesk.spec.aec:crossSection");
        public static ForgeTypeId Currency => new ForgeTypeId("autodesk.spec.aec:currency");
        public static ForgeTypeId Current => new ForgeTypeId("autodesk.spec.aec:current");
        public static ForgeTypeId Custom => new ForgeTypeId("autodesk.spec.aec:custom");
        public static ForgeTypeId DecimalSheetLength => new ForgeTypeId("autodesk.spec.aec:decimalSheetLength");
        public static ForgeTypeId DemandFactor => new ForgeTypeId("autodesk.spec.aec:demandFactor");
        public static ForgeTypeId Displacement => new ForgeTypeId("autodesk.spec.aec:displacement");
        public static ForgeTypeId DuctInsulationThickness => new ForgeTypeId("autodesk.spec.aec:ductInsulationThickness");
        public static ForgeTypeId DuctLiningThickness => new ForgeTypeId("autodesk.spec.aec:ductLiningThickness");
        public static ForgeTypeId DuctSize => new ForgeTypeId("autodesk.spec.aec:ductSize");
        public static ForgeTypeId Efficacy => new ForgeTypeId("autodesk.spec.aec:efficacy");
        public static ForgeTypeId ElectricalFrequency => new ForgeTypeId("autodesk.spec.aec:electricalFrequency");
        public static ForgeTypeId ElectricalPotential => new ForgeTypeId("autodesk.spec.aec:electricalPotential");
        public static ForgeTypeId ElectricalPower => new ForgeTypeId("autodesk.spec.aec:electricalPower");
        public static ForgeTypeId ElectricalPowerDensity => new ForgeTypeId("autodesk.spec.aec:electricalPowerDensity");
        public static ForgeTypeId ElectricalResistivity => new ForgeTypeId("autodesk.spec.aec:electricalResistivity");
        public static ForgeTypeId ElectricalTemperature => new ForgeTypeId("autodesk.spec.aec:electricalTemperature");
        public static ForgeTypeId ElectricalTemperatureDifference => new ForgeTypeId("autodesk.spec.aec:electricalTemperatureDifference");
        public static ForgeTypeId Energy => new ForgeTypeId("autodesk.spec.aec:energy");
        public static ForgeTypeId Factor => new ForgeTypeId("autodesk.spec.aec:factor");
        public static ForgeTypeId Flow => new ForgeTypeId("autodesk.spec.aec:flow");
        public static ForgeTypeId Force => new ForgeTypeId("autodesk.spec.aec:force");
        public static ForgeTypeId ForceScale => new ForgeTypeId("autodesk.spec.aec:forceScale");
        public static ForgeTypeId HeatGain => new ForgeTypeId("autodesk.spec.aec:heatGain");
        public static ForgeTypeId HeatTransferCoefficient => new ForgeTypeId("autodesk.spec.aec:heatTransferCoefficient");
        public static ForgeTypeId HeatingLoad => new ForgeTypeId("autodesk.spec.aec:heatingLoad");
        public static ForgeTypeId HeatingLoadDividedByArea => new ForgeTypeId("autodesk.spec.aec:heatingLoadDividedByArea");
        public static ForgeTypeId HeatingLoadDividedByVolume => new ForgeTypeId("autodesk.spec.aec:heatingLoadDividedByVolume");
        public static ForgeTypeId HvacDensity => new ForgeTypeId("autodesk.spec.aec:hvacDensity");
        public static ForgeTypeId HvacEnergy => new ForgeTypeId("autodesk.spec.aec:hvacEnergy");
        public static ForgeTypeId HvacFriction => new ForgeTypeId("autodesk.spec.aec:hvacFriction");
        public static ForgeTypeId HvacPower => new ForgeTypeId("autodesk.spec.aec:hvacPower");
        public static ForgeTypeId HvacPowerDensity => new ForgeTypeId("autodesk.spec.aec:hvacPowerDensity");
        public static ForgeTypeId HvacPressure => new ForgeTypeId("autodesk.spec.aec:hvacPressure");
        public static ForgeTypeId HvacRoughness => new ForgeTypeId("autodesk.spec.aec:hvacRoughness");
        public static ForgeTypeId HvacSlope => new ForgeTypeId("autodesk.spec.aec:hvacSlope");
        public static ForgeTypeId HvacTemperature => new ForgeTypeId("autodesk.spec.aec:hvacTemperature");
        public static ForgeTypeId HvacTemperatureDifference => new ForgeTypeId("autodesk.spec.aec:hvacTemperatureDifference");
        public static ForgeTypeId HvacVelocity => new ForgeTypeId("autodesk.spec.aec:hvacVelocity");
        public static ForgeTypeId HvacViscosity => new ForgeTypeId("autodesk.spec.aec:hvacViscosity");
        public static ForgeTypeId Illuminance => new ForgeTypeId("autodesk.spec.aec:illuminance");
        public static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length");
        public static ForgeTypeId LineSpringCoefficient => new ForgeTypeId("autodesk.spec.aec:lineSpringCoefficient");
        public static ForgeTypeId LinearForce => new ForgeTypeId("autodesk.spec.aec:linearForce");
        public static ForgeTypeId LinearForceScale => new ForgeTypeId("autodesk.spec.aec:linearForceScale");
        public static ForgeTypeId LinearMoment => new ForgeTypeId("autodesk.spec.aec:linearMoment");
        public static ForgeTypeId LinearMomentScale => new ForgeTypeId("autodesk.spec.aec:linearMomentScale");
        public static ForgeTypeId Luminance => new ForgeTypeId("autodesk.spec.aec:luminance");
        public static ForgeTypeId LuminousFlux => new ForgeTypeId("autodesk.spec.aec:luminousFlux");
        public static ForgeTypeId LuminousIntensity => new ForgeTypeId("autodesk.spec.aec:luminousIntensity");
        public static ForgeTypeId Mass => new ForgeTypeId("autodesk.spec.aec:mass");
        public static ForgeTypeId MassDensity => new ForgeTypeId("autodesk.spec.aec:massDensity");
        public static ForgeTypeId MassPerUnitArea => new ForgeTypeId("autodesk.spec.aec:massPerUnitArea");
        public static ForgeTypeId MassPerUnitLength => new ForgeTypeId("autodesk.spec.aec:massPerUnitLength");
        public static ForgeTypeId Moment => new ForgeTypeId("autodesk.spec.aec:moment");
        public static ForgeTypeId MomentOfInertia => new ForgeTypeId("autodesk.spec.aec:momentOfInertia");
        public static ForgeTypeId MomentScale => new ForgeTypeId("autodesk.spec.aec:momentScale");
        public static ForgeTypeId Number => new ForgeTypeId("autodesk.spec.aec:number");
        public static ForgeTypeId Period => new ForgeTypeId("autodesk.spec.aec:period");
        public static ForgeTypeId Permeability => new ForgeTypeId("autodesk.spec.aec:permeability");
        public static ForgeTypeId PipeDimension => new ForgeTypeId("autodesk.spec.aec:pipeDimension");
        public static ForgeTypeId PipeInsulationThickness => new ForgeTypeId("autodesk.spec.aec:pipeInsulationThickness");
        public static ForgeTypeId PipeMassPerUnitLength => new ForgeTypeId("autodesk.spec.aec:pipeMassPerUnitLength");
        public static ForgeTypeId PipeSize => new ForgeTypeId("autodesk.spec.aec:pipeSize");
        public static ForgeTypeId PipingDensity => new ForgeTypeId("autodesk.spec.aec:pipingDensity");
        public static ForgeTypeId PipingFriction => new ForgeTypeId("autodesk.spec.aec:pipingFriction");
        public static ForgeTypeId PipingMass => new ForgeTypeId("autodesk.spec.aec:pipingMass");
        public static ForgeTypeId PipingPressure => new ForgeTypeId("autodesk.spec.aec:pipingPressure");
        public static ForgeTypeId PipingRoughness => new ForgeTypeId("autodesk.spec.aec:pipingRoughness");
        public static ForgeTypeId PipingSlope => new ForgeTypeId("autodesk.spec.aec:pipingSlope");
        public static ForgeTypeId PipingTemperature => new ForgeTypeId("autodesk.spec.aec:pipingTemperature");
        public static ForgeTypeId PipingTemperatureDifference => new ForgeTypeId("autodesk.spec.aec:pipingTemperatureDifference");
        public static ForgeTypeId PipingVelocity => new ForgeTypeId("autodesk.spec.aec:pipingVelocity");
        public static ForgeTypeId PipingViscosity => new ForgeTypeId("autodesk.spec.aec:pipingViscosity");
        public static ForgeTypeId PipingVolume => new ForgeTypeId("autodesk.spec.aec:pipingVolume");
        public static ForgeTypeId PointSpringCoefficient => new ForgeTypeId("autodesk.spec.aec:pointSpringCoefficient");
        public static ForgeTypeId Pulsation => new ForgeTypeId("autodesk.spec.aec:pulsation");
        public static ForgeTypeId ReinforcementArea => new ForgeTypeId("autodesk.spec.aec:reinforcementArea");
        public static ForgeTypeId ReinforcementAreaPerUnitLength => new ForgeTypeId("autodesk.spec.aec:reinforcementAreaPerUnitLength");
        public static ForgeTypeId ReinforcementCover => new ForgeTypeId("autodesk.spec.aec:reinforcementCover");
        public static ForgeTypeId ReinforcementLength => new ForgeTypeId("autodesk.spec.aec:reinforcementLength");
        public static ForgeTypeId ReinforcementSpacing => new ForgeTypeId("autodesk.spec.aec:reinforcementSpacing");
        public static ForgeTypeId ReinforcementVolume => new ForgeTypeId("autodesk.spec.aec:reinforcementVolume");
        public static ForgeTypeId Rotation => new ForgeTypeId("autodesk.spec.aec:rotation");
        public static ForgeTypeId RotationalLineSpringCoefficient => new ForgeTypeId("autodesk.spec.aec:rotationalLineSpringCoefficient");
        public static ForgeTypeId RotationalPointSpringCoefficient => new ForgeTypeId("autodesk.spec.aec:rotationalPointSpringCoefficient");
        public static ForgeTypeId SectionArea => new ForgeTypeId("autodesk.spec.aec:sectionArea");
        public static ForgeTypeId SectionDimension => new ForgeTypeId("autodesk.spec.aec:sectionDimension");
        public static ForgeTypeId SectionModulus => new ForgeTypeId("autodesk.spec.aec:sectionModulus");
        public static ForgeTypeId SectionProperty => new ForgeTypeId("autodesk.spec.aec:sectionProperty");
        public static ForgeTypeId SheetLength => new ForgeTypeId("autodesk.spec.aec:sheetLength");
        public static ForgeTypeId SiteAngle => new ForgeTypeId("autodesk.spec.aec:siteAngle");
        public static ForgeTypeId Slope => new ForgeTypeId("autodesk.spec.aec:slope");
        public static ForgeTypeId SpecificHeat => new ForgeTypeId("autodesk.spec.aec:specificHeat");
        public static ForgeTypeId SpecificHeatOfVaporization => new ForgeTypeId("autodesk.spec.aec:specificHeatOfVaporization");
        public static ForgeTypeId Stress => new ForgeTypeId("autodesk.spec.aec:stress");
        public static ForgeTypeId StructuralFrequency => new ForgeTypeId("autodesk.spec.aec:structuralFrequency");
        public static ForgeTypeId StructuralVelocity => new ForgeTypeId("autodesk.spec.aec:structuralVelocity");
        public static ForgeTypeId SurfaceAreaPerUnitLength => new ForgeTypeId("autodesk.spec.aec:surfaceAreaPerUnitLength");
        public static ForgeTypeId ThermalConductivity => new ForgeTypeId("autodesk.spec.aec:thermalConductivity");
        public static ForgeTypeId ThermalExpansionCoefficient => new ForgeTypeId("autodesk.spec.aec:thermalExpansionCoefficient");
        public static ForgeTypeId ThermalMass => new ForgeTypeId("autodesk.spec.aec:thermalMass");
        public static ForgeTypeId ThermalResistance => new ForgeTypeId("autodesk.spec.aec:thermalResistance");
        public static ForgeTypeId UnitWeight => new ForgeTypeId("autodesk.spec.aec:unitWeight");
        public static ForgeTypeId Volume => new ForgeTypeId("autodesk.spec.aec:volume");
        public static ForgeTypeId WarpingConstant => new ForgeTypeId("autodesk.spec.aec:warpingConstant");
        public static ForgeTypeId Wattage => new ForgeTypeId("autodesk.spec.aec:wattage");
        public static ForgeTypeId Weight => new ForgeTypeId("autodesk.spec.aec:weight");
        public static ForgeTypeId WeightPerUnitLength => new ForgeTypeId("autodesk.spec.aec:weightPerUnitLength");
        public static ForgeTypeId WireDiameter => new ForgeTypeId("autodesk.spec.aec:wireDiameter");

        public static class Boolean
        {
            public static ForgeTypeId YesNo => new ForgeTypeId("autodesk.spec.boolean:yesNo");
        }

        public static class Int
        {
            public static ForgeTypeId Integer => new ForgeTypeId("autodesk.spec.int:integer");
        }

        public static class Reference
        {
            public static ForgeTypeId Image => new ForgeTypeId("autodesk.spec.reference:image");
            public static ForgeTypeId Material => new ForgeTypeId("autodesk.spec.reference:material");
        }

        public static class String
        {
            public static ForgeTypeId MultilineText => new ForgeTypeId("autodesk.spec.string:multilineText");
            public static ForgeTypeId Text => new ForgeTypeId("autodesk.spec.string:text");
            public static ForgeTypeId Url => new ForgeTypeId("autodesk.spec.string:url");
        }
    }
}
