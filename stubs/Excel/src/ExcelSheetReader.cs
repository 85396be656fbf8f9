// Stands in for the readers of the ExcelDataReader 2.x library (assembly Excel): reads every sheet
// through an ExcelDataReader 3.x reader into one DataTable named after the sheet.
using System;
using System.Data;

namespace Excel
{
    internal class ExcelSheetReader : IExcelDataReader
    {
        private readonly ExcelDataReader.IExcelDataReader reader;

        public ExcelSheetReader(ExcelDataReader.IExcelDataReader reader)
        {
            this.reader = reader;
        }

        public bool IsFirstRowAsColumnNames { get; set; }

        /// <summary>
        /// One table per sheet, named after the sheet. With IsFirstRowAsColumnNames the first row
        /// gives the column names (an empty one becomes "Column" + index, a repeated one gets "_" +
        /// index); otherwise the columns are "Column0", "Column1", ... and every row is data. Cells
        /// keep the value the reader gives (string, double, bool, DateTime), empty cells are DBNull.
        /// </summary>
        public DataSet AsDataSet()
        {
            DataSet dataSet = new DataSet();
            reader.Reset();
            do
            {
                DataTable table = new DataTable(reader.Name);
                bool isHeader = IsFirstRowAsColumnNames;
                while (reader.Read())
                {
                    if (isHeader)
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string name = Convert.ToString(reader.GetValue(i));
                            if (string.IsNullOrEmpty(name))
                            {
                                name = "Column" + i;
                            }
                            if (table.Columns.Contains(name))
                            {
                                name += "_" + i;
                            }
                            table.Columns.Add(name, typeof(object));
                        }
                        isHeader = false;
                        continue;
                    }

                    while (table.Columns.Count < reader.FieldCount)
                    {
                        table.Columns.Add("Column" + table.Columns.Count, typeof(object));
                    }
                    DataRow row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[i] = reader.GetValue(i) ?? DBNull.Value;
                    }
                    table.Rows.Add(row);
                }
                dataSet.Tables.Add(table);
            }
            while (reader.NextResult());
            return dataSet;
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
