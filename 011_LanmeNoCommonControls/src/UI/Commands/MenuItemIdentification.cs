/*
 * Names a menu entry or a group of entries: the caption, the uid it is known by and its priority
 * (lower comes first). Two identifications with the same uid are the same entry.
 */
using System;

namespace LanmeNo.CommonControls.UI.Commands
{
    public class MenuItemIdentification : IEquatable<MenuItemIdentification>
    {
        public string Name { get; set; }
        public string Uid { get; set; }
        public int Priority { get; set; }

        /// <summary>The group of the commands that change the listed elements or the list.</summary>
        public static MenuItemIdentification ModifyGroup => Create("Modify", "ModifyGroup", 0);

        public static MenuItemIdentification Create(string name, string uid, int priority)
        {
            return new MenuItemIdentification { Name = name, Uid = uid, Priority = priority };
        }

        public bool Equals(MenuItemIdentification other) => other is not null && other.Uid == Uid;

        public override bool Equals(object obj) => Equals(obj as MenuItemIdentification);

        public override int GetHashCode() => Uid?.GetHashCode() ?? 0;

        public override string ToString() => Name;
    }
}
