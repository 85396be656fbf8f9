// Stands in for IExcelDataReader of the ExcelDataReader 2.x library (assembly Excel), which is not
// served for net48: only the members the catalogue parsers call.
using System.Data;

namespace Excel
{
    public interface IExcelDataReader
    {
        bool IsFirstRowAsColumnNames { get; set; }

        DataSet AsDataSet();

        void Close();
    }
}
