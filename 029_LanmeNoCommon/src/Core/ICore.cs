/*
 * Contract for running an ICommandStart, held in Command, with a plain start and two protected
 * start variants.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using LanmeNo.Common.Command;

namespace LanmeNo.Common.Core {
    public interface ICore {
        ICommandStart Command {
            get; set;
        }

        void Start(ICommandStart command);

        void StartWithProtection();
        void StartProtected();
    }
}
