namespace LanmeNo.CncWood.ExporterConfiguration.CutsNaming
{
    /// <summary>
    ///     Логика взаимодействия для CutsNamingView.xaml
    /// </summary>
    public partial class CutsNamingView
    {
        public CutsNamingView()
        {
            InitializeComponent();
        }
    }
}
