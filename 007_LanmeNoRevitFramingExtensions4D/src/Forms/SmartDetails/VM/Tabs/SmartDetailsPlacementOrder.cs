/*
 * The order in which the kinds of smart detail rules are placed, and listed in the configuration
 * tree. Init completes the order with every kind not in it yet, in the kinds' declared order.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class SmartDetailsPlacementOrder
    {
        public List<SmartDetailsTreeNodeType> Order { get; set; } = new List<SmartDetailsTreeNodeType>();

        public void Init()
        {
            foreach (SmartDetailsTreeNodeType type in Enum.GetValues(typeof(SmartDetailsTreeNodeType)))
            {
                if (!Order.Contains(type))
                    Order.Add(type);
            }
        }
    }
}
