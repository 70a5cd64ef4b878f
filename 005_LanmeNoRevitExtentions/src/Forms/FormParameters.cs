/*
 * Holds the name settings used to build window and door assembly names, the type-naming file
 * names, and a data holder for placing a family instance. Window settings come from one shared
 * WindowsAssemblyNameClass instance that is read from an XML file when WindowsAssemblyName is
 * first used. If that read yields nothing, the values are taken from WindowsAssemblyNameDefault as
 * they stand at that moment. Door settings and type-naming file names are plain static values with
 * no file loading.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.Extentions.Forms
{ 
    public static class WindowsAssemblyName
    {
        private static string _assemblyPrefix = "31_ISR_";
        private static string _assemblyNameConst = "samenstelling";
        private static string _assemblyParameterName = "samenstelling";
        /// <summary>
        /// Each property reads and writes the shared wanc instance. A setter changes only that
        /// in-memory object, so a new value lasts for the rest of the process and nothing is
        /// written back to the XML file.
        /// </summary>
        public static string AssemblyParameterName { get => wanc._assemblyParameterName; set => wanc._assemblyParameterName = value; }

        public static string AssemblyNameConst { get => wanc._assemblyNameConst; set => wanc._assemblyNameConst = value; }

        public static string AssemblyPrefix { get => wanc._assemblyPrefix; set => wanc._assemblyPrefix = value; }

        /// <summary>
        /// This is built during static initialization, on first use of WindowsAssemblyName.
        /// Changing WindowsAssemblyNameDefault after that point does not affect the loaded values.
        /// </summary>
        public static WindowsAssemblyNameClass wanc = new WindowsAssemblyNameClass(0);

        /// <summary>
        /// Joins the current prefix and name constant, for example "31_ISR_" + "samenstelling"
        /// gives "31_ISR_samenstelling".
        /// </summary>
        public static string getAssemblyStartString()
        {
            return wanc._assemblyPrefix + wanc._assemblyNameConst;
        }


    }

    /// <summary>
    /// Fallback values for the window settings, read when the XML file yields no object. They are
    /// settable, so code that wants different fallbacks must set them before WindowsAssemblyName is
    /// first touched.
    /// </summary>
    public static class WindowsAssemblyNameDefault
    {
        private static string _assemblyPrefix = "31_ISR_";
        private static string _assemblyNameConst = "samenstelling";
        private static string _assemblyParameterName = "samenstelling";
        public static string AssemblyParameterName { get => _assemblyParameterName; set => _assemblyParameterName = value; }

        public static string AssemblyNameConst { get => _assemblyNameConst; set => _assemblyNameConst = value; }

        public static string AssemblyPrefix { get => _assemblyPrefix; set => _assemblyPrefix = value; }



        public static string getAssemblyStartString()
        {
            return _assemblyPrefix + _assemblyNameConst;
        }


    }




    /// <summary>
    /// Holds the window settings as public fields, which allows a whole instance to be read from
    /// the XML file in one call.
    /// </summary>
    public class WindowsAssemblyNameClass
    {
        public string _xmlFileName = "AssemblyTypeParameter.xml";
        public string _assemblyPrefix = "31_ISR_";
        public string _assemblyNameConst = "samenstelling";
        public string _assemblyParameterName = "samenstelling";

        /// <summary>
        /// Leaves the fields at their initializer values and does not read any file.
        /// </summary>
        public WindowsAssemblyNameClass() { }


        /// <summary>
        /// Loads settings from _xmlFileName. The "as" cast turns a null result or an object of
        /// another type into null, which selects the default branch. Only the three name fields are
        /// copied, so _xmlFileName keeps its initializer value.
        /// </summary>
        public WindowsAssemblyNameClass(int x)
        {
           WindowsAssemblyNameClass wanc = LanmeNo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(WindowsAssemblyNameClass), _xmlFileName) as WindowsAssemblyNameClass;
           if (wanc != null)
           {
                _assemblyPrefix = wanc._assemblyPrefix;
                _assemblyNameConst = wanc._assemblyNameConst;
                _assemblyParameterName = wanc._assemblyParameterName;
           } else
           {
                _assemblyPrefix = WindowsAssemblyNameDefault.AssemblyPrefix;
                _assemblyNameConst = WindowsAssemblyNameDefault.AssemblyNameConst;
                _assemblyParameterName = WindowsAssemblyNameDefault.AssemblyParameterName;
           }
           


           
        }
    }


    /// <summary>
    /// Door counterpart of the window settings with its own static values. It has no file loading
    /// and no link to the window defaults.
    /// </summary>
    public static class DoorAssemblyName
    {
        private static string _assemblyPrefix = "31_ISR_";
        private static string _assemblyNameConst = "samenstelling";
        private static string _assemblyParameterName = "samenstelling";
        public static string AssemblyParameterName { get => _assemblyParameterName; set => _assemblyParameterName = value; }

        public static string AssemblyNameConst { get => _assemblyNameConst; set => _assemblyNameConst = value; }

        public static string AssemblyPrefix { get => _assemblyPrefix; set => _assemblyPrefix = value; }



        public static string getAssemblyStartString()
        {
            return _assemblyPrefix + _assemblyNameConst;
        }


    }


    /// <summary>
    /// File names for the window and door type-naming XML files, plus a settable default string.
    /// All are process-wide static values.
    /// </summary>
    public static class TypeNamingXML
    {
        private static string _windowsTypeNamingFile = "WindowsTypeNaming.xml";

        private static string _doorsTypeNamingFile = "DoorsTypeNaming.xml";

        private static string _defaultString = "default";
        public static string WindowsTypeNamingFile { get => _windowsTypeNamingFile; set => _windowsTypeNamingFile = value; }

        public static string DoorsTypeNamingFile { get => _doorsTypeNamingFile; set => _doorsTypeNamingFile = value; }

        public static string DefaultString { get => _defaultString; set => _defaultString = value; }

    }


    /// <summary>
    /// Mutable bag of placement data for one element: its host, faces, geometry points,
    /// orientation, flip flags and family symbol. No property validates its value or depends on
    /// another property.
    /// </summary>
    public class ElementInsertionInfo
    {
        private ElementId _id;
        private string _name;
        private double _length;
        private double _heigth;
        private double _baseOffset;
        private XYZ _insertionPoint;
        private XYZ _tempLinePoint1;
        private XYZ _tempLinePoint2;
        private Element _host;
        private int _hostingBehaviour;
        private Face _wallFace;

        private double _rotation;

        private XYZ _direction;
        private FamilySymbol _familyFS;

        private XYZ _handOrientation;

        private Face _hostFace;

        private bool _handFliped;
        private bool _facingFliped;

        public Autodesk.Revit.DB.Face HostFace { get => _hostFace; set => _hostFace = value; }
        public Autodesk.Revit.DB.XYZ HandOrientation { get => _handOrientation; set => _handOrientation = value; }

        public bool HandFliped { get => _handFliped; set => _handFliped = value; }
        public bool FacingFliped { get => _facingFliped; set => _facingFliped = value; }
        public Autodesk.Revit.DB.FamilySymbol FamilyFS { get => _familyFS; set => _familyFS = value; }
        public Autodesk.Revit.DB.XYZ Direction { get => _direction; set => _direction = value; }
        public double Rotation { get => _rotation; set => _rotation = value; }
        public Autodesk.Revit.DB.Face WallFace { get => _wallFace; set => _wallFace = value; }
        /// <summary>
        /// These are auto-properties, each keeping its value in its own storage.
        /// </summary>
        public int HostingBehaviour { get; set; }
        public ElementId Id { get; set; }
        public string Name { get; set; }
        public double Length { get; set; }
        public double Heigth { get; set; }
        public double BaseOffset { get; set; }
        public XYZ InsertionPoint { get; set; }
        public XYZ TempLinePoint1 { get; set; }
        public XYZ TempLinePoint2 { get; set; }
        public Element Host { get; set; }

    }
}
