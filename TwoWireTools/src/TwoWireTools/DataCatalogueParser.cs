/*
 * Loads a DataCatalogue workbook from a stream into a DataSet once, in the constructor, and then
 * serves each sheet as a list of dictionaries. Each Get method names a sheet and a column mapping
 * and hands both to ParseSheet, which turns each non-empty row into a dictionary keyed by that
 * mapping. Loading failures are logged and recorded only in IsValid. A missing sheet found later,
 * during a Get call, throws to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

using Excel;

namespace TwoWireTools
{
    /// <summary>
    /// Reads the DataCatalogue workbook: one sheet per table, the first row holding the column
    /// names. Each row is returned as a dictionary keyed by the names the metamodel builders read.
    /// </summary>
    public class DataCatalogueParser
    {
        /// <summary>
        /// Set once by the constructor and true only when the workbook was read into
        /// tDataCatalogue. The Get methods assume it is true: after a failed read tDataCatalogue
        /// stays null and ParseSheet throws.
        /// </summary>
        public bool IsValid { get; private set; }
        /// <summary>
        /// One DataTable per sheet, named after the sheet, with columns named from that sheet's
        /// first row; ParseSheet looks sheets up here by name.
        /// </summary>
        private DataSet tDataCatalogue;

        // (Column name in <CatalogueColumnName, ObjectPropertyName>)
        private TupleList<string, string> lParseMcu = new TupleList<string, string>
        {
            { "Short Label", "sShortLabel" },
            { "Long Label", "sLongLabel" },
            { "BM Master", "sBmMaster" },
            { "DM Master", "sDmMaster" },
            { "Logger Master", "sLoggerMaster" },
            { "Safe", "sSafe" },
            { "NVRAM Count", "sNvramCount" },
            { "DM NVRAM Layout Version", "sDmNvramLayoutVersion" },
            { "DM Flash Layout Version", "sDmFlashLayoutVersion" },
            { "Physical Link", "sPhysicalLink" },
            { "Data Link", "sDataLink" },
            { "GDC DM Protocol", "sGdcDmProtocol" },
            { "GDC DM Protocol SIL", "sGdcDmProtocolSil" },
            { "GDC Logger Protocol", "sGdcLoggerProtocol" },
            { "GDC Range DM GPD", "sGdcRangeDmGpd" },
            { "GDC Range DM LPD", "sGdcRangeDmLpd" },
            { "GDC Range DDM", "sGdcRangeDdm" },
            { "GDC Range Logger", "sGdcRangeLogger" },
            { "GDC Range Voter", "sGdcRangeVoter" },
            { "GDC Range Glue", "sGdcRangeGlue" },
            { "GDC Range Bootloader", "sGdcRangeBootloader" },
        };

        /// <summary>
        /// Each TupleList pairs a sheet's header text with the dictionary key produced for it.
        /// ParseSheet fills every pair, so a header absent from the sheet still yields its key,
        /// with an empty value.
        /// </summary>
        private TupleList<string, string> lParseBlock = new TupleList<string, string>
        {
            { "Name", "sName" },
            { "Type", "sType" },
            { "Access", "sAccess" },
            { "Deploy", "sDeploy" },
            { "Origin", "sOrigin" },
            { "Activation Function", "sActivationFunc" },
        };

        private TupleList<string, string> lParseEnum = new TupleList<string, string>
        {
            { "Enum Label", "sEnumLabel" },
            { "Header", "sHeader" },
            { "Enum Entries", "sEnumEntries" },
        };

        private TupleList<string, string> lParseUnit = new TupleList<string, string>
        {
            { "Groupname", "sGroupname" },
            { "Symbol", "sSymbol" },
            { "Text", "sText" },
            { "Unit Class", "sUnitClass" },
            { "Unit Code", "sUnitCode" },
            { "Active", "sActive" },
            { "Offset", "sOffset" },
            { "Factor", "sFactor" },
        };

        private TupleList<string, string> lParseStruct = new TupleList<string, string>
        {
            { "Struct Label", "StructLabel" },
            { "Header", "sHeader" },
            { "Struct Declaration", "StructDeclaration" },
        };

        /// <summary>
        /// Shared by the Groups, CheckClusters and DeriveClusters sheets, so all three produce the
        /// same keys.
        /// </summary>
        private TupleList<string, string> lParseCluster = new TupleList<string, string>
        {
            { "Label", "sLabel" },
            { "Entries", "sEntries" },
            { "Cluster ID", "sClusterId" },
        };

        private TupleList<string, string> lParseParameter = new TupleList<string, string>
        {
            { "Block Type", "sBlockType" },
            { "Block Name", "sBlockName" },
            { "Param ID", "sParamId" },
            { "Status", "sStatus" },
            { "Name", "sName" },
            { "Element Name", "sElementName" },
            { "Data Type", "sDataType" },
            { "Type Names", "sTypeNames" },
            { "Length", "sLength" },
            { "Description", "sDescription" },
            { "Unit", "sUnit" },
            { "GDC Object Number", "sGdcObjectNumber" },
            { "Access Level", "sAccessLevel" },
            { "Check Type", "sCheckType" },
            { "Check Cluster", "sCheckCluster" },
            { "Derive Cluster", "sDeriveCluster" },
            { "SIL Classification", "sSilClassification" },
            { "Default Value", "sDefaultValue" },
            { "SIL Default Value", "sSilDefaultValue" },
            { "Range", "sRange" },
            { "SIL Range", "sSilRange" },
        };

        /// <summary>
        /// Shared by the Functions and SpecialFunctions sheets.
        /// </summary>
        private TupleList<string, string> lParseFunction = new TupleList<string, string>
        {
            { "Name", "sName" },
            { "Status", "sStatus" },
            { "GDC Object Number", "sGdcObjectNumber" },
            { "GDC Object Sub Number", "sGdcObjectSubNumber" },
            { "Data Type", "sDataType" },
            { "Element Name", "sElementName" },
            { "Description", "sDescription" },
            { "Sender", "sSender" },
            { "Node", "sNode" },
            { "Access Level", "sAccessLevel" },
            { "Include", "sInclude" },
        };

        private TupleList<string, string> lParseDevice = new TupleList<string, string>
        {
            { "CG Number", "sCgNumber" },
            { "Device Name", "sDeviceName" },
        };

        public DataCatalogueParser(Stream tStream, string sFilePath)
        {
            try
            {
                LogHelper.log.Info("Initializing TwoWireDataCatalogueParser");

                IExcelDataReader tExcelReader = null;
                // The path is used only for its extension, compared without case, so "Data.XLSX"
                // picks the Open XML reader; the content itself comes from the stream.
                string sExtension = Path.GetExtension(sFilePath).ToLowerInvariant();

                // Any other extension leaves tExcelReader null, so setting IsFirstRowAsColumnNames
                // throws and the catch marks the parser invalid.
                if (sExtension == ".xls")
                {
                    tExcelReader = ExcelReaderFactory.CreateBinaryReader(tStream);
                }
                else if (sExtension == ".xlsx" || sExtension == ".xlsm")
                {
                    tExcelReader = ExcelReaderFactory.CreateOpenXmlReader(tStream);
                }

                // Treat first row as Header
                tExcelReader.IsFirstRowAsColumnNames = true;
                // The reader is closed even when AsDataSet throws; that exception still reaches
                // the outer catch.
                try
                {
                    tDataCatalogue = tExcelReader.AsDataSet();
                }
                finally
                {
                    tExcelReader.Close();
                }

                IsValid = true;
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so callers learn of them only through IsValid.
                LogHelper.log.Error(ex.Message, ex);
                IsValid = false;
            }
        }

        public List<Dictionary<string, string>> GetDmMcus()
        {
            LogHelper.log.Info("Parsing DM MCUs");
            // Every Get call re-reads its sheet from the DataSet and builds new lists and
            // dictionaries, so a caller may change the result without affecting later calls.
            return ParseSheet("System", lParseMcu);
        }

        public List<Dictionary<string, string>> GetBlocks()
        {
            LogHelper.log.Info("Parsing blocks");
            return ParseSheet("Blocks", lParseBlock);
        }

        public List<Dictionary<string, string>> GetEnums()
        {
            LogHelper.log.Info("Parsing enums");
            return ParseSheet("Enums", lParseEnum);
        }

        public List<Dictionary<string, string>> GetUnits()
        {
            LogHelper.log.Info("Parsing units");
            return ParseSheet("Units", lParseUnit);
        }

        public List<Dictionary<string, string>> GetStructs()
        {
            LogHelper.log.Info("Parsing structs");
            return ParseSheet("Structs", lParseStruct);
        }

        public List<Dictionary<string, string>> GetGroups()
        {
            LogHelper.log.Info("Parsing groups");
            return ParseSheet("Groups", lParseCluster);
        }

        public List<Dictionary<string, string>> GetCheckClusters()
        {
            LogHelper.log.Info("Parsing check clusters");
            return ParseSheet("CheckClusters", lParseCluster);
        }

        public List<Dictionary<string, string>> GetDeriveClusters()
        {
            LogHelper.log.Info("Parsing derive clusters");
            return ParseSheet("DeriveClusters", lParseCluster);
        }

        /// <summary>
        /// Parameters of one block; the block type is compared without case ("Gpd", "gpd", "GPD").
        /// </summary>
        public List<Dictionary<string, string>> GetDmParameters(string sBlockType, string sBlockName)
        {
            LogHelper.log.Info("Parsing parameters of " + sBlockType + sBlockName);
            // Parses the whole sheet first and then filters. The block type is compared ordinally
            // without case and the block name must match exactly. Both keys always exist because
            // ParseSheet fills missing columns with empty strings.
            return ParseSheet("Parameters", lParseParameter)
                .Where(x => x["sBlockType"].Equals(sBlockType, StringComparison.OrdinalIgnoreCase) && x["sBlockName"] == sBlockName)
                .ToList();
        }

        public List<Dictionary<string, string>> GetFunctions()
        {
            LogHelper.log.Info("Parsing functions");
            return ParseSheet("Functions", lParseFunction);
        }

        public List<Dictionary<string, string>> GetSpecialFunctions()
        {
            LogHelper.log.Info("Parsing special functions");
            return ParseSheet("SpecialFunctions", lParseFunction);
        }

        public string GetCgNumberDetect()
        {
            // Only the first non-empty row of the Device sheet counts. With no such row,
            // FirstOrDefault gives null and an empty string is returned; a missing sheet still
            // throws.
            return ParseSheet("Device", lParseDevice).Select(x => x["sCgNumber"]).FirstOrDefault() ?? string.Empty;
        }

        public string GetDeviceName()
        {
            return ParseSheet("Device", lParseDevice).Select(x => x["sDeviceName"]).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Rows of a sheet with every mapped column (empty when the sheet lacks it); empty rows are
        /// skipped. A missing sheet throws.
        /// </summary>
        private List<Dictionary<string, string>> ParseSheet(string sSheetName, TupleList<string, string> lParseSet)
        {
            // Looking up a name that is not in the DataTableCollection yields null rather than
            // throwing, hence the explicit check.
            DataTable tTable = tDataCatalogue.Tables[sSheetName];
            if (tTable == null)
            {
                throw new Exception("Sheet " + sSheetName + " is missing in the data catalogue");
            }

            var lRows = new List<Dictionary<string, string>>();
            foreach (DataRow row in tTable.Rows)
            {
                // A row is skipped when every cell, including cells of unmapped columns, converts
                // to null, empty or whitespace text; DBNull converts to an empty string.
                if (row.ItemArray.All(x => string.IsNullOrWhiteSpace(Convert.ToString(x, CultureInfo.InvariantCulture))))
                {
                    continue;
                }

                var tEntry = new Dictionary<string, string>();
                foreach (Tuple<string, string> tColumn in lParseSet)
                {
                    // The header text must equal the column name. When it is absent, the key is
                    // still added with an empty value, so readers can index every key without
                    // checks.
                    if (row.Table.Columns.Contains(tColumn.Item1))
                    {
                        // Cells are converted with the invariant culture and trimmed, so a numeric
                        // cell holding 1.5 becomes "1.5" whatever the machine's locale.
                        tEntry[tColumn.Item2] = Convert.ToString(row[tColumn.Item1], CultureInfo.InvariantCulture).Trim();
                    }
                    else
                    {
                        tEntry[tColumn.Item2] = string.Empty;
                    }
                }
                lRows.Add(tEntry);
            }
            return lRows;
        }
    }
}
