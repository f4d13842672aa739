// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served here): maps the behaviors XAML namespace onto the stand-in.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/xaml/behaviors", "b")]
