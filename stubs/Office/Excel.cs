// Stand-in for Microsoft Excel's interop assembly (Microsoft.Office.Interop.Excel), which needs
// Excel itself and COM. Only what TextTransfer calls is declared: a workbook is opened as a plain
// text file holding one worksheet, whose rows are the lines and whose cells are split on tabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        bool UserControl { get; set; }
        bool DisplayAlerts { get; set; }
        Application Application { get; }
        Workbooks Workbooks { get; }
        void Quit();
    }

    public class ApplicationClass : Application
    {
        public bool UserControl { get; set; }

        public bool DisplayAlerts { get; set; }

        public Application Application { get { return this; } }

        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit() { }
    }

    public class Workbooks
    {
        private readonly List<Workbook> _books = new List<Workbook>();

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format,
            object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin,
            object Delimiter, object Editable, object Notify, object Converter, object AddToMru,
            object Local, object CorruptLoad)
        {
            string[][] cells = File.ReadAllLines(Filename).Select(l => l.Split('\t')).ToArray();
            Workbook book = new Workbook(new Worksheet(cells));
            _books.Add(book);
            return book;
        }

        /// <summary>1-based, as in Excel.</summary>
        public Workbook this[object Index] { get { return _books[Convert.ToInt32(Index) - 1]; } }

        public void Close()
        {
            _books.Clear();
        }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; }

        public Workbook(Worksheet sheet)
        {
            Worksheets = new Sheets(sheet);
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook) { }
    }

    public class Sheets
    {
        private readonly Worksheet[] _sheets;

        public Sheets(params Worksheet[] sheets)
        {
            _sheets = sheets;
        }

        public int Count { get { return _sheets.Length; } }

        /// <summary>1-based, as in Excel.</summary>
        public object this[object Index] { get { return _sheets[Convert.ToInt32(Index) - 1]; } }
    }

    public class Worksheet
    {
        private readonly string[][] _cells;

        public Worksheet(string[][] cells)
        {
            _cells = cells;
        }

        public Range UsedRange
        {
            get { return new Range(_cells, 1, 1, _cells.Length, _cells.Length == 0 ? 0 : _cells.Max(r => r.Length)); }
        }

        public Range Cells { get { return new Range(_cells, 1, 1, 1048576, 16384); } }

        public Range get_Range(object Cell1, object Cell2)
        {
            Range first = (Range)Cell1, last = (Range)Cell2;
            return new Range(_cells, first.Row, first.Column, last.Row - first.Row + 1, last.Column - first.Column + 1);
        }
    }

    /// <summary>A block of cells: Row and Column are 1-based, as in Excel.</summary>
    public class Range
    {
        private readonly string[][] _cells;
        private readonly int _rows, _columns;

        public Range(string[][] cells, int row, int column, int rows, int columns)
        {
            _cells = cells;
            Row = row;
            Column = column;
            _rows = rows;
            _columns = columns;
        }

        public int Row { get; }

        public int Column { get; }

        public int Count { get { return _rows * _columns; } }

        public Range Rows { get { return new Range(_cells, Row, Column, _rows, 1); } }

        public Range Columns { get { return new Range(_cells, Row, Column, 1, _columns); } }

        /// <summary>The cell at 1-based offsets from this block's corner.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(_cells, Row + Convert.ToInt32(RowIndex) - 1, Column + Convert.ToInt32(ColumnIndex) - 1, 1, 1); }
        }

        /// <summary>The text of the block's first cell; a cell past the end of its line is empty.</summary>
        public object Text
        {
            get
            {
                if (Row > _cells.Length || Column > _cells[Row - 1].Length) return "";
                return _cells[Row - 1][Column - 1];
            }
        }
    }
}
