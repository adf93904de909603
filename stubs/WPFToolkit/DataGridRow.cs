// Stand-in for the WPF Toolkit DataGridRow: the row of .NET 4 whose template holds the toolkit's
// cells presenter, so the rows and cells of a toolkit DataGrid are toolkit types.
using System.Windows.Controls;
using System.Windows.Markup;

namespace Microsoft.Windows.Controls
{
    public class DataGridRow : System.Windows.Controls.DataGridRow
    {
        private static ControlTemplate rowTemplate;

        public DataGridRow()
        {
            if (rowTemplate == null)
            {
                rowTemplate = (ControlTemplate)XamlReader.Parse(
@"<ControlTemplate TargetType='DataGridRow'
    xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
    xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
    xmlns:p='clr-namespace:Microsoft.Windows.Controls.Primitives;assembly=WPFToolkit'>
  <Border Background='{TemplateBinding Background}' BorderBrush='{TemplateBinding BorderBrush}'
          BorderThickness='{TemplateBinding BorderThickness}' SnapsToDevicePixels='True'>
    <SelectiveScrollingGrid>
      <SelectiveScrollingGrid.ColumnDefinitions>
        <ColumnDefinition Width='Auto'/>
        <ColumnDefinition Width='*'/>
      </SelectiveScrollingGrid.ColumnDefinitions>
      <p:DataGridCellsPresenter Grid.Column='1' ItemsPanel='{TemplateBinding ItemsPanel}'
                                SnapsToDevicePixels='{TemplateBinding SnapsToDevicePixels}'/>
      <DataGridRowHeader SelectiveScrollingGrid.SelectiveScrollingOrientation='Vertical'
          Visibility='{Binding HeadersVisibility, ConverterParameter={x:Static DataGridHeadersVisibility.Row},
                       Converter={x:Static DataGrid.HeadersVisibilityConverter},
                       RelativeSource={RelativeSource AncestorType=DataGrid}}'/>
    </SelectiveScrollingGrid>
  </Border>
</ControlTemplate>");
            }
            // A Template set here is a local value, so it outweighs any template a style gives the
            // row, unlike the toolkit's row, which takes its template from its theme style.
            Template = rowTemplate;
        }
    }
}
