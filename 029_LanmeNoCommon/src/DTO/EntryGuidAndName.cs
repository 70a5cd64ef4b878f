/*
 * Equality and hashing look only at Guid, so a renamed entry still equals its old copy; the object
 * overload of Equals routes through the typed one.
 */
using System;
using System.Buffers;
using System.Text.Json.Serialization;
using static System.Net.Mime.MediaTypeNames;

namespace LanmeNo.Common.DTO
{
    public class EntryGuidAndName : IEquatable<EntryGuidAndName>
    {
        public string Guid { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name+" - "+Guid;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EntryGuidAndName);
        }

        public bool Equals(EntryGuidAndName other)
        {
            return other != null && Guid == other.Guid;
        }

        public override int GetHashCode()
        {
            // A null Guid hashes to 0, which keeps the hash code consistent with Equals.
            return Guid?.GetHashCode() ?? 0;
        }
    }
}
