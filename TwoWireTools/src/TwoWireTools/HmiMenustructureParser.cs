/*
 * Loads an HMI menu-structure workbook and turns its MenuStructure and Translations sheets into
 * menu entries, enum translations, parameter summaries and translation tables. The constructor
 * learns column positions from the header rows of MenuStructure and then deletes those rows. The
 * MenuStructure methods therefore read only content rows, finding columns through
 * _tColumnMappingMenuStructure. Translations is read from a fresh copy on each build, and each
 * translation table is cached after its first request. Only the constructor catches exceptions, so
 * elsewhere a missing sheet or header label reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Excel;
using Google.Protobuf.Collections;
using JALDETO.Metamodel.Translation;
namespace TwoWireTools
{
    public class HmiMenustructureParser
    {
        private DataSet HmiMenustructure;
        /// <summary>
        /// True only when loading and header mapping in the constructor completed; the other
        /// methods assume it.
        /// </summary>
        public bool IsValid { get; private set; }
        /// <summary>
        /// Keyed by reference text, then by language label such as LANGUAGE_ENGLISH. It stays null
        /// until GetTranslationDictionary or CreateTranslationDictionary runs.
        /// </summary>
        private Dictionary<string, Dictionary<string, HmiTranslation>> translationDictionary;
        /// <summary>
        /// Keyed by the position of each kept Translations row, counting from 0.
        /// </summary>
        private Dictionary<uint, Dictionary<string, HmiTranslation>> translationDictionaryById;
        /// <summary>
        /// Maps header label to column index for MenuStructure, taken from the five rows that
        /// follow the row used as column names.
        /// </summary>
        private Dictionary<string, int> _tColumnMappingMenuStructure;

        public HmiMenustructureParser(Stream tStream, string sFilePath)
        {
            try
            {
                LogHelper.log.Info($"Initializing TwoWireHmiMenustructureParser");
                IExcelDataReader excelReader = null;
                var extension = Path.GetExtension(sFilePath).ToLowerInvariant();
                // Other extensions leave excelReader null, so the next line throws into the catch.
                if (extension == ".xls")
                {
                    excelReader = ExcelReaderFactory.CreateBinaryReader(tStream);
                }
                else if (extension == ".xlsx" || extension == ".xlsm")
                {
                    excelReader = ExcelReaderFactory.CreateOpenXmlReader(tStream);
                }
                excelReader.IsFirstRowAsColumnNames = true;
                try
                {
                    HmiMenustructure = excelReader.AsDataSet();
                }
                finally
                {
                    excelReader.Close();
                }
                var dtMenuStructure = HmiMenustructure.Tables["MenuStructure"];
                _tColumnMappingMenuStructure = new Dictionary<string, int>();
                var tRowsMenustructure = dtMenuStructure.Rows;
                // Labels are searched row by row, left to right, and a label seen twice keeps its
                // first column. A sheet with fewer than five rows makes the indexer throw, which
                // leaves the parser invalid.
                for (int i = 0; i < 5; ++i)
                {
                    var tRowItems = tRowsMenustructure[i].ItemArray;
                    var len = tRowItems.Count();
                    for (var j = 0; j < len; j++)
                    {
                        if (tRowItems[j].ToString() != "" && !_tColumnMappingMenuStructure.ContainsKey(tRowItems[j].ToString()))
                        {
                            _tColumnMappingMenuStructure[tRowItems[j].ToString()] = j;
                        }
                    }
                }
                // Fallback positions for labels the header rows lack: Summary then reads column 1
                // and Menu Reference column 3.
                if (!_tColumnMappingMenuStructure.ContainsKey("Summary"))
                {
                    _tColumnMappingMenuStructure.Add("Summary", 1);
                }
                if (!_tColumnMappingMenuStructure.ContainsKey("Menu Reference"))
                {
                    _tColumnMappingMenuStructure.Add("Menu Reference", 3);
                }
                // The header rows are deleted from the DataSet table itself, so later methods see
                // content rows only; the mapping has to be built before this point.
                tRowsMenustructure.RemoveAt(0);
                tRowsMenustructure.RemoveAt(0);
                tRowsMenustructure.RemoveAt(0);
                tRowsMenustructure.RemoveAt(0);
                tRowsMenustructure.RemoveAt(0);

                IsValid = true;
            }
            catch (Exception e)
            {
                LogHelper.log.Error(e.Message, e);
                IsValid = false;
            }
        }
        public List<Dictionary<string, string>> GetHmiEntries()
        {
            LogHelper.log.Info($"Parsing HMI entries");
            var dtMenuStructure = HmiMenustructure.Tables["MenuStructure"];
            List<Dictionary<string, string>> tResults = new List<Dictionary<string, string>>();
            foreach (DataRow tRow in dtMenuStructure.Rows)
            {
                // Rows without a Summary are skipped; a DBNull cell gives an empty string through
                // ToString.
                var tSummary = tRow[_tColumnMappingMenuStructure["Summary"]].ToString().Trim();
                if (!string.IsNullOrEmpty(tSummary))
                {
                    var tParamDictEntry = new Dictionary<string, string>();
                    tParamDictEntry.Add("Summary", tSummary);
                    tParamDictEntry.Add("Menu Reference", tRow[_tColumnMappingMenuStructure["Menu Reference"]].ToString().Trim());
                    // HMI Element-Reference and Type have no fallback, so a header without them
                    // throws KeyNotFoundException here.
                    tParamDictEntry.Add("HMI Element-Reference", tRow[_tColumnMappingMenuStructure["HMI Element-Reference"]].ToString().Trim());
                    tParamDictEntry.Add("Type", tRow[_tColumnMappingMenuStructure["Type"]].ToString().Trim());
                    // Menu text spans six adjacent columns starting at the mapped label, stored as
                    // levels 0 to 5; if fewer columns follow the label, the row index throws.
                    tParamDictEntry.Add("Menutext & -level 0", tRow[_tColumnMappingMenuStructure["Menutext & -level"]].ToString().Trim());
                    tParamDictEntry.Add("Menutext & -level 1", tRow[_tColumnMappingMenuStructure["Menutext & -level"] + 1].ToString().Trim());
                    tParamDictEntry.Add("Menutext & -level 2", tRow[_tColumnMappingMenuStructure["Menutext & -level"] + 2].ToString().Trim());
                    tParamDictEntry.Add("Menutext & -level 3", tRow[_tColumnMappingMenuStructure["Menutext & -level"] + 3].ToString().Trim());
                    tParamDictEntry.Add("Menutext & -level 4", tRow[_tColumnMappingMenuStructure["Menutext & -level"] + 4].ToString().Trim());
                    tParamDictEntry.Add("Menutext & -level 5", tRow[_tColumnMappingMenuStructure["Menutext & -level"] + 5].ToString().Trim());
                    tResults.Add(tParamDictEntry);
                }
            }
            return tResults;
        }

        public MapField<uint, Translation> GetTranslatedEnums()
        {
            LogHelper.log.Info($"Parsing enums of HMI");
            var dtMenuStructure = HmiMenustructure.Tables["MenuStructure"];
            // Carries the Parameter ID of the last enum row from one row to the next. Value rows
            // that follow attach to it until another Enum Editor or Enum View row replaces it.
            int tEnumParameterId = -1;
            var tEnumTranslations = new MapField<uint, Translation>();
            foreach (DataRow tRow in dtMenuStructure.Rows)
            {
                var tType = tRow[_tColumnMappingMenuStructure["Type"]].ToString().Trim();
                var tValue = tRow[_tColumnMappingMenuStructure["Value"]].ToString().Trim();
                var tIdentifier = tRow[_tColumnMappingMenuStructure["Parameter\n/ Function Reference"]].ToString().Trim();
                // A non-numeric ID sets -1 and a negative ID stays negative, so in both cases the
                // value rows that follow are ignored.
                if (tType == "Enum Editor" || tType == "Enum View")
                {
                    if (Int32.TryParse(tRow[_tColumnMappingMenuStructure["Parameter ID"]].ToString().Trim(), out tEnumParameterId))
                    {
                        if (tEnumParameterId >= 0)
                        {
                            if (!tEnumTranslations.ContainsKey((uint)tEnumParameterId))
                            {
                                tEnumTranslations.Add((uint)tEnumParameterId, new Translation());
                            }
                        }
                        else
                        {
                            LogHelper.log.Warn($"HMI: Parameter ID is negative, this should not happen");
                        }
                    }
                    else
                    {
                        tEnumParameterId = -1;
                    }
                }
                else if (tEnumParameterId >= 0 && string.IsNullOrEmpty(tType) && !string.IsNullOrEmpty(tValue) && !tEnumTranslations[(uint)tEnumParameterId].Translation_.ContainsKey(tIdentifier))
                {
                    // A value row is an untyped row with a Value; it maps its Parameter / Function
                    // Reference text to that value. The first occurrence of an identifier wins. A
                    // typed row of any other kind does not end the current group.
                    tEnumTranslations[(uint)tEnumParameterId].Translation_.Add(tIdentifier, tValue);
                }
            }
            return tEnumTranslations;
        }

        public MapField<uint, string> GetHmiRefs()
        {
            LogHelper.log.Info($"Parsing refs of HMI");
            var dtMenuStructure = HmiMenustructure.Tables["MenuStructure"];
            MapField<uint, string> tHmiRefs = new MapField<uint, string>();
            foreach (DataRow tRow in dtMenuStructure.Rows)
            {
                // Only rows whose Parameter ID parses as an unsigned number take part, and for
                // each ID the first qualifying row is kept.
                var tValue = tRow[_tColumnMappingMenuStructure["Parameter ID"]].ToString().Trim();
                if (!string.IsNullOrEmpty(tValue))
                {
                    uint convertedValue = 0;
                    if (UInt32.TryParse(tValue, out convertedValue))
                    {
                        string sSummary;
                        if (_tColumnMappingMenuStructure.ContainsKey("Summary"))
                        {
                            sSummary = tRow[_tColumnMappingMenuStructure["Summary"]].ToString().Trim();
                        }
                        else
                        {
                            sSummary = tRow[1].ToString().Trim();
                        }
                        // Only the first line of the summary is stored, so "Unit\nmore" gives
                        // "Unit". Rows whose first line starts with 'A' are left out, and a later
                        // row with the same ID may then supply the entry.
                        var splitSummary = sSummary.Split('\n');
                        if (!tHmiRefs.ContainsKey(convertedValue) && splitSummary.Length >= 1 && splitSummary[0].Length >= 1 && splitSummary[0][0] != 'A')
                        {
                            tHmiRefs.Add(convertedValue, splitSummary[0]);
                        }
                    }
                }
            }
            return tHmiRefs;
        }
        public Dictionary<string, Dictionary<string, HmiTranslation>> GetTranslationDictionary()
        {
            // Built on the first call and cached; the sheet is read again only when
            // CreateTranslationDictionary is called directly.
            if (translationDictionary == null)
            {
                CreateTranslationDictionary();
            }
            return translationDictionary;
        }
        public void CreateTranslationDictionary()
        {
            LogHelper.log.Info($"Creating translation dictionary");
            translationDictionary = new Dictionary<string, Dictionary<string, HmiTranslation>>();
            // A copy is used because header rows are removed below; working on the shared table
            // would drop content rows on a second build.
            var dtTranslations = HmiMenustructure.Tables["Translations"].Copy();
            Dictionary<string, int> TranslationsMapping = new Dictionary<string, int>();
            var supportedLanguages = new HashSet<string>();
            var tRows = dtTranslations.Rows;
            // The fourth row after the column-name row holds the labels. Each LANGUAGE_ label
            // marks a short-text column, and the column to its right holds the full text.
            var tRowItems = tRows[3].ItemArray;
            var len = tRowItems.Count();
            for (var i = 0; i < len; i++)
            {
                if (tRowItems[i].ToString() != "" && !TranslationsMapping.ContainsKey(tRowItems[i].ToString()))
                {
                    TranslationsMapping[tRowItems[i].ToString()] = i;
                }
            }
            foreach (var item in TranslationsMapping)
            {
                if (item.Key.Contains("LANGUAGE_"))
                {
                    supportedLanguages.Add(item.Key.Trim());
                }
            }
            // Drops the four rows up to and including the label row, leaving only content rows.
            tRows.RemoveAt(0);
            tRows.RemoveAt(0);
            tRows.RemoveAt(0);
            tRows.RemoveAt(0);
            foreach (DataRow tRow in dtTranslations.Rows)
            {
                var reference = tRow[TranslationsMapping["Reference"]].ToString().Trim();
                // A row without a usable Reference (empty or containing '>') uses its English
                // short text as key instead; if that is empty too, the row is skipped.
                if (string.IsNullOrEmpty(reference) || reference.Contains(">"))
                {
                    reference = tRow[TranslationsMapping["LANGUAGE_ENGLISH"]].ToString().Trim();
                    if (string.IsNullOrEmpty(reference))
                    {
                        continue;
                    }
                }
                var languageDictionary = new Dictionary<string, HmiTranslation>();
                foreach (var language in supportedLanguages)
                {
                    var translation = new HmiTranslation();
                    translation.shortText = tRow[TranslationsMapping[language]].ToString().Trim();
                    translation.fullText = tRow[TranslationsMapping[language] + 1].ToString().Trim();
                    languageDictionary.Add(language, translation);
                }
                // A reference such as "P1, P2" registers both keys with the same language
                // dictionary object, and a key seen earlier keeps its first row.
                var entries = reference.Split(',');
                foreach (var entry in entries)
                {
                    if (!translationDictionary.ContainsKey(entry.Trim()))
                    {
                        translationDictionary.Add(entry.Trim(), languageDictionary);
                    }
                }
            }
        }
        /// <summary>
        /// Built on the first call and cached, as with GetTranslationDictionary.
        /// </summary>
        public Dictionary<uint, Dictionary<string, HmiTranslation>> GetTranslationDictionaryById()
        {
            if (translationDictionaryById == null)
            {
                CreateTranslationDictionaryById();
            }
            return translationDictionaryById;
        }
        /// <summary>
        /// Parses like CreateTranslationDictionary, but keys each kept row by a running counter:
        /// the first kept row gets 0, the next 1, and skipped rows take no number. Here the
        /// reference only decides whether a row is skipped.
        /// </summary>
        public void CreateTranslationDictionaryById()
        {
            LogHelper.log.Info($"Creating translation dictionary");
            translationDictionaryById = new Dictionary<uint, Dictionary<string, HmiTranslation>>();
            var dtTranslations = HmiMenustructure.Tables["Translations"].Copy();
            Dictionary<string, int> TranslationsMapping = new Dictionary<string, int>();
            var supportedLanguages = new HashSet<string>();
            uint wellKnownParameterId = 0;
            var tRows = dtTranslations.Rows;
            var tRowItems = tRows[3].ItemArray;
            var len = tRowItems.Count();
            for (var i = 0; i < len; i++)
            {
                if (tRowItems[i].ToString() != "" && !TranslationsMapping.ContainsKey(tRowItems[i].ToString()))
                {
                    TranslationsMapping[tRowItems[i].ToString()] = i;
                }
            }
            foreach (var item in TranslationsMapping)
            {
                if (item.Key.Contains("LANGUAGE_"))
                {
                    supportedLanguages.Add(item.Key.Trim());
                }
            }
            tRows.RemoveAt(0);
            tRows.RemoveAt(0);
            tRows.RemoveAt(0);
            tRows.RemoveAt(0);
            foreach (DataRow tRow in dtTranslations.Rows)
            {
                var reference = tRow[TranslationsMapping["Reference"]].ToString().Trim();
                if (string.IsNullOrEmpty(reference) || reference.Contains(">"))
                {
                    reference = tRow[TranslationsMapping["LANGUAGE_ENGLISH"]].ToString().Trim();
                    if (string.IsNullOrEmpty(reference))
                    {
                        continue;
                    }
                }
                var languageDictionary = new Dictionary<string, HmiTranslation>();
                foreach (var language in supportedLanguages)
                {
                    var translation = new HmiTranslation();
                    translation.shortText = tRow[TranslationsMapping[language]].ToString().Trim();
                    translation.fullText = tRow[TranslationsMapping[language] + 1].ToString().Trim();
                    languageDictionary.Add(language, translation);
                }

                // Create the id -> translation map direct from parser
                translationDictionaryById.Add(wellKnownParameterId, languageDictionary);
                wellKnownParameterId ++;
            }
        }
    }

    /// <summary>
    /// A value type holding the short text from a language column and the full text from the column
    /// to its right.
    /// </summary>
    public struct HmiTranslation
    {
        public string shortText;
        public string fullText;
    }
}
