/*
 * Groups a host, the SDRule applied to it and the face-searching direction with the insertions
 * found for that combination. The short constructor starts with an empty list to be filled later,
 * and the list stays mutable even though its property is not.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Model.Base;

namespace LanmeNo.Revit.InsertExtensions.Model.DTOs;

public class HostInsertInfo
{
    public HostInsertInfo(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection) : this(host, rule,
        faceSearchingDirection, new List<InsertInfo>())
    {
    }

    public HostInsertInfo(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection, List<InsertInfo> insertInfos)
    {
        Host = host;
        Rule = rule;
        FaceSearchingDirection = faceSearchingDirection;
        InsertInfos = insertInfos;
    }

    public ElementHostBase Host { get; private set; }
    public SDRule Rule { get; private set; }
    public XYZ FaceSearchingDirection { get; private set; }
    public List<InsertInfo> InsertInfos { get; private set; }
}
