/*
 * Builds metamodel Enum objects from parsed catalogue rows. One overload turns an Enums-sheet row
 * into a label, a header and name/value pairs numbered as in C enums. The other folds the active
 * rows of the Units sheet into one enum named Units_t. Both fill NamesByValue and ValuesByName
 * together, so each value and each name must be unique. Validation failures, conversion errors and
 * duplicates are thrown, logged and turned into a null return, so callers test the result for
 * null.
 */
using log4net;
using JALDETO.Metamodel.Component;
using JALDETO.Metamodel.Enum;
using JALDETO.Metamodel.Parameter;
using JALDETO.Metamodel.System;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Enum = JALDETO.Metamodel.Enum.Enum;

namespace TwoWireTools
{
    public class EnumExt
    {
        /// <summary>
        /// Create factory for purpose of parsing DD sources into a metamodel
        /// </summary>
        public static Enum Create(Dictionary<string, string> parsedEnum)
        {
            try
            {
                Enum metaEnum = new Enum();
                // Names allow letters, digits and underscores. Values allow only letters and
                // digits, which excludes a minus sign, so no negative value can be written.
                Regex checkNameRegex = new Regex(@"^[a-zA-Z0-9_]*$");
                Regex checkValueRegex = new Regex(@"^[a-zA-Z0-9]*$");
                // A header of the form dm_dev_<block>Cfg.h must have a lowercase block part;
                // header names of other forms pass unchecked.
                Regex headerRegex = new Regex(@"^dm_dev_([a-zA-Z0-9_]*)Cfg.h$");
                Regex regex = new Regex(@"\r\n?|\n");

                metaEnum.Label = parsedEnum["sEnumLabel"];
                metaEnum.Header = parsedEnum["sHeader"];
                string entries = parsedEnum["sEnumEntries"];

                if (metaEnum.Label.Length == 0)
                {
                    throw new Exception("Enum label is missing");
                }

                if (metaEnum.Header.Length == 0)
                {
                    throw new Exception("Enum header definition is missing");
                }

                Match enumHeaderMatch = headerRegex.Match(metaEnum.Header);
                if (enumHeaderMatch.Success)
                {
                    if (enumHeaderMatch.Groups[1].Value.Any(ch => char.IsUpper(ch)))
                    {
                        throw new Exception("Enum header " + metaEnum.Header + ": Block label is expected in lowercase");
                    }
                }

                // Line breaks are removed before splitting on commas, so an entry list wrapped
                // over several lines of a cell reads as one line. Blank pieces, such as those from
                // a trailing comma, are dropped.
                if (entries.Length > 0)
                {
                    // Clean up the line returns
                    entries = regex.Replace(entries, "");

                    // Then convert to array
                    string[] entriesSplittedTemp = entries.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Where(x => x.Trim().Length > 0).ToArray();

                    // Check if array is bigger than 0
                    if (entriesSplittedTemp.Length > 0)
                    {
                        // Finally add content to variable
                        int count = 0;
                        // count holds the value that the next entry without '=' receives, and it
                        // restarts after each explicit value. For "A, B = 0x10, C" this gives A =
                        // 0, B = 16, C = 17.
                        foreach (String entry in entriesSplittedTemp)
                        {
                            // Check if Value is assigned via "="
                            if (entry.Contains('='))
                            {
                                int equalCharIndex = entry.IndexOf('=');
                                string key = entry.Substring(0, equalCharIndex).Trim();
                                string value = entry.Substring(equalCharIndex + 1).Trim();

                                if (!checkValueRegex.IsMatch(value))
                                {
                                    throw new Exception(metaEnum.Label + ", " + value + ": Enum entry value contains special chars");
                                }

                                int valueConverted = 0;
                                // Convert.ToInt32 with base 16 accepts the 0x prefix. A value
                                // without it is read as decimal, and an empty value as in "A ="
                                // makes Convert throw.
                                if (value.Contains("0x"))
                                {
                                    valueConverted = Convert.ToInt32(value, 16);
                                }
                                else
                                {
                                    valueConverted = Convert.ToInt32(value);
                                }

                                if (!checkNameRegex.IsMatch(key))
                                {
                                    throw new Exception(metaEnum.Label + ", " + key + ": Enum entry key contains special chars");
                                }

                                // Add throws on a repeated value or name, so two names for one
                                // value make the whole enum null.
                                metaEnum.NamesByValue.Add(valueConverted, key);
                                metaEnum.ValuesByName.Add(key, valueConverted);
                                count = valueConverted + 1;
                            }
                            // No value assigned
                            else
                            {
                                if (!checkNameRegex.IsMatch(entry.Trim()))
                                {
                                    throw new Exception(metaEnum.Label + ", " + entry.Trim() + ": Enum entry contains special chars");
                                }

                                metaEnum.NamesByValue.Add(count, entry.Trim());
                                metaEnum.ValuesByName.Add(entry.Trim(), count);
                                count = count + 1;
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(metaEnum.Label + ": Number of enum entries is zero");
                    }
                }
                else
                {
                    throw new Exception(metaEnum.Label + ": Enum has wrong range definition");
                }

                if (metaEnum.NamesByValue.Count == 0)
                {
                    throw new Exception(metaEnum.Label + ": Enum entry count is zero");
                }

                return metaEnum;
            }
            catch (Exception ex)
            {
                LogHelper.log.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Only rows with a non-empty Active cell take part. Each active row gets a value with Unit
        /// Code in the high byte and Unit Class in the low byte.
        /// </summary>
        public static Enum Create(List<Dictionary<string, string>> parsedUnits)
        {
            try
            {
                Enum metaEnum = new Enum();
                metaEnum.Label = "Units_t";
                metaEnum.Header = "dm_dev_uiCfg.h";

                foreach (Dictionary<string, string> unit in parsedUnits)
                {
                    string sGroup = unit["sGroupname"];
                    string sSymbol = unit["sSymbol"];
                    string sText = unit["sText"];
                    string sUnitClass = unit["sUnitClass"];
                    string sUnitCode = unit["sUnitCode"];
                    if (unit["sActive"].Length != 0)
                    {
                        if (sSymbol.Length == 0)
                        {
                            throw new Exception(metaEnum.Label + ": Symbol is empty");
                        }
                        // Convert.ToByte throws on empty text or on anything outside 0..255, which
                        // leads to a null result.
                        byte unitClass = Convert.ToByte(sUnitClass);
                        byte unitCode = Convert.ToByte(sUnitCode);

                        // For class 3 and code 5 this gives 0x0503, which is 1283.
                        int value = (unitCode << 8) | unitClass;
                        metaEnum.NamesByValue.Add(value, sSymbol);
                        metaEnum.ValuesByName.Add(sSymbol, value);
                    }
                }

                // An empty list, or one with no active rows, ends here with a null result.
                if (metaEnum.NamesByValue.Count == 0)
                {
                    throw new Exception(metaEnum.Label + ": Enum entry count is zero");
                }

                return metaEnum;
            }
            catch (Exception ex)
            {
                LogHelper.log.Error(ex.Message, ex);
                return null;
            }
        }
    }
}
