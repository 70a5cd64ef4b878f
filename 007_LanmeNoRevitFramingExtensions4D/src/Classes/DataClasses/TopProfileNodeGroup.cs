/*
 * Plain container that puts top profile nodes under a UID, a number and a frame side. Nothing is
 * checked, and Nodes is null until it is assigned, because no list is created here.
 */
using LanmeNo.Revit.FramingExtensions4D.Frame;

using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class TopProfileNodeGroup
    {
        private string _UID;
        private int _number;
        private FrameSide _side;

        /// <summary>
        /// Typed as the shared base, so left and right nodes can be mixed in one group.
        /// </summary>
        private List<TopProfileNode> _nodes;

        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }

        public FrameSide Side
        {
            get { return _side; }
            set { _side = value; }
        }


        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public List<TopProfileNode> Nodes
        {
            get { return _nodes; }
            set { _nodes = value; }
        }
    }
}
