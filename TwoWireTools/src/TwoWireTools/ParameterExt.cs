/*
 * Builds data-model parameters from parsed key/value rows and derives display and export data from
 * them. NewInstance maps a row's sDataType text to a data type and hands the row to the scalar,
 * enum or struct creator. Create fills a base parameter from the row and validates its status, GDC
 * object number, element name, array length, access level, check type and SIL class. _tTypeDm2Info
 * supplies per-type sizes and type names for GetParameterInfo, and GetExport copies parameter,
 * block and component data into a DmParameterExport. Failures inside NewInstance and Create are
 * logged and produce a null result rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JALDETO.Metamodel;

using Google.Protobuf.Collections;

using log4net;
using System.Reflection;
using System.Text.RegularExpressions;

namespace TwoWireTools
{
    /// <summary>
    /// Description of Parameter.
    /// </summary>
    public class ParameterExt
    {
        /// <summary>
        /// Static and null until it is assigned; only this class and derived classes can set it.
        /// </summary>
        public static Dictionary<string, string> dParsedParameters { get; protected set; } = null;

        /// <summary>
        /// Per-data-type lookup record. It holds the element size (1, 2, 4 or 8 for fixed-width
        /// types, -1 for arrays and structs, which have no fixed size) and the type names for the
        /// GDC, CBM, C# and C views. It also holds the C limit macros and the literal absolute
        /// limits. '!Not supported!' marks entries that have no value.
        /// </summary>
        public class ParameterInfo
        {
            public int size { get; private set; }
            public string gdcType { get; private set; }
            public string gdcType2 { get; private set; }
            public string cbmType { get; private set; }
            public string cSharpType { get; private set; }
            public string cType { get; private set; }
            public string cMinValue { get; private set; }
            public string cMaxValue { get; private set; }
            public string cAbsMinValue { get; private set; }
            public string cAbsMaxValue { get; private set; }

            public ParameterInfo(int size, string sGdcType, string sGdcType2, string sCbmType, string sCSharpType, string sCType, string sCMinValue, string sCMaxValue, string sCAbsMinValue, string sCAbsMaxValue)
            {
                this.size = size;
                this.gdcType = sGdcType;
                this.gdcType2 = sGdcType2;
                this.cbmType = sCbmType;
                this.cSharpType = sCSharpType;
                this.cType = sCType;
                this.cMinValue = sCMinValue;
                this.cMaxValue = sCMaxValue;
                this.cAbsMinValue = sCAbsMinValue;
                this.cAbsMaxValue = sCAbsMaxValue;
            }
        }

        /// <summary>
        /// Maps the lowercase type text of a parsed row to a data model type, and the keys are
        /// case-sensitive. The array types are absent here because Create derives them from an
        /// element type plus a non-empty sLength.
        /// </summary>
        protected static readonly Dictionary<string, JALDETO.Metamodel.Enum.DataType> _tTypeDc2Dm = new Dictionary<string, JALDETO.Metamodel.Enum.DataType> {
            { "i8", JALDETO.Metamodel.Enum.DataType.DmElemTypeS8 },
            { "u8", JALDETO.Metamodel.Enum.DataType.DmElemTypeU8 },
            { "i16", JALDETO.Metamodel.Enum.DataType.DmElemTypeS16 },
            { "u16", JALDETO.Metamodel.Enum.DataType.DmElemTypeU16 },
            { "i32", JALDETO.Metamodel.Enum.DataType.DmElemTypeS32 },
            { "u32", JALDETO.Metamodel.Enum.DataType.DmElemTypeU32 },
            { "float", JALDETO.Metamodel.Enum.DataType.DmElemTypeF32 },
            { "double", JALDETO.Metamodel.Enum.DataType.DmElemTypeF64 },
            { "enum8", JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum8 },
            { "enum16", JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum16 },
            { "enum32", JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum32 },
            { "bool", JALDETO.Metamodel.Enum.DataType.DmElemTypeBool },
            { "char", JALDETO.Metamodel.Enum.DataType.DmElemTypeChar },
            { "struct", JALDETO.Metamodel.Enum.DataType.DmElemTypeStruct},
        };

        /// <summary>
        /// Has an entry for every type in _tTypeDc2Dm plus the two array types that Create can
        /// produce. GetParameterInfo throws KeyNotFoundException for any DataType missing from this
        /// table.
        /// </summary>
        protected static readonly Dictionary<JALDETO.Metamodel.Enum.DataType, ParameterInfo> _tTypeDm2Info = new Dictionary<JALDETO.Metamodel.Enum.DataType, ParameterInfo>
        {
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeS8,  new ParameterInfo( 1, "int8",   "GDC_INT8",   "!Not supported!", "SByte",   "int8_t",   "INT8_MIN",     "INT8_MAX",     "-128",                  "127") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeU8,  new ParameterInfo( 1, "uint8",  "GDC_UINT8",  "byte",           "Byte",    "uint8_t",  "UINT8_MIN",    "UINT8_MAX",    "0",                     "255") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeS16, new ParameterInfo( 2, "int16",  "GDC_INT16",  "!Not supported!", "Int16",   "int16_t",  "INT16_MIN",    "INT16_MAX",    "-32768",                "32767") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeU16, new ParameterInfo( 2, "uint16", "GDC_UINT16", "word",           "UInt16",  "uint16_t", "UINT16_MIN",   "UINT16_MAX",   "0",                     "65535") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeS32, new ParameterInfo( 4, "int32",  "GDC_INT32",  "long",           "Int32",   "int32_t",  "INT32_MIN",    "INT32_MAX",    "-2147483648",           "2147483647") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeU32, new ParameterInfo( 4, "uint32", "GDC_UINT32", "ulong",          "UInt32",  "uint32_t", "UINT32_MIN",   "UINT32_MAX",   "0",                     "4294967295") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeF32,     new ParameterInfo( 4, "real32", "GDC_REAL32", "float",          "float",    "float",    "-FLT_MAX",     "FLT_MAX",      "-3.40282347e38",        "3.40282347e38") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeF64,    new ParameterInfo( 8, "real64", "GDC_REAL64", "double",          "double",   "double",   "-DBL_MAX",     "DBL_MAX",      "-1.7976931348623157e308", "1.7976931348623157e308") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum8,     new ParameterInfo( 1, "uint8",  "GDC_UINT8",  "byte",           "enum",    "!Not supported!",    "!Not supported!",    "!Not supported!",    "!Not supported!", "!Not supported!") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum16,    new ParameterInfo( 2, "uint16", "GDC_UINT16", "word",           "enum",    "!Not supported!",    "!Not supported!",    "!Not supported!",    "!Not supported!", "!Not supported!") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum32,    new ParameterInfo( 4, "int32",  "GDC_INT32",  "ulong",          "enum",    "!Not supported!",    "!Not supported!",    "!Not supported!",    "!Not supported!", "!Not supported!") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeChar,      new ParameterInfo( 1, "string",   "GDC_STRING", "char",           "char",     "char",   "!Not supported!",    "!Not supported!",    "!Not supported!",    "!Not supported!") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeBool,      new ParameterInfo( 1, "uint8",  "GDC_UINT8",  "byte",           "bool",    "bool",     "false",  "true",    "false",  "true") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayU8,     new ParameterInfo(-1, "!Not supported!",  "!Not supported!",  "arrayHex",       "Byte[]",  "uint8_t",   "!Not supported!",    "!Not supported!",  "!Not supported!",    "!Not supported!") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayChar,    new ParameterInfo(-1, "string",  "GDC_STRING", "arrayText",      "String",    "char",   "!Not supported!",    "!Not supported!",  "!Not supported!",    "!Not supported!") },
            { JALDETO.Metamodel.Enum.DataType.DmElemTypeStruct,    new ParameterInfo(-1, "!Not supported!",  "!Not supported!",  "arrayHex",       "struct", "struct",   "!Not supported!",    "!Not supported!",  "!Not supported!",    "!Not supported!") },
        };

        /// <summary>
        /// Returns null for an sDataType that is not in _tTypeDc2Dm. It also returns null after any
        /// exception that reaches this method, such as a missing sDataType key. Callers cannot tell
        /// these cases apart from the result.
        /// </summary>
        public static JALDETO.Metamodel.Parameter.Parameter NewInstance(Dictionary<string, string> parsedParameter, DmMetaModelExt dmMetaModel, JALDETO.Metamodel.System.SystemNode systemNode, JALDETO.Metamodel.Component.Block block,
                                                                         MapField<string, JALDETO.Metamodel.Enum.Enum> enums, Dictionary<string, Dictionary<string, uint>> gdcObjectCounters)
        {
            try
            {
                // Skip broken data types
                if (_tTypeDc2Dm.ContainsKey(parsedParameter["sDataType"]))
                {
                    var type = _tTypeDc2Dm[parsedParameter["sDataType"]];

                    // Create scalar parameter
                    switch (type)
                    {
                        // Numeric, bool and single-char types all go to the scalar creator.
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeS8:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeU8:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeS16:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeU16:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeS32:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeU32:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeF32:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeF64:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeChar:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeBool:
                            {
                                return ParameterScalarExt.Create(parsedParameter, dmMetaModel, systemNode, block, gdcObjectCounters);
                            };

                        // Enum types are the only ones that receive the enums map.
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum8:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum16:
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum32:
                            {
                                return ParameterEnumExt.Create(parsedParameter, dmMetaModel, systemNode, block, enums, gdcObjectCounters);
                            };

                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeStruct:
                            {
                                return ParameterStructExt.Create(parsedParameter, dmMetaModel, systemNode, block, gdcObjectCounters);
                            };
                    }

                }
                // Reached only when sDataType is not a key of _tTypeDc2Dm, since every mapped type
                // returns from one of the cases above.
                return null;
            }
            catch (Exception e)
            {
                // An exception with an empty message is swallowed without any log entry. Every
                // other exception is logged with its message and the exception object.
                if (e.Message.Length > 0)
                {
                    LogHelper.log.Error(e.Message, e);
                }
                return null;
            }
        }

        /// <summary>
        /// Looks up the parameter's current DataType. After Create has switched a u8 or char
        /// parameter to its array type, this returns the array entry, whose size is -1.
        /// </summary>
        public static ParameterInfo GetParameterInfo(JALDETO.Metamodel.Parameter.Parameter parameter)
        {
            return _tTypeDm2Info[parameter.DataType];
        }

        /// <summary>
        /// Builds the prefix used in log and exception messages. For example, Id 42 in a Gpd block
        /// of a component with LabelShort 'Mix1' and LabelSourceFull 'cfg.gain' gives 'Non-SIL, 42,
        /// GpdMix1.cfg.gain'. The block type and the component label are joined without a
        /// separator. parameter.BlockId must resolve in BlocksById, and the block's ComponentId
        /// must resolve in ComponentById.
        /// </summary>
        public static string GetParameterDebugLabel(DmMetaModelExt dmMetaModel, JALDETO.Metamodel.Parameter.Parameter parameter, bool isSilParameter = false)
        {
            var block = dmMetaModel.ComponentMetaModel.BlocksById[parameter.BlockId];
            var component = dmMetaModel.ComponentMetaModel.ComponentById[block.ComponentId];
            if (isSilParameter)
            {
                return "SIL, " + parameter.Id + ", " + block.Type + component.LabelShort + "." + parameter.LabelSourceFull;
            }
            else
            {
                return "Non-SIL, " + parameter.Id + ", " + block.Type + component.LabelShort + "." + parameter.LabelSourceFull;
            }
        }

        /// <summary>
        /// Fills only the identity, naming, block, GDC object, type and description fields. Unit,
        /// actual and raw values, HMI reference and SIL flag stay at their defaults for the caller
        /// to set.
        /// </summary>
        public static DmParameterExport GetExport(DmMetaModelExt dmMetaModel, JALDETO.Metamodel.Parameter.Parameter parameter)
        {
            var export = new DmParameterExport();

            // Resolve block and component info
            var block = dmMetaModel.ComponentMetaModel.BlocksById[parameter.BlockId];
            var component = dmMetaModel.ComponentMetaModel.ComponentById[block.ComponentId];

            export.u32ParamId = parameter.Id;
            export.sParamName = parameter.LabelSourceFull;
            export.sBlockName = component.LabelShort;
            export.sBlockType = block.Type.ToString();
            // Takes the first GDC object number, or 0 when the list is empty; a second,
            // array-element number is not exported.
            export.u16GdcObject = (UInt16) parameter.GdcObjectNumber.FirstOrDefault();
            // Uses the C# type name from _tTypeDm2Info, for example 'UInt16' for a u16 parameter
            // or 'Byte[]' for a u8 array.
            export.sParamType = ParameterExt.GetParameterInfo(parameter).cSharpType;
            export.sDescription = parameter.Description;
            return export;
        }

        /// <summary>
        /// Builds the common part of a parameter from one parsed row, and every key read below must
        /// be present. Any missing key, conversion error or validation failure is logged and yields
        /// null. For an 'auto' GDC object number, the gdcObjectCounters entry for the block's first
        /// origin is advanced. Successive calls therefore share and change that counter state, and
        /// the order of calls decides which numbers are assigned.
        /// </summary>
        public static JALDETO.Metamodel.Parameter.Parameter Create(Dictionary<string, string> dParsedParameter, DmMetaModelExt dmMetaModel, JALDETO.Metamodel.System.SystemNode systemNode,
                                                                  JALDETO.Metamodel.Component.Block block, Dictionary<string, Dictionary<string, uint>> gdcObjectCounters)
        {
            // Rows whose sStatus is not exactly 'DM implemented' return null without any log
            // entry, because that check comes before every validation that throws.
            try
            {

                // Create instance
                var parameter = new JALDETO.Metamodel.Parameter.Parameter();
                // Set first because GetParameterDebugLabel, used in every message thrown below,
                // resolves the block through parameter.BlockId.
                parameter.BlockId = block.Id;

                // Define regular expressions
                Regex rxLabel = new Regex(@"^[a-zA-Z0-9_\[\]\.<>]+$");
                // The GDC object number may contain only letters, digits, commas and whitespace.
                // 'auto' and lists like '300, 301' therefore pass, while an empty field or one
                // containing '-' or ';' is rejected as missing.
                Regex rxGdcObjectNumber = new Regex(@"^[a-zA-Z0-9,\s]+$");
                Regex rxEnumElementLabel = new Regex(@"([a-zA-Z0-9_]+)\[([a-zA-Z0-9_]+)\]");
                Regex rxStructElementLabel = new Regex(@"^([a-zA-Z0-9_]+)\.");
                // Matches an array-of-struct prefix such as 'cfg[2].' and captures 'cfg' and '2'.
                // rxStructElementLabel cannot match that name, because a bracket comes before the
                // dot.
                Regex rxArrayOfStructElementLabel = new Regex(@"^([a-zA-Z0-9_]+)\[([0-9]+)\]\.");
                // Accepts a type name only when the whole text is one identifier, for example
                // 'CfgType'.
                Regex rxTypeNameSource = new Regex(@"(^[a-zA-Z0-9_]+$)");
                // Finds 'Type[N]' anywhere in the text and captures the type and the bracket
                // content. The bracket group also admits letters.
                Regex rxTypeNameParent = new Regex(@"([a-zA-Z0-9_]+)\[([a-zA-Z0-9_]+)\]");
                // Matches each run of characters other than letters, digits and underscore, so
                // that Replace can strip them.
                Regex rxElementname = new Regex(@"[^a-zA-Z0-9_]+");

                //Only take parameter, which are implemented within the DM
                if (!dParsedParameter["sStatus"].Equals("DM implemented"))
                {
                    return null;
                }

                // Required data
                parameter.Id = Convert.ToUInt32(dParsedParameter["sParamId"]);
                // An empty name is rejected, but the characters of a non-empty name are not
                // checked here. The parameter Id above has already been parsed, and
                // Convert.ToUInt32 throws for empty or non-numeric text.
                if (dParsedParameter["sName"].Length > 0)
                    parameter.Label = dParsedParameter["sName"];
                else
                    throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ": Parameter name " + dParsedParameter["sName"] + " is missing or contains non-permitted characters");

                // The indexer throws KeyNotFoundException for an unknown sDataType, unlike
                // NewInstance, which checks the key first.
                parameter.DataType = _tTypeDc2Dm[dParsedParameter["sDataType"]];

                parameter.Description = dParsedParameter["sDescription"];
                parameter.Unit = dParsedParameter["sUnit"];

                //Validate permitted characters in gdc object number
                if (rxGdcObjectNumber.IsMatch(dParsedParameter["sGdcObjectNumber"]))
                {
                    //Query all gdc object numbers
                    var strGdcObjectNumbers = dParsedParameter["sGdcObjectNumber"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    // A field made only of commas splits into no entries and is rejected below.
                    if (strGdcObjectNumbers.Length >= 1)
                    {
                        //Special handling for automatically assigned GDC object numbers, otherwise convert value directly
                        if (strGdcObjectNumbers[0].Trim().ToLower() == "auto")
                        {
                            //Determine block type and set respective value
                            switch (block.Type)
                            {
                                // 'auto' is matched after trimming and lowercasing. The counter
                                // comes from the block's first origin: the 'gpd' counter for Gpd
                                // blocks, and the 'lpd' counter for Lpd, Gdd and Lfd blocks.
                                case JALDETO.Metamodel.Enum.BlockType.Gpd:
                                    {
                                        // The post-increment stores the counter's current value
                                        // and then advances it. With the counter at 500, this
                                        // parameter gets 500 and the next auto parameter of the
                                        // same origin and kind gets 501.
                                        parameter.GdcObjectNumber.Add(gdcObjectCounters[block.Origin.FirstOrDefault()]["gpd"]++);
                                    }
                                    break;
                                    
                                case JALDETO.Metamodel.Enum.BlockType.Lpd:
                                case JALDETO.Metamodel.Enum.BlockType.Gdd:
                                case JALDETO.Metamodel.Enum.BlockType.Lfd:
                                    {
                                        parameter.GdcObjectNumber.Add(gdcObjectCounters[block.Origin.FirstOrDefault()]["lpd"]++);
                                    }
                                    break;

                                default:
                                    {
                                        throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ": Block type " + block.Type + " is unexpected here");
                                    }
                            }
                        }
                        else
                        {
                            // An explicit number must fit UInt16; a value such as 70000 throws
                            // OverflowException and the row is rejected.
                            parameter.GdcObjectNumber.Add(Convert.ToUInt16(strGdcObjectNumbers[0]));
                        }

                        //Determine block type and check associated gdc object number range
                        switch (block.Type)
                        {
                            // The block-specific range check only writes a warning; the row is
                            // still accepted.
                            case JALDETO.Metamodel.Enum.BlockType.Gpd:
                                {
                                    if (parameter.GdcObjectNumber[0] < systemNode.GdcRangeDmGpd.LowerRange || parameter.GdcObjectNumber[0] > systemNode.GdcRangeDmGpd.UpperRange)
                                    {
                                        LogHelper.log.Warn(GetParameterDebugLabel(dmMetaModel, parameter) + ": GDC object number " + parameter.GdcObjectNumber[0] +
                                                          " is out of range. Expected range is " + systemNode.GdcRangeDmGpd.LowerRange + " - " + systemNode.GdcRangeDmGpd.UpperRange);
                                    }
                                }
                                break;

                            case JALDETO.Metamodel.Enum.BlockType.Lpd:
                            case JALDETO.Metamodel.Enum.BlockType.Gdd:
                            case JALDETO.Metamodel.Enum.BlockType.Lfd:
                                {
                                    if (parameter.GdcObjectNumber[0] < systemNode.GdcRangeDmLpd.LowerRange || parameter.GdcObjectNumber[0] > systemNode.GdcRangeDmLpd.UpperRange)
                                    {
                                        LogHelper.log.Warn(GetParameterDebugLabel(dmMetaModel, parameter) + ": GDC object number " + parameter.GdcObjectNumber[0] +
                                                          " is out of range. Expected range is " + systemNode.GdcRangeDmLpd.LowerRange + " - " + systemNode.GdcRangeDmLpd.UpperRange);
                                    }
                                }
                                break;

                            default:
                                {
                                    throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ": Block type " + block.Type + " is unexpected here");
                                }
                        }

                        //Merge out of range errors
                        if (parameter.GdcObjectNumber[0] < systemNode.GdcRangeDmGpd.LowerRange || parameter.GdcObjectNumber[0] > systemNode.GdcRangeDmGpd.UpperRange)
                        {
                            // Logs an error only when the number lies outside both ranges. For
                            // example, with a Gpd range of 100-199 and an Lpd range of 200-299,
                            // 250 in a Gpd block gets the warning above but no error, whereas 50
                            // gets both.
                            if (parameter.GdcObjectNumber[0] < systemNode.GdcRangeDmLpd.LowerRange || parameter.GdcObjectNumber[0] > systemNode.GdcRangeDmLpd.UpperRange)
                            {
                                LogHelper.log.Error(GetParameterDebugLabel(dmMetaModel, parameter) + ": GDC object number " + parameter.GdcObjectNumber[0] + " is out of range and not accessible via GDC");
                            }
                        }

                        // Handle array of elements => same GDC object kind with different number
                        if (strGdcObjectNumbers.Length == 2)
                        {
                            // Only a field with exactly two entries adds the second number, and
                            // that number has no range check. With three or more entries, only the
                            // first number is kept.
                            parameter.GdcObjectNumber.Add(Convert.ToUInt16(strGdcObjectNumbers[1]));
                        }
                    }
                    else
                    {
                        // Reached when the field passes the character check but yields no entries
                        // after splitting on commas.
                        throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ": Parameter has wrong GDC object number definition");
                    }
                }
                else
                    throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ": GDC object number is missing");

                // An element name that fails this check rejects the row, including an empty name.
                if (rxLabel.IsMatch(dParsedParameter["sElementName"]))
                {

                    // Full and short labels start out equal, and the branches below shorten
                    // LabelSourceShort to the leading name. LabelSourceDef then drops brackets,
                    // dots and angle brackets, so 'cfg[2].gain' becomes 'cfg2gain'.
                    parameter.LabelSourceFull = dParsedParameter["sElementName"];
                    parameter.LabelSourceShort = dParsedParameter["sElementName"];

                    //Write the element name so that it complies witch C limitation, which does not allow "[", "]", ".", to be used in label names
                    parameter.LabelSourceDef = rxElementname.Replace(dParsedParameter["sElementName"], "");

                    //Determine label type
                    Match struct_member = rxStructElementLabel.Match(dParsedParameter["sElementName"]);
                    Match struct_array_member = rxArrayOfStructElementLabel.Match(dParsedParameter["sElementName"]);
                    Match enum_member = rxEnumElementLabel.Match(dParsedParameter["sElementName"]);
                    // Branches are tried in order. 'cfg.gain' takes the struct branch,
                    // 'cfg[2].gain' the array-of-struct branch, and 'mode[Auto]' the enum branch.
                    // A plain name such as 'gain' matches none of them, keeps both labels
                    // unchanged and gets no parent type.
                    if (struct_member.Success)
                    {
                        //Check for valid struct members
                        parameter.LabelParentType = struct_member.Groups[1].Value;
                        parameter.LabelSourceShort = parameter.LabelParentType;
                        // For a plain struct member, sTypeNames must be a single identifier.
                        Match typenameSource = rxTypeNameSource.Match(dParsedParameter["sTypeNames"]);
                        if (typenameSource.Success)
                        {
                            parameter.ParentType = typenameSource.Groups[1].Value;
                        }
                        else
                        {
                            throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ", " + dParsedParameter["sTypeNames"] + ": Type label is missing or contains non-permitted characters.");
                        }
                    }
                    else if (struct_array_member.Success)
                    {
                        //Check for valid struct members
                        parameter.LabelParentType = struct_array_member.Groups[1].Value;
                        parameter.LabelSourceShort = parameter.LabelParentType;
                        // sTypeNames must contain 'Type[N]'. 'CfgType[4]' gives ParentType
                        // 'CfgType' and ParentArrayLength 4, while 'CfgType[N]' matches but makes
                        // Convert.ToUInt32 throw, which rejects the row.
                        Match typenameParent = rxTypeNameParent.Match(dParsedParameter["sTypeNames"]);
                        if (typenameParent.Success)
                        {
                            parameter.ParentType = typenameParent.Groups[1].Value;
                            parameter.ParentArrayLength = Convert.ToUInt32(typenameParent.Groups[2].Value);
                        }
                        else
                        {
                            throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ", " + dParsedParameter["sTypeNames"] + ": Type label is missing or contains non-permitted characters.");
                        }
                    }
                    else if (enum_member.Success)
                    {
                        //Check for valid enum members
                        parameter.LabelSourceShort = enum_member.Groups[1].Value;
                        Match typenameParent = rxTypeNameParent.Match(dParsedParameter["sTypeNames"]);
                        if (typenameParent.Success)
                        {
                            parameter.ParentType = typenameParent.Groups[1].Value;
                            parameter.ParentArrayLength = Convert.ToUInt32(typenameParent.Groups[2].Value);
                        }
                        else
                        {
                            throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ", " + dParsedParameter["sTypeNames"] + ": Type label is missing or contains non-permitted characters.");
                        }
                    }
                }
                else
                {
                    throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ", " + parameter.Label + ": Element name is missing or contains non-permitted characters");
                }

                // A non-empty sLength turns the element type into an array type. u8 becomes
                // ArrayU8, char becomes ArrayChar, and every other type is rejected. For example,
                // sDataType 'char' with sLength '16' gives ArrayChar with ArrayLength 16.
                if (dParsedParameter["sLength"].Length > 0)
                {
                    parameter.ArrayLength = Convert.ToUInt32(dParsedParameter["sLength"]);
                    switch (parameter.DataType)
                    {
                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeU8:
                            {
                                parameter.DataType = JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayU8;
                            } break;

                        case JALDETO.Metamodel.Enum.DataType.DmElemTypeChar:
                            {
                                parameter.DataType = JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayChar;
                            }
                            break;

                        default:
                            {
                                throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ", " + dParsedParameter["sTypeNames"] + ": Array type is not supported");
                            };
                    }

                }

                //Do not process access levels for algo blocks
                if (block.Type != JALDETO.Metamodel.Enum.BlockType.Gdd)
                {
                    // Gdd blocks keep the default AccessLevel and never read sAccessLevel. Every
                    // other block must give one of the five upper-case names, matched exactly.
                    switch (dParsedParameter["sAccessLevel"])
                    {
                        case "USER":
                            parameter.AccessLevel = JALDETO.Metamodel.Enum.AccessLevel.User;
                            break;
                        case "OPERATOR":
                            parameter.AccessLevel = JALDETO.Metamodel.Enum.AccessLevel.Operator;
                            break;
                        case "EXPERT":
                            parameter.AccessLevel = JALDETO.Metamodel.Enum.AccessLevel.Expert;
                            break;
                        case "SERVICE":
                            parameter.AccessLevel = JALDETO.Metamodel.Enum.AccessLevel.Service;
                            break;
                        case "FACTORY":
                            parameter.AccessLevel = JALDETO.Metamodel.Enum.AccessLevel.Factory;
                            break;
                        default:
                            throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ", " + parameter.DataType + ": Access level is empty or unknown.");
                    }
                }

                // Matching is exact and case-sensitive; any other value, including an empty one,
                // rejects the row.
                switch (dParsedParameter["sCheckType"])
                {
                    case "READ_ONLY":
                        parameter.CheckType = JALDETO.Metamodel.Enum.CheckType.DmChkTypeReadOnly;
                        break;
                    case "MINMAX":
                        parameter.CheckType = JALDETO.Metamodel.Enum.CheckType.DmChkTypeMinmax;
                        break;
                    case "PROCEDURE":
                        parameter.CheckType = JALDETO.Metamodel.Enum.CheckType.DmChkTypeProcedure;
                        break;
                    case "NONE":
                        parameter.CheckType = JALDETO.Metamodel.Enum.CheckType.DmChkTypeNone;
                        break;
                    default:
                        throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ", " + parameter.DataType + ": Check type is empty or unknown.");
                }
                // The SIL check type always starts as a copy of the normal check type.
                parameter.CheckTypeSil = parameter.CheckType;
                parameter.CheckCluster = dParsedParameter["sCheckCluster"];
                parameter.DeriveCluster = dParsedParameter["sDeriveCluster"];

                // An empty value counts as non-SIL here, whereas an empty access level or check
                // type is rejected.
                switch (dParsedParameter["sSilClassification"])
                {
                    case "":
                    case "NA":
                    case "non_SIL":
                        parameter.SilClass = JALDETO.Metamodel.Enum.SilClass.None;
                        break;
                    case "SIL_relevant":
                        parameter.SilClass = JALDETO.Metamodel.Enum.SilClass.Relevant;
                        break;
                    case "SIL_critical":
                        parameter.SilClass = JALDETO.Metamodel.Enum.SilClass.Critical;
                        break;
                    default:
                        throw new Exception(GetParameterDebugLabel(dmMetaModel, parameter) + ", " + dParsedParameter["sSilClassification"] + ": SIL classification is empty or unknown.");
                }

                // Default values are stored as raw text, without any parsing or range check in
                // this method.
                parameter.DefaultValueRaw = dParsedParameter["sDefaultValue"];
                parameter.DefaultValueSilRaw = dParsedParameter["sSilDefaultValue"];

                return parameter;
            }
            catch (Exception e)
            {
                // Unlike NewInstance, this logs every exception, even one with an empty message.
                LogHelper.log.Error(e.Message, e);
                return null;
            }
        }
    }
}
