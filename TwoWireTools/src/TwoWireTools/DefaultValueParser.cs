/*
 * Loads an Excel workbook from a stream into a DataSet once, during construction, and turns the
 * rows of its DefaultValues table into string dictionaries. The constructor picks the binary or
 * Open XML reader from the file path's extension and records success in IsValid. Any exception
 * during loading is logged instead of rethrown. GetDefaultValues reads the stored DataSet, so it
 * depends on a successful load. Three known columns map to fixed keys, and every other column gets
 * a key derived from its header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using Excel;

namespace TwoWireTools
{
    public class DefaultValueParser
    {
        #region Member Variables
        private DataSet tDefaultValues;

        public bool IsValid { get; private set; }
        #endregion

        #region Constructors
        public DefaultValueParser (Stream tStream, String sFilePath)
        {
            try
            {
                LogHelper.log.Info ("Initializing TwoWireDefaultValueParser");
                IExcelDataReader tExcelReader = null;
                String sExtension = Path.GetExtension(sFilePath).ToLowerInvariant();

                // Only .xls, .xlsx and .xlsm are matched; any other extension leaves the reader
                // null, so setting its property throws and the catch marks the parser invalid.
                if (sExtension == ".xls")
                {
                    tExcelReader = ExcelReaderFactory.CreateBinaryReader(tStream);
                }
                else if (sExtension == ".xlsx" || sExtension == ".xlsm")
                {
                    tExcelReader = ExcelReaderFactory.CreateOpenXmlReader(tStream);
                }

                // Headers become DataColumn names, which GetDefaultValues uses to look up cells.
                tExcelReader.IsFirstRowAsColumnNames = true; // First row is column names
                try
                {
                    tDefaultValues = tExcelReader.AsDataSet ();
                }
                finally
                {
                    tExcelReader.Close();
                }

                IsValid = true;
            }
            catch (Exception tException)
            {
                LogHelper.log.Error (tException.Message, tException);
                IsValid = false;
            }
        }
        #endregion

        #region Public Methods
        #endregion

        #region Private Methods
        /// <summary>
        /// Maps header text to the key written into each result dictionary; unlisted headers go
        /// through the leftover-column loop instead.
        /// </summary>
        private Dictionary<String, String> lParseDefaultValues = new Dictionary<String, String> {
            { "Parameter ID", "sParameterId" },
            { "Element Name", "sElementName" },
            { "Default Value", "sDefaultValue" }
        };

        public List<Dictionary<String, String>> GetDefaultValues ()
        {
            LogHelper.log.Info ("Parsing default values");
            DataTable tDefaultValueTable = tDefaultValues.Tables["DefaultValues"];
            List<Dictionary<String, String>> lDefaultValues = new List<Dictionary<string, string>> ();

            // Grab each default value
            foreach (DataRow tRow in tDefaultValueTable.Rows)
            {
                Dictionary<String, String> tValue = new Dictionary<string, string> ();

                // Grab all the strings we know about
                foreach (KeyValuePair<String, String> tParseValue in lParseDefaultValues)
                {
                    // Each listed header must exist as a column, since the DataRow indexer throws
                    // for an unknown name.
                    tValue[tParseValue.Value] = tRow[tParseValue.Key].ToString ().Trim ();
                }

                // Grab any other columns that are left over
                foreach (DataColumn tColumn in tDefaultValueTable.Columns)
                {
                    if (!lParseDefaultValues.ContainsKey (tColumn.ColumnName))
                    {
                        // Strips spaces, newlines and underscores and adds an "s" prefix, so
                        // header "Max Value" becomes key "sMaxValue".
                        String sKey = "s" + tColumn.ColumnName.Replace (" ", "").Replace ("\n", "").Replace ("_", "");
                        tValue[sKey] = tRow[tColumn.ColumnName].ToString().Trim ();
                    }
                }

                lDefaultValues.Add (tValue);
            }

            return lDefaultValues;
        }
        #endregion
    }
}
