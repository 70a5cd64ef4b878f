/*
 * Stands in for Revit loading an add-in, and does Revit's part and no more: it reads the add-in
 * manifest, loads the assembly it names, creates the application class, calls OnStartup with the
 * Revit stand-in's UIControlledApplication and prints the ribbon it was given (tabs, panels, buttons
 * with their text and the command class they run).
 *
 *   RevitHost <manifest.addin>                      start the add-in and print its ribbon
 *   RevitHost <manifest.addin> run <command class>  run a command on an empty document
 *
 * "run" creates the command class from the manifest's assembly and calls Execute with the
 * stand-in's ExternalCommandData on an empty stand-in document, then prints the Result and message.
 * An exception the add-in meets (on Linux: WPF, WinForms and System.Drawing, which don't run) is
 * printed as Revit reports a failing add-in, and the host exits with 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 && !(args.Length == 3 && args[1] == "run"))
            {
                Console.Error.WriteLine("usage: RevitHost <manifest.addin> [run <command class>]");
                return 2;
            }

            var addIn = XDocument.Load(args[0]).Root.Elements("AddIn").First();
            string assemblyPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), (string)addIn.Element("Assembly"));
            try
            {
                Assembly assembly = Assembly.LoadFrom(assemblyPath);
                return args.Length == 1
                    ? Start(assembly, (string)addIn.Element("FullClassName"))
                    : Run(assembly, args[2]);
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("The add-in failed: " + e);
                return 1;
            }
        }

        private static int Start(Assembly assembly, string applicationClass)
        {
            var application = (IExternalApplication)Activator.CreateInstance(assembly.GetType(applicationClass, true));
            var controlledApplication = new UIControlledApplication();
            Result result;
            try
            {
                result = application.OnStartup(controlledApplication);
            }
            finally
            {
                PrintRibbon(controlledApplication);
            }
            Console.WriteLine("OnStartup: " + result);
            return result == Result.Succeeded ? 0 : 1;
        }

        private static int Run(Assembly assembly, string commandClass)
        {
            var command = (IExternalCommand)Activator.CreateInstance(assembly.GetType(commandClass, true));
            var document = new Document();
            var data = new ExternalCommandData { Application = new UIDocument(document).Application };
            string message = string.Empty;
            Result result = command.Execute(data, ref message, new ElementSet());
            Console.WriteLine(commandClass + ": " + result + (string.IsNullOrEmpty(message) ? "" : " (" + message + ")"));
            return result == Result.Failed ? 1 : 0;
        }

        private static void PrintRibbon(UIControlledApplication application)
        {
            foreach (string tab in application.RibbonTabNames)
            {
                Console.WriteLine("tab " + tab);
                foreach (RibbonPanel panel in application.GetRibbonPanels(tab))
                {
                    Console.WriteLine("  panel " + panel.Title);
                    foreach (RibbonItem item in panel.GetItems())
                    {
                        PrintItem(item, "    ");
                        if (item is PulldownButton pulldown)
                            foreach (PushButton button in pulldown.GetItems())
                                PrintItem(button, "      ");
                    }
                }
            }
        }

        private static void PrintItem(RibbonItem item, string indent)
        {
            Console.WriteLine(indent + item.ItemText + (item is PushButton push ? " -> " + push.ClassName : ""));
        }
    }
}
