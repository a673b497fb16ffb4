/*
 * Shows the component's symbols in a read-only four-column grid. FillRows rebuilds one row per
 * symbol, with name, hex address and size, whenever the symbol list changes. UpdateData fills only
 * the value column, matching rows to symbols by position.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// A table of its symbols (name, address, size) and their latest values.
    /// </summary>
    public class UCWorkbook : UCComponent
    {
        private const int WorkbookComponentId = 4;
        /// <summary>
        /// Index of the Value column, the fourth one added in CreateGrid, so it must follow that
        /// column order.
        /// </summary>
        private const int ValueColumn = 3;

        private readonly DataGridView grid = new DataGridView();

        public UCWorkbook(MdiWindow dataScreen) : base(WorkbookComponentId, null, dataScreen)
        {
            CreateGrid();
            Size = new Size(360, 160);
            Caption = "Workbook";
        }

        public UCWorkbook(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(WorkbookComponentId, null, dataScreen)
        {
            CreateGrid();
            Restore(serializableComponent);
            // Rows are built right after Restore; the first constructor does not call FillRows, so
            // its grid stays empty until OnSymbolsChanged.
            FillRows();
        }

        private void CreateGrid()
        {
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Columns.Add("Symbol", "Symbol");
            grid.Columns.Add("Address", "Address");
            grid.Columns.Add("Size", "Size");
            grid.Columns.Add("Value", "Value");
            Controls.Add(grid);
            HookChild(grid);
        }

        private void FillRows()
        {
            grid.Rows.Clear();
            foreach (ComponentSymbol symbol in Data.InternalData.Symbols)
            {
                // The address is padded to eight uppercase hex digits, so 0x1F shows as
                // 0x0000001F; the value cell stays empty until the next UpdateData.
                grid.Rows.Add(symbol.Name, "0x" + symbol.Address.ToString("X8"), symbol.Size.ToString(CultureInfo.InvariantCulture), string.Empty);
            }
        }

        protected override void OnSymbolsChanged()
        {
            FillRows();
            base.OnSymbolsChanged();
        }

        public override void UpdateData()
        {
            // Limited by both counts, since rows and symbols are matched by index only; a symbol
            // with no value shows an empty cell.
            for (int ii = 0; ii < Data.InternalData.Symbols.Count && ii < grid.Rows.Count; ii++)
            {
                ulong? value = Data.InternalData.Symbols[ii].Value;
                grid.Rows[ii].Cells[ValueColumn].Value = value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
            }
        }
    }
}
