using System.Windows;
using LanmeNo.Utilities.AppDomainUtils;

namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    public class ConfigurableWindowSettings
    {
        public ConfigurableWindowSettings()
        {
        }

        public Point WindowLocation { get; set; }

        public Size WindowSize { get; set; }

        public bool IsExpanded { get; set; }

        public void ApplySettings(Window window)
        {
            try
            {
                if (!WindowSize.IsEmpty)
                {
                    window.Width = WindowSize.Width;
                    window.Height = WindowSize.Height;

                    if (WindowLocation.X > -WindowSize.Width && WindowLocation.Y > -WindowSize.Height && WindowLocation.X < SystemParameters.VirtualScreenWidth && WindowLocation.Y < SystemParameters.VirtualScreenHeight)
                    {
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = WindowLocation.X;
                        window.Top = WindowLocation.Y;
                    }
                    else
                    {
                        // if the window is off the screen we leave the dialog to open in the default location and dont use our stored settings
                        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }
                }
            }
            catch
            {
            }
        }

        public static ConfigurableWindowSettings Get(string fileName)//this is how you deserialize
        {
            try
            {
                return (ConfigurableWindowSettings)ApplicationData.DeserializeXml(typeof(ConfigurableWindowSettings), fileName);
            }
            catch
            {
            }

            return null;
        }

        public void Pesisit(string fileName)//this is how you serialize the class and publish it in appdata folder
        {
            try
            {
                ApplicationData.SerializeXml(this, fileName);
            }
            catch
            {
            }
        }
    }
}
