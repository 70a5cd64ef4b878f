/*
 * Pairs the members of a custom join with the items of its definition. The members are placed in the
 * order of the items, each item giving Count members (as CustomJoinAnalyzer lays them out), so the n-th
 * member belongs to the item whose run of Count covers n. A row is a member's place in its item's run
 * (its IndexInGroup, the row number written on it).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public static class CustomJoinToBeamsBinder
    {
        /// <summary>A member of a plate join and the number of the plate it is (its index among the join's members).</summary>
        public class PlateNumberAndFramingBeam
        {
            public int PlateNumber { get; set; }

            public FramingBeam FramingBeam { get; set; }
        }

        /// <summary>
        /// For each member index the join places, the index of its item in the definition and its index
        /// within that item's run; members past the join's count get none.
        /// </summary>
        private static List<Tuple<int, int, ItemInJoinVm>> GetItemsByMemberIndex(CustomConnectionBase customConnection)
        {
            var result = new List<Tuple<int, int, ItemInJoinVm>>();
            var items = customConnection?.Definition?.Items;
            if (items == null)
                return result;

            for (int groupIndex = 0; groupIndex < items.Count; groupIndex++)
            {
                var definition = items[groupIndex]?.JoinItemDefinition;
                if (definition == null || definition.Count <= 0)
                    continue;

                for (int indexInGroup = 0; indexInGroup < definition.Count; indexInGroup++)
                {
                    result.Add(Tuple.Create(groupIndex, indexInGroup, definition));
                }
            }

            return result;
        }

        /// <summary>The item of the join each member (by its index in beams) belongs to.</summary>
        public static Dictionary<int, ItemInJoinVm> BindBeamsToCustomJoinItems<T>(this IList<T> beams, CustomConnectionBase customConnection)
        {
            var result = new Dictionary<int, ItemInJoinVm>();
            if (beams == null)
                return result;

            var items = GetItemsByMemberIndex(customConnection);
            for (int i = 0; i < beams.Count && i < items.Count; i++)
            {
                result[i] = items[i].Item3;
            }

            return result;
        }

        /// <summary>Each member with the index of its item in the definition and the item.</summary>
        public static List<Tuple<FamilyInstance, Tuple<int, ItemInJoinVm>>> BindBeamsToCustomJoinItems(List<FramingBeam> framingBeams,
            CustomConnectionBase customConnection, Document doc)
        {
            var result = new List<Tuple<FamilyInstance, Tuple<int, ItemInJoinVm>>>();
            if (framingBeams == null)
                return result;

            var items = GetItemsByMemberIndex(customConnection);
            for (int i = 0; i < framingBeams.Count && i < items.Count; i++)
            {
                var beam = framingBeams[i]?.GetBeam(doc) as FamilyInstance;
                result.Add(Tuple.Create(beam, Tuple.Create(items[i].Item1, items[i].Item3)));
            }

            return result;
        }

        /// <summary>Each member as the pieces it was split into, with its item.</summary>
        public static Dictionary<List<FamilyInstance>, ItemInJoinVm> BindBeamsToCustomJoinItemsWithSplit(List<FramingBeam> framingBeams,
            CustomConnectionBase customConnection, Document doc)
        {
            var result = new Dictionary<List<FamilyInstance>, ItemInJoinVm>();
            if (framingBeams == null)
                return result;

            var items = GetItemsByMemberIndex(customConnection);
            for (int i = 0; i < framingBeams.Count && i < items.Count; i++)
            {
                var pieces = framingBeams[i]?.GetBeamAndSplittedBeams(doc) ?? new List<FamilyInstance>();
                result[pieces] = items[i].Item3;
            }

            return result;
        }

        /// <summary>The members by row: for each row number, its members, each as the pieces it was split into.</summary>
        public static List<Tuple<int, List<List<FamilyInstance>>>> BindToInRows(List<FramingBeam> framingBeams,
            CustomConnectionBase customConnection, Document doc)
        {
            return BindRowNumbersToFramingBeams(framingBeams, customConnection, doc)
                .OrderBy(x => x.Key)
                .Select(x => Tuple.Create(x.Key, x.Value.Select(p => p.FramingBeam.GetBeamAndSplittedBeams(doc)).ToList()))
                .ToList();
        }

        /// <summary>The members by row number, each with its plate number.</summary>
        public static Dictionary<int, List<PlateNumberAndFramingBeam>> BindRowNumbersToFramingBeams(List<FramingBeam> framingBeams,
            CustomConnectionBase customConnection, Document doc)
        {
            var result = new Dictionary<int, List<PlateNumberAndFramingBeam>>();
            if (framingBeams == null)
                return result;

            var items = GetItemsByMemberIndex(customConnection);
            for (int i = 0; i < framingBeams.Count && i < items.Count; i++)
            {
                if (framingBeams[i] == null)
                    continue;

                int row = items[i].Item2;
                if (!result.TryGetValue(row, out var inRow))
                {
                    inRow = new List<PlateNumberAndFramingBeam>();
                    result[row] = inRow;
                }

                inRow.Add(new PlateNumberAndFramingBeam { PlateNumber = i, FramingBeam = framingBeams[i] });
            }

            return result;
        }
    }
}
