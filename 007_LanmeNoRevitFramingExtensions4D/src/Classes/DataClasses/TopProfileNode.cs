/*
 * Top profile nodes come in left and right variants. Both keep their distance in the inherited DLR
 * value, exposed as DL or DR, so only the property name differs. The XmlInclude attributes declare
 * lists of both variants as known types to XmlSerializer.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    [XmlInclude(typeof(List<TopLeftProfileNode>))]
    [XmlInclude(typeof(List<TopRightProfileNode>))]
    public class TopProfileNode : ProfileNode
    {


        public TopProfileNode()
        {

        }

        public bool Deleted { get; set; }
    }

	
    public class TopLeftProfileNode : TopProfileNode
    {

        public TopLeftProfileNode()
        {

        }

        /// <summary>
        /// Each call assigns a new GUID as UID, so two nodes built from equal values still differ.
        /// </summary>
        public TopLeftProfileNode(double dr, int number)
        {
            this.DL = dr;
            this.Number = number;

			UID = Guid.NewGuid().ToString();  
        }

        public double DL
        {
            get { return DLR; }
            set { DLR = value; }
        }


        /// <summary>
        /// The new keyword hides the base Number but only forwards to it, so both names share one
        /// stored value.
        /// </summary>
        public new int Number
        {
            get { return base.Number; }
            set { base.Number = value; }
        }
    }

    public class TopRightProfileNode : TopProfileNode
    {

        public TopRightProfileNode() { }

        public TopRightProfileNode(double dr, int number)
        {
            this.DR = dr;
            this.Number = number;

            UID = Guid.NewGuid().ToString();
        }

        public double DR
        {
            get { return DLR; }
            set { DLR = value; }
        }


        public new int   Number
        {
            get { return base.Number; }
            set { base.Number = value; }
        }
    }
}
