// Stands in for the Microsoft.Xaml.Behaviors.Wpf package's XAML namespace mapping: XAML names the library as http://schemas.microsoft.com/xaml/behaviors.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/xaml/behaviors", "i")]
