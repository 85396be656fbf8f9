/*
 * Builds an enum parameter. The shared ParameterExt.Create fills the common fields, and this class
 * then checks the default values and works out the allowed enum entries for the normal view and
 * the safety (SIL) view. The range text names the enum type and may list the allowed names. Names
 * are turned into values through the enums map, and each entry map is stored both by value and by
 * name. The helpers throw on bad input, and Create logs any exception and returns null, so a
 * parameter comes back complete or not at all.
 */
using Google.Protobuf.Collections;
using JALDETO.Metamodel.Enum;
using JALDETO.Metamodel.Parameter;
using JALDETO.Metamodel.Component;
using JALDETO.Metamodel.System;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Enum = JALDETO.Metamodel.Enum.Enum;

namespace TwoWireTools
{
    public class ParameterEnumExt : ParameterExt
    {
        /// <summary>
        /// Create factory for purpose of parsing DD sources into a metamodel
        /// </summary>
        public static Parameter Create(
            Dictionary<string, string> parsedParameter,
            DmMetaModelExt dmMetaModel,
            SystemNode systemNode,
            Block block,
            MapField<string, Enum> enums,
            Dictionary<string, Dictionary<string, uint>> gdcObjectCounters)
        {
            try
            {
                // Obtain start content (also checks)
                Parameter parameter = ParameterExt.Create(parsedParameter, dmMetaModel, systemNode, block, gdcObjectCounters);

                // A null from the base factory is passed on without more logging here.
                if (parameter == null)
                {
                    return null;
                }

                ParameterEnum parameterEnum = new ParameterEnum();

                //Collect checks
                if (parameter.DataType == DataType.DmElemTypeEnum8 ||
                    parameter.DataType == DataType.DmElemTypeEnum16 ||
                    parameter.DataType == DataType.DmElemTypeEnum32)
                {
                    // A min/max check on an enum only logs a warning; the parameter is still
                    // built.
                    if (parameter.CheckType == CheckType.DmChkTypeMinmax)
                        LogHelper.log.Warn(GetParameterDebugLabel(dmMetaModel, parameter, false) + ", " + parameter.CheckType + ": This check type is not supported for enums");
                }

                // An array parameter takes a braced list such as "{ ON, OFF }" as its default, and
                // a scalar parameter takes a single name. The text is only checked for allowed
                // characters and stored as written; the names in it are not looked up here.
                if (parameter.ArrayLength > 0)
                {
                    parameter.DefaultValueC = GetArrayDefaultValue(dmMetaModel, parameter, parsedParameter["sDefaultValue"], false);
                    // With no SIL class the safety default equals the normal one. Relevant and
                    // Critical read sSilDefaultValue instead, and any other class leaves
                    // DefaultValueSilC unset.
                    if (parameter.SilClass == SilClass.None)
                    { 
                        parameter.DefaultValueSilC = parameter.DefaultValueC;
                    }
                    else if (parameter.SilClass == SilClass.Relevant || parameter.SilClass == SilClass.Critical)
                    { 
                        parameter.DefaultValueSilC = GetArrayDefaultValue(dmMetaModel, parameter, parsedParameter["sSilDefaultValue"], true);
                    }
                }
                else
                {
                    parameter.DefaultValueC = GetDefaultValue(dmMetaModel, parameter, parsedParameter["sDefaultValue"], false);
                    if (parameter.SilClass == SilClass.None)
                    {
                        parameter.DefaultValueSilC = parameter.DefaultValueC;
                    }
                    else if (parameter.SilClass == SilClass.Relevant || parameter.SilClass == SilClass.Critical)
                    {
                        parameter.DefaultValueSilC = GetDefaultValue(dmMetaModel, parameter, parsedParameter["sSilDefaultValue"], true);
                    }
                }

                // Get enum type
                parameterEnum.EnumType = GetEnumType(dmMetaModel, parameter, enums, parsedParameter["sRange"]);

                // Get normal enum entries
                parameterEnum.EnumEntriesById.Add(GetEnumEntries(dmMetaModel, parameter, enums, parameterEnum.EnumType, parsedParameter["sRange"], false));
                // Reverses the value-to-name map so that a value can be found from its name.
                parameterEnum.EnumEntriesByString.Add(parameterEnum.EnumEntriesById.ToDictionary(x => x.Value, x => x.Key));

                // Get enum entries safety
                if (parameter.SilClass == SilClass.None)
                {
                    parameterEnum.EnumEntriesByIdSil.Add(parameterEnum.EnumEntriesById);
                }
                else if (parameter.SilClass == SilClass.Relevant)
                { 
                    // For Relevant, the entries come from sSilRange but are looked up in the enum
                    // named by sRange. A type name written in sSilRange is not checked against it.
                    parameterEnum.EnumEntriesByIdSil.Add(GetEnumEntries(dmMetaModel, parameter, enums, parameterEnum.EnumType, parsedParameter["sSilRange"], true));
                }
                else if (parameter.SilClass == SilClass.Critical)
                { 
                    // For Critical, the safety set holds a single entry, the SIL default itself,
                    // so the whole DefaultValueSilC text must be one enum name. A braced array
                    // default such as "{ A, B }" is not found and throws.
                    if (enums[parameterEnum.EnumType].ValuesByName.ContainsKey(parameter.DefaultValueSilC))
                    {
                        int intValueFromEnum = enums[parameterEnum.EnumType].ValuesByName[parameter.DefaultValueSilC];
                        parameterEnum.EnumEntriesByIdSil.Add(intValueFromEnum, parameter.DefaultValueSilC);
                    }
                    else
                    {
                        throw new System.Exception(GetParameterDebugLabel(dmMetaModel, parameter, true) + ", " + parameter.DefaultValueSilC + ": Enum entry is not defined");
                    }
                }

                // Built after all three branches, so the by-name safety map mirrors whichever
                // by-id safety map was filled; with any other SIL class both stay empty.
                parameterEnum.EnumEntriesByStringSil.Add(parameterEnum.EnumEntriesByIdSil.ToDictionary(x => x.Value, x => x.Key));

                // Enum defines it's own parameter format
                parameter.ParameterEnum = parameterEnum;

                return parameter;
            }
            catch (Exception ex)
            {
                LogHelper.log.Error(ex.Message, ex);
                return null;
            }
        }

        // -------------------------------------------------------------------------------------------
        // Helper functions 
        private static string GetArrayDefaultValue(
            DmMetaModelExt dmMetaModel,
            Parameter parameter,
            string _sDefaultValue,
            bool isSilAttribute)
        {
            // Validate string (permitted chars only)
            Regex rgxDefaultValueStack = new Regex(@"^[a-zA-Z0-9_{},\s]+$");

            // Example: "{ OFF, ON }" passes, "{OFF;ON}" fails on the semicolon, and an empty
            // string fails because the pattern needs at least one character.
            if (rgxDefaultValueStack.IsMatch(_sDefaultValue))
            {
                return _sDefaultValue;
            }
            else
            {
                throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " 
                    + _sDefaultValue + ": Enum default value is missing or contains non-permitted characters");
            }
        }

        private static string GetDefaultValue(
            DmMetaModelExt dmMetaModel,
            Parameter parameter,
            string _sDefaultValue,
            bool isSilAttribute)
        { 
            // Validate string (permitted chars only)
            Regex rgxDefaultValue = new Regex(@"^[a-zA-Z0-9_]+$");

            // Only one identifier is allowed, and whitespace is rejected rather than trimmed, so "
            // OFF" fails.
            if (rgxDefaultValue.IsMatch(_sDefaultValue))
            {
                return _sDefaultValue;
            }
            else
            {
                throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " 
                    + _sDefaultValue + ": Enum default value is missing or contains non-permitted characters");
            }
        }

        /// <summary>
        /// Returns the enum name taken from the range text; the name must be a key of enums. The
        /// braced form is tried before the plain form.
        /// </summary>
        private static string GetEnumType(
            DmMetaModelExt dmMetaModel,
            Parameter parameter,
            MapField<string, Enum> enums,
            string range)
        {
            // Validate string (permitted chars only)
            Regex rgxCompleteRange = new Regex(@"([a-zA-Z0-9_\s]+){([a-zA-Z0-9_\s,]+)}");
            Regex rgxCompleteRangeNoRestriction = new Regex(@"(^[a-zA-Z0-9_]+$)");
            // The braced pattern has no anchors, so it can match anywhere in the text. Example:
            // "eMode { OFF, ON }" gives group 1 "eMode ", trimmed to eMode, and group 2 " OFF, ON
            // ".
            Match rangeMatch = rgxCompleteRange.Match(range);
            Match rangeMatchNoRestriction = rgxCompleteRangeNoRestriction.Match(range);

            if (rangeMatch.Success)
            {
                string enumType = rangeMatch.Groups[1].Value.Trim();
                if (!enums.ContainsKey(enumType))
                {
                    throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter, false) + ", " + enumType + ": Enum is not defined");
                }

                return enumType;
            }
            else if (rangeMatchNoRestriction.Success)
            {
                string enumType = rangeMatchNoRestriction.Groups[1].Value.Trim();
                if (!enums.ContainsKey(enumType))
                {
                    throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter, false) + ", " + enumType + ": Enum is not defined");
                }

                return enumType;
            }
            else
            {
                // Text such as "eMode{}" or "e-Mode" fits neither form: the braced form needs at
                // least one character inside the braces, and the plain form allows no braces or
                // dashes.
                throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter, false) + ": Enum has wrong range definition");
            }
        }
        
        /// <summary>
        /// Returns the allowed entries keyed by enum value. The enumType argument, not any type
        /// written in range, chooses the enum they are looked up in.
        /// </summary>
        private static Dictionary<int, string> GetEnumEntries(
            DmMetaModelExt dmMetaModel,
            Parameter parameter,
            MapField<string, Enum> enums,
            string enumType,
            string range,
            bool isSilAttribute)
        {
            Dictionary<int, string> enumEntriesById = new Dictionary<int, string>();

            Regex rgxCompleteRange = new Regex(@"([a-zA-Z0-9_\s]+){([a-zA-Z0-9_\s,]+)}");
            Regex rgxCompleteRangeNoRestriction = new Regex(@"(^[a-zA-Z0-9_]+$)");
            Match rangeMatch = rgxCompleteRange.Match(range);
            Match rangeMatchNoRestriction = rgxCompleteRangeNoRestriction.Match(range);

            if (rangeMatch.Success)
            {
                // Each piece is trimmed before the lookup, so spacing around commas does not
                // matter. "OF F" keeps its inner space and is reported as undefined.
                string[] enumEntriesTemp = rangeMatch.Groups[2].Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string enumEntryTemp in enumEntriesTemp)
                {
                    string enumEntry = enumEntryTemp.Trim();
                    if (enums[enumType].ValuesByName.ContainsKey(enumEntry))
                    {
                        int valueFromLUT = enums[enumType].ValuesByName[enumEntry];
                        // Naming one entry twice, or two names that share a value, makes
                        // Dictionary.Add throw, which Create turns into null.
                        enumEntriesById.Add(valueFromLUT, enumEntry);
                    }
                    else
                    {
                        throw new System.Exception(GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " + enumEntry + ": Enum entry is not defined"); 
                    }
                }
            }
            else if (rangeMatchNoRestriction.Success)
            { 
                // A bare type name allows every value the enum defines, copied from its
                // NamesByValue map.
                foreach (KeyValuePair<int, string> entry in enums[enumType].NamesByValue)
                {
                    enumEntriesById.Add(entry.Key, entry.Value);
                }
            }
            else
            {
                throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ": Enum has wrong range definition"); 
            }

            return enumEntriesById;
        }
    }
}
