using System.Windows;

namespace LanmeNo.DataAnalytics.GoogleAnalytics
{
    public class Ga4Config
    {
        /// <summary>
        /// Indicates if Google Analytics 4 has been enabled
        /// </summary>
        public bool Ga4Enabled { get; set; } = true;

        /// <summary>
        /// Indicates the user identifier for Measurement Protocol
        /// </summary>
        public string Ga4UserId { get; set; } = "";

        /// <summary>
        /// Saving the config data is not available; a message tells the user so
        /// </summary>
        public void Save()
        {
            MessageBox.Show("Not implemented");
        }
    }
}
