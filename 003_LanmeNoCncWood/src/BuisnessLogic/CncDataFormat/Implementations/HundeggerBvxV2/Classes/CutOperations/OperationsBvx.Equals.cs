/*
 * Maps between reference side numbers 1 to 6 and CutPosition values in both directions, and gives
 * operation lists value equality by matching each operation in Items against the other list's
 * operations with CompareObjectsByProperties.
 */
using System;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.Enums;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;
public partial class OperationsBvx : IEquatable<OperationsBvx>
{
    /// <summary>
    /// Returns the side number for a position; any position other than the six listed yields -1.
    /// </summary>
    public static int GetRederenceSide(CutPosition position) {
        if (position == CutPosition.Down) {
            return 2;
        } else if (position == CutPosition.Left)
        {
            return 4;
        }
        else if (position == CutPosition.Rear)
        {
            return 3;
        }
        else if (position == CutPosition.Right)
        {
            return 1;
        }
        else if (position == CutPosition.Upper)
        {
            return 5;
        }
        else if (position == CutPosition.Front)
        {
            return 6;
        }
        return -1;
    }
    /// <summary>
    /// Reverses GetRederenceSide for 1 to 6; any other number, including -1, falls back to Left, so
    /// an unlisted position sent through both methods comes back as Left.
    /// </summary>
    public static CutPosition GetCutPosition(int frameId) {
        if (frameId == 2) {
            return CutPosition.Down;
        } else if(frameId == 4) {
            return CutPosition.Left;
        }
        else if (frameId == 3)
        {
            return CutPosition.Rear;
        }
        else if (frameId == 1)
        {
            return CutPosition.Right;
        }
        else if (frameId == 5)
        {
            return CutPosition.Upper;
        }
        else if (frameId == 6)
        {
            return CutPosition.Front;
        }
        return CutPosition.Left;
    }

    /// <summary>
    /// An object that is not an OperationsBvx becomes null through the as cast and so compares
    /// unequal.
    /// </summary>
    public override bool Equals(object obj) {
        return Equals(obj as OperationsBvx);
    }

    public bool Equals(OperationsBvx other) {
        if (other == null) return false;
        if (Items == null && other.Items == null) {
            return true;
        }
        if (Items == null || other.Items == null) {
            return false;
        }
        if (Items.Count != other.Items.Count) {
            return false;
        }

        var ignorePropertiesForOperations = new List<string>() { "OperationNumber", "CreatedFromCut", "Key" };
        // Each operation must match a distinct operation in other; matched operations are paired off.
        var unmatched = other.Items.ToList();
        foreach (var curve in Items) {
            var index = unmatched.FindIndex(otherCurve => curve.CompareObjectsByProperties(otherCurve, ignorePropertyNames: ignorePropertiesForOperations.ToArray()));
            if (index < 0) {
                return false;
            }
            unmatched.RemoveAt(index);
        }
        return true;
    }
}
