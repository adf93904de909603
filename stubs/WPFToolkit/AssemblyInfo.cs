// Stand-in for the WPF Toolkit assembly: maps its XAML namespace onto the DataGrid types here,
// which are built on the DataGrid of .NET 4.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/wpf/2008/toolkit", "Microsoft.Windows.Controls")]
