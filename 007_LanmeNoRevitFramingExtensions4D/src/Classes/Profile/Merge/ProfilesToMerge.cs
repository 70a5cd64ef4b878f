/*
 * Groups profile ids for merging. Each inner list is one group, and an id joins a group that
 * already holds its partner instead of starting a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.Merge;

public class ProfilesToMerge
{
    private List<List<int>> _merge = new List<List<int>>();
    public ProfilesToMerge()
    {
    }

    public List<List<int>> Merge
    {
        get => _merge;
        set => _merge = value;
    }

    /// <summary>
    /// Example: with group [3, 7], MergeSolids(7, 9) finds the group by 7 and appends 9.
    /// MergeSolids(4, 5) starts a new group [4, 5]. Ids in different groups are not joined: idNext
    /// is added to idCurrent's group.
    /// </summary>
    public void MergeSolids(int idCurrent, int idNext)
    {
        List<int> foundCurrentId = _merge.Find(x => x.Contains(idCurrent));

        if (foundCurrentId == null)
        {
            foundCurrentId = _merge.Find(x=>x.Contains(idNext));
        }
        
        if (foundCurrentId == null)
        {
            List<int> newList = new List<int>() {idCurrent, idNext};
            
            _merge.Add(newList);
        }
        else
        {
            if (!foundCurrentId.Contains(idCurrent))
            {
                foundCurrentId.Add(idCurrent);
            }
            
            if (!foundCurrentId.Contains(idNext))
            {
                foundCurrentId.Add(idNext);
            }
        }
    }

    internal bool IsAlreadyInMerge(int id)
    {
        return _merge.Any(x => x.Contains(id));
    }
}
