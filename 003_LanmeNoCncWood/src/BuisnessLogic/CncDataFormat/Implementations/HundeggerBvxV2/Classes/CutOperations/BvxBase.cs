/*
 * Version and Key for operations. Version has no default, so it is left out of the XML until it is
 * set.
 */
using System;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;


public class BvxBase
{
    [System.Xml.Serialization.XmlAttribute()]
    public string Version { get; set; }

    [System.Xml.Serialization.XmlAttribute()]
    public string Key { get; set; } = $"{{{System.Guid.NewGuid()}}}";
}
