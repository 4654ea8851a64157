namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System.Windows.Controls;

    /// <summary>
    /// 统一外观的数据表格（行交替底色、整行选中）。
    /// </summary>
    public class VELNEVIODataGrid : DataGrid
    {
        public VELNEVIODataGrid()
        {
            this.AlternationCount = 2;
            this.AlternatingRowBackground = System.Windows.Media.Brushes.WhiteSmoke;
            this.SelectionUnit = DataGridSelectionUnit.FullRow;
            this.HeadersVisibility = DataGridHeadersVisibility.Column;
        }
    }
}
