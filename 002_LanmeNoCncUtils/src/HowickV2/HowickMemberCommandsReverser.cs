/*
 * Mirrors a member's command list end to end: the order is reversed and each distance d becomes
 * length minus d. For a member 3000 long, commands at 20 and 500 come out as 2500 and 2980, still
 * in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses.CNC;

namespace LanmeNo.CncUtils.HowickV2
{
    public class HowickMemberCommandsReverser
    {
        public List<Tuple<double, string>> Reverse(CNCElement member)
        {
            var reveresedCommands = new List<Tuple<double, string>>();
            // A null member or list gives an empty list, which the caller stores back on the
            // member.
            if (member?.RawCommandsAndDistances != null)
            {
                var memberLength = member.memberLenght;
                // ToList makes a copy, so the member's own list is not reversed in place.
                var commandsReveresd = member.RawCommandsAndDistances.ToList();
                commandsReveresd.Reverse();
                foreach (var reversedCommand in commandsReveresd)
                {
                    reveresedCommands.Add(new Tuple<double, string>(memberLength - reversedCommand.Item1, reversedCommand.Item2));
                }
            }

            return reveresedCommands;
        }
    }
}
