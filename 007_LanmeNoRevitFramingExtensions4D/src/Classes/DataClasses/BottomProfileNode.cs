/*
 * Bottom profile nodes for the left and right sides of a frame, plus a group record that holds a
 * UID, a side, a number and a node list. Each side class shows the shared base DLR value under its
 * own name, DL or DR. Numbered constructors give each new node a fresh GUID UID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

/// <summary>
/// These XmlInclude entries let the XML serializer handle lists of the two derived node types where
/// the base type is declared.
/// </summary>
[XmlInclude(typeof(List<BottomLeftProfileNode>))]
[XmlInclude(typeof(List<BottomRightProfileNode>))]
public class BottomProfileNode : Profile.ProfileNode
{
      /// <summary>
      /// Every bottom node, of either side, starts with Deleted set to false.
      /// </summary>
      public BottomProfileNode()
      {
            Deleted = false;
      }
}

public class BottomLeftProfileNode : BottomProfileNode
{
      /// <summary>
      /// This parameterless constructor sets no UID; the XML serializer needs it.
      /// </summary>
      public BottomLeftProfileNode()
      {
      }
      /// <summary>
      /// The parameter is named dr but is stored as DL, so it lands in the shared DLR.
      /// </summary>
      public BottomLeftProfileNode(double dr, int number)
      {
            DL = dr;
            Number = number;
            UID = Guid.NewGuid().ToString();
      }

      /// <summary>
      /// DL is just another name for DLR, so a left node's distance lives in the same storage the
      /// base class uses.
      /// </summary>
      public double DL
      {
            get => DLR;
            set => DLR = value;
      }

      /// <summary>
      /// This forwards to base.Number, so setting it through the derived type or through the base
      /// gives one shared value.
      /// </summary>
      public int Number { get => base.Number; set => base.Number = value; }
}

public class BottomRightProfileNode : BottomProfileNode
{
      public BottomRightProfileNode()
      {
      }
      public BottomRightProfileNode(double dr, int number)
      {
            DR = dr;
            Number = number;
            UID = Guid.NewGuid().ToString();
      }

      /// <summary>
      /// DR maps to the same DLR storage as DL does on the left node.
      /// </summary>
      public double DR
      {
            get => DLR;
            set => DLR = value;
      }
      public int Number { get => base.Number; set => base.Number = value; }
}

/// <summary>
/// A plain container; nothing in its constructor sets a UID, side, number or list, so Nodes stays
/// null until it is assigned.
/// </summary>
public class BottomProfileNodeGroup
{
      #region Constructor
      public BottomProfileNodeGroup()
      {
      }
      #endregion

      #region Properties
      private string _UID;

      public string UID
      {
            get => _UID;
            set => _UID = value;
      }

      private LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide _side;

      public LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide Side
      {
            get => _side;
            set => _side = value;
      }

      private int _number;

      public int Number
      {
            get => _number;
            set => _number = value;
      }

      private List<BottomProfileNode> _nodes;

      public List<BottomProfileNode> Nodes
      {
            get => _nodes;
            set => _nodes = value;
      }

      #endregion
}
