/*
 * Maps a LevelType to a fixed sentinel PersistableElement marking an unbounded lower or upper
 * level, and recognizes those sentinels by their Uid.
 */
using LanmeNo.Common.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

public static class LevelTypeUtils
{
    public static PersistableElement GetPersistableElementRepresentation(this LevelType enu)
    {
        if (enu == LevelType.MostLowest)
        {
            return new PersistableElement
            {
                Id = -99,
                Name = "Unlimited Start",
                Uid = "61DCF172-B34E-4090-8844-7DA3B9628552"
            };
        }

        // Every value other than MostLowest, not just MostTop, yields the end sentinel.
        return new PersistableElement
        {
            Id = -999,
            Name = "Unlimited End",
            Uid = "E6C348DB-CF3C-440E-B6A6-441E03984494"
        };
    }

    public static bool IsSpecialLevelType(this PersistableElement level)
    {
        // Matches on Uid alone, so Id and Name are ignored; null yields false.
        return level  != null && (level.Uid == GetPersistableElementRepresentation(LevelType.MostLowest).Uid || level.Uid == GetPersistableElementRepresentation(LevelType.MostTop).Uid);
    }
}
