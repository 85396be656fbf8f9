// Stands in for ExcelReaderFactory of the ExcelDataReader 2.x library (assembly Excel): hands the
// workbook on to the served ExcelDataReader 3.x readers.
using System.IO;

namespace Excel
{
    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateBinaryReader(Stream fileStream)
        {
            return new ExcelSheetReader(ExcelDataReader.ExcelReaderFactory.CreateBinaryReader(fileStream));
        }

        public static IExcelDataReader CreateOpenXmlReader(Stream fileStream)
        {
            return new ExcelSheetReader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream));
        }
    }
}
