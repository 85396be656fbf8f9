/*
 * Loads an Excel workbook from a stream into a DataSet once, in the constructor, choosing the
 * binary or Open XML reader by the file path's extension. GetDdmDeviceVariables then picks the
 * rows of the "CyclicLayout_rework" sheet whose Producer Node equals a label, and turns each row
 * into a dictionary keyed by property names. It reads the loaded DataSet, so it needs a
 * constructor run that ended with IsValid true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using Excel;

namespace TwoWireTools
{
    public class DeviceVariableLayoutParser
    {
        /// <summary>
        /// False when any step of loading threw; an extension other than the three handled leaves
        /// the reader null, so setting its header option throws and ends here too.
        /// </summary>
        public bool IsValid { get; private set; }
        /// <summary>
        /// One DataTable per worksheet; stays null when loading failed.
        /// </summary>
        private DataSet tDeviceVariableLayout;

        // (DevReg Column name in <DevRegName, ObjectPropertyName>)
        private TupleList<string, string> lParseDeviceVariable = new TupleList<string, string>
        {
            { "DV-Index", "sSymbol" },
            { "DV-Index Value", "sSymbolValue" },
            { "Name", "sName" },
            { "Cyclic Address", "sCyclicAddress" },
            { "Acyclic Address", "sAcyclicAddress" },
            { "Producer Node", "sProducerNode" },
            { "Type", "sType" },
            { "Safety Related", "sSafetyRelated" },
            { "Bus Mapped", "sBusMapped" },
            { "Send Gap", "sSendGap" },
            { "Action Pointer", "sActionPointer" },
            { "Synthetic Event", "sSyntheticEvent" },
            { "Base Unit", "sBaseUnit" },
            { "Producer Component", "sProducerComponent" },
        };

        public DeviceVariableLayoutParser(Stream tStream, string sFilePath)
        {
            try
            {
                LogHelper.log.Info("Initializing TwoWireDeviceVariableLayoutParser");

                IExcelDataReader tExcelReader = null;
                string sDevRegExt = Path.GetExtension(sFilePath).ToLowerInvariant();

                // The extension was lowercased, so ".XLS" also matches.
                if (sDevRegExt == ".xls")
                {
                    tExcelReader = ExcelReaderFactory.CreateBinaryReader(tStream);
                }
                else if (sDevRegExt == ".xlsx" || sDevRegExt == ".xlsm")
                {
                    tExcelReader = ExcelReaderFactory.CreateOpenXmlReader(tStream);
                }

                // Treat first row as Header
                tExcelReader.IsFirstRowAsColumnNames = true;
                try
                {
                    tDeviceVariableLayout = tExcelReader.AsDataSet();
                }
                finally
                {
                    // Closed in finally so the reader is released even when AsDataSet throws.
                    tExcelReader.Close();
                }

                IsValid = true;
            }
            catch (Exception ex)
            {
                LogHelper.log.Error(ex.Message, ex);
                IsValid = false;
            }
        }

        /// <summary>
        /// Get all the Device variables corresponding to a particular DDM in the device
        /// </summary>
        /// <param name="sMcuLabel">Name of the MCU(DDM name)</param>
        /// <returns></returns>
        public List<Dictionary<string, string>> GetDdmDeviceVariables(string sMcuLabel)
        {
            LogHelper.log.Info("Parsing device variables of " + sMcuLabel + " MCU");
            var mcuLayoutTable = tDeviceVariableLayout.Tables["CyclicLayout_rework"];

            // Doubling quotes escapes them inside the filter literal, e.g. O'Brien becomes
            // 'O''Brien'; null is treated as an empty label.
            string sEscapedLabel = (sMcuLabel ?? string.Empty).Replace("'", "''");
            // Brackets are needed because the column name contains a space.
            DataRow[] deviceRows = mcuLayoutTable.Select("[Producer Node] = '" + sEscapedLabel + "'");

            var lDeviceParseSet = new List<Dictionary<string, string>>();

            foreach (DataRow row in deviceRows)
            {
                var deviceVariable = new Dictionary<string, string>();
                // Every mapped property gets a key; a column absent from the sheet yields an empty
                // string rather than a missing key.
                foreach (Tuple<string, string> tEntry in lParseDeviceVariable)
                {
                    if (row.Table.Columns.Contains(tEntry.Item1))
                    {
                        // DBNull cells convert to an empty string; surrounding whitespace is
                        // stripped.
                        deviceVariable[tEntry.Item2] = row[tEntry.Item1].ToString().Trim();
                    }
                    else
                    {
                        deviceVariable[tEntry.Item2] = string.Empty;
                    }
                }
                lDeviceParseSet.Add(deviceVariable);
            }

            return lDeviceParseSet;
        }
    }
}
