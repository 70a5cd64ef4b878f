/*
 * Holds one machining command's settings in five backing fields. Either constructor fills them,
 * and each property reads or writes its field directly with no checks or side effects, so values
 * can be set in any order.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public class CncCommandInfo : INotifyPropertyChanged
    {
        private CncCommand command;
        /// <summary>
        /// Starts as an empty string, so CommandCode is non-null after the parameterless
        /// constructor; the doubles start at zero.
        /// </summary>
        private string commandCode = "";
        private double dimensionFromStartEnd;
        private double commandLength;
        private double commandTolerance;

        /// <summary>
        /// Leaves every numeric value at zero and Command at its type's default, for callers that
        /// assign properties afterwards.
        /// </summary>
        public CncCommandInfo()
        {
        }

        /// <summary>
        /// Stores the arguments unchanged; a null commandCode replaces the empty-string default.
        /// </summary>
        public CncCommandInfo(CncCommand command, string commandCode,
            double dimensionFromStartEnd,double commandLength, double commandTolerance)
        {
            this.command = command;
            this.commandCode = commandCode;
            this.dimensionFromStartEnd = dimensionFromStartEnd;
            this.commandLength = commandLength;
            this.commandTolerance = commandTolerance;   
        }
        
        public CncCommand Command
        {
            get { return command; }
            set { command = value; }
        }

        public string CommandCode
        {
            get { return commandCode; }
            set { commandCode = value; }
        }

        public double DimensionFromStartEnd
        {
            get { return dimensionFromStartEnd; }
            set { dimensionFromStartEnd = value; }
        }

        public double CommandTolerance
        {
            get { return commandTolerance; }
            set { commandTolerance = value; }
        }
        public double CommandLength
        {
            get { return commandLength; }
            set { commandLength = value; }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
