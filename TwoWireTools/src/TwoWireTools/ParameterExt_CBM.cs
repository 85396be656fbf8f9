/*
 * Maps a Parameter's metadata to the strings the CBM output needs: a type name, a default value, a
 * minimum, a maximum and a byte size, each from its own static method. Every method switches on
 * DataType and, for struct parameters, also on ParentType, so the methods share no state and can
 * be called in any order. Unsupported combinations raise a plain Exception instead of returning a
 * fallback. Struct defaults are parsed from braced, comma-separated raw text and, except for
 * Date_t, rewritten as space-separated hex bytes whose count matches the size GetSize reports for
 * that struct.
 */
using System;
using JALDETO.Metamodel.Parameter;
using JALDETO.Metamodel.Enum;

namespace TwoWireTools
{

    /// <summary>
    /// Implements all methods for transforming parameter meta data into CBM,
    /// e.g. convert enumeration into types.
    /// </summary>
    public class ParameterExt_CBM
    {
        /// <summary>
        /// Gets the type of the parameter as a string
        /// </summary>
        /// <param name="parameter">Parameter to convert.</param>
        public static string GetType(Parameter parameter)
        {
            // Every case below either assigns typeString or throws, so this empty initial value is
            // never returned.
            string typeString = String.Empty;

            // The name depends on the width and signedness of DataType: S16 becomes "integer"
            // while U16 becomes "word". Enums and bool reuse the unsigned name of their width.
            switch (parameter.DataType)
            {
                case DataType.DmElemTypeS8:
                    typeString = "char";
                    break;
                case DataType.DmElemTypeU8:
                    typeString = "byte";
                    break;
                case DataType.DmElemTypeS16:
                    typeString = "integer";
                    break;
                case DataType.DmElemTypeU16:
                    typeString = "word";
                    break;
                case DataType.DmElemTypeS32:
                    typeString = "long";
                    break;
                case DataType.DmElemTypeU32:
                    typeString = "ulong";
                    break;
                case DataType.DmElemTypeF32:
                    typeString = "float";
                    break;
                case DataType.DmElemTypeF64:
                    typeString = "double";
                    break;
                case DataType.DmElemTypeEnum8:
                    typeString = "byte";
                    break;
                case DataType.DmElemTypeEnum16:
                    typeString = "word";
                    break;
                case DataType.DmElemTypeEnum32:
                    typeString = "ulong";
                    break;
                // DmElemTypeChar gets the same name as DmElemTypeS8.
                case DataType.DmElemTypeChar:
                    typeString = "char";
                    break;
                case DataType.DmElemTypeBool:
                    typeString = "byte";
                    break;
                case DataType.DmElemTypeArrayU8:
                    typeString = "arrayHex";
                    break;
                case DataType.DmElemTypeArrayChar:
                    typeString = "arrayText";
                    break;
                // Only a ParentType of exactly "Date_t" (case-sensitive comparison) gets its own
                // type. Every other struct, including ones that GetDefault and GetSize reject, is
                // reported as "arrayHex".
                case DataType.DmElemTypeStruct:
                    //If the type of the meta data is struct ,inspect ParentType for value.
                    if (parameter.ParentType == "Date_t")
                    {
                        typeString = "date";
                    }
                    else
                    {
                        typeString = "arrayHex";
                    }
                    break;
                default:
                    // Any DataType not listed above, including enum members added later, reaches
                    // this throw.
                    throw new Exception("Date type " + parameter.DataType + " is not supported");
            }

            return typeString;
        }

        /// <summary>
        /// Gets the default value of the parameter as a string.
        /// </summary>
        /// <param name="parameter">Parameter to convert.</param>
        public static string GetDefault(Parameter parameter)
        {
            // As in GetType, each branch either assigns defaultString or throws.
            string defaultString = String.Empty;

            switch (parameter.DataType)
            {
                // These types pass DefaultValueNum through unchanged, so a hex text such as "0x10"
                // for a float or an enum is not converted to decimal.
                case DataType.DmElemTypeF32:
                case DataType.DmElemTypeF64:
                case DataType.DmElemTypeEnum8:
                case DataType.DmElemTypeEnum16:
                case DataType.DmElemTypeEnum32:
                case DataType.DmElemTypeChar:
                case DataType.DmElemTypeBool:
                case DataType.DmElemTypeArrayU8:
                case DataType.DmElemTypeArrayChar:
                    defaultString = parameter.DefaultValueNum;
                    break;
                case DataType.DmElemTypeS8:
                    // Only a lowercase "0x" prefix triggers conversion; "0X10" or a plain "16" is
                    // copied verbatim. DefaultValueNum must not be null here, or StartsWith throws
                    // NullReferenceException.
                    if (parameter.DefaultValueNum.StartsWith("0x"))
                    {
                        // Convert.ToSByte with base 16 accepts the "0x" prefix and reads the bits
                        // as two's complement, so "0xFF" becomes "-1". A value wider than one
                        // byte, such as "0x1FF", throws OverflowException.
                        defaultString = Convert.ToSByte(parameter.DefaultValueNum, 16).ToString();
                    }
                    else
                    {
                        defaultString = parameter.DefaultValueNum;
                    }
                    break;
                case DataType.DmElemTypeU8:
                    if (parameter.DefaultValueNum.StartsWith("0x"))
                    {
                        // The same text "0xFF" yields "255" here, since U8 is unsigned.
                        defaultString = Convert.ToByte(parameter.DefaultValueNum, 16).ToString();
                    }
                    else
                    {
                        defaultString = parameter.DefaultValueNum;
                    }
                    break;
                case DataType.DmElemTypeS16:
                    if (parameter.DefaultValueNum.StartsWith("0x"))
                    {
                        // Signed 16-bit reading: "0xFFFF" becomes "-1" and "0x8000" becomes
                        // "-32768".
                        defaultString = Convert.ToInt16(parameter.DefaultValueNum, 16).ToString();
                    }
                    else
                    {
                        defaultString = parameter.DefaultValueNum;
                    }
                    break;
                case DataType.DmElemTypeU16:
                    if (parameter.DefaultValueNum.StartsWith("0x"))
                    {
                        defaultString = Convert.ToUInt16(parameter.DefaultValueNum, 16).ToString();
                    }
                    else
                    {
                        defaultString = parameter.DefaultValueNum;
                    }
                    break;
                case DataType.DmElemTypeS32:
                    if (parameter.DefaultValueNum.StartsWith("0x"))
                    {
                        defaultString = Convert.ToInt32(parameter.DefaultValueNum, 16).ToString();
                    }
                    else
                    {
                        defaultString = parameter.DefaultValueNum;
                    }
                    break;
                case DataType.DmElemTypeU32:
                    if (parameter.DefaultValueNum.StartsWith("0x"))
                    {
                        // Unsigned 32-bit reading: "0xFFFFFFFF" becomes "4294967295", and more
                        // than eight significant hex digits throw OverflowException.
                        defaultString = Convert.ToUInt32(parameter.DefaultValueNum, 16).ToString();
                    }
                    else
                    {
                        defaultString = parameter.DefaultValueNum;
                    }
                    break;
                // Struct defaults are read from DefaultValueRaw, not DefaultValueNum. Each
                // supported ParentType has a fixed field count, and its regex enforces that count.
                case DataType.DmElemTypeStruct:
                    switch (parameter.ParentType)
                    {
                        case "Date_t":
                            // In .NET a "{" that does not start a quantifier is a literal brace.
                            // The whole raw value must therefore be three unsigned integers in
                            // braces with no spaces, e.g. "{1,2,2020}".
                            var r = new System.Text.RegularExpressions.Regex(@"^{([0-9]+),([0-9]+),([0-9]+)}$");
                            // r and m are declared in this case and reused by every later case,
                            // because all sections of a switch share one scope. This case must
                            // stay textually first and keep the var declarations.
                            var m = r.Match(parameter.DefaultValueRaw);
                            if (m.Success)
                            {
                                // Fields are joined with hyphens in the order given, so
                                // "{1,2,2020}" gives "1-2-2020". The numbers are neither reordered
                                // nor range-checked.
                                defaultString =
                                  m.Groups[1].Value + "-" +
                                  m.Groups[2].Value + "-" +
                                  m.Groups[3].Value;
                            }
                            else
                            {
                                // Any other shape, such as a space after a comma or a negative
                                // number, fails the match and throws.
                                throw new Exception("Struct type " + parameter.ParentType + " has unexpected value " + parameter.DefaultValueRaw);
                            }
                            break;
                        case "logTempValues_t":
                            // Four unsigned integers, each encoded as four bytes, giving the 16
                            // bytes GetSize reports.
                            r = new System.Text.RegularExpressions.Regex(@"^{([0-9]+),([0-9]+),([0-9]+),([0-9]+)}$");
                            m = r.Match(parameter.DefaultValueRaw);
                            if (m.Success)
                            {
                                defaultString = "";
                                // Group 0 is the whole match, so the loop starts at 1 and runs
                                // once per captured field.
                                for (int i = 1; i < m.Groups.Count; i++)
                                {
                                    // BitConverter.GetBytes uses host byte order (little-endian on
                                    // common platforms), and ToString joins the bytes with
                                    // hyphens, which are then turned into spaces. So 1 becomes "01
                                    // 00 00 00" and 258 becomes "02 01 00 00". A field above
                                    // 4294967295 makes UInt32.Parse throw OverflowException.
                                    defaultString = defaultString +
                                      System.BitConverter.ToString(
                                      System.BitConverter.GetBytes(System.UInt32.Parse(m.Groups[i].Value))).Replace("-", " ") + " ";
                                }
                                // Removes the space left after the last field, so "{1,2,3,4}" ends
                                // as "01 00 00 00 02 00 00 00 03 00 00 00 04 00 00 00".
                                defaultString = defaultString.Trim();
                            }
                            else
                            {
                                throw new Exception("Struct type " + parameter.ParentType + " has unexpected value " + parameter.DefaultValueRaw);
                            }
                            break;
                        case "logPressValues_t":
                            // Two unsigned integers, encoded as above, give 8 bytes.
                            r = new System.Text.RegularExpressions.Regex(@"^{([0-9]+),([0-9]+)}$");
                            m = r.Match(parameter.DefaultValueRaw);
                            if (m.Success)
                            {
                                defaultString = "";
                                for (int i = 1; i < m.Groups.Count; i++)
                                {
                                    defaultString = defaultString +
                                      System.BitConverter.ToString(
                                      System.BitConverter.GetBytes(System.UInt32.Parse(m.Groups[i].Value))).Replace("-", " ") + " ";
                                }
                                defaultString = defaultString.Trim();
                            }
                            else
                            {
                                throw new Exception("Struct type " + parameter.ParentType + " has unexpected value " + parameter.DefaultValueRaw);
                            }
                            break;
                        case "valCyclicData_t":
                            // Six fields of digits, dots and whitespace. The regex admits no minus
                            // sign or exponent, so a negative default throws. A text like "1.2.3"
                            // matches here but then makes Single.Parse throw FormatException.
                            r = new System.Text.RegularExpressions.Regex(@"^{([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+)}$");
                            m = r.Match(parameter.DefaultValueRaw);
                            if (m.Success)
                            {
                                defaultString = "";
                                for (int i = 1; i < m.Groups.Count; i++)
                                {
                                    // InvariantCulture makes "." the decimal separator whatever
                                    // the machine's culture. Each value becomes a 4-byte float, so
                                    // 1.0 is "00 00 80 3F" on a little-endian host, and six fields
                                    // give 24 bytes.
                                    defaultString = defaultString +
                                      System.BitConverter.ToString(
                                      System.BitConverter.GetBytes(System.Single.Parse(m.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture))).Replace("-", " ") + " ";
                                }
                                defaultString = defaultString.Trim();
                            }
                            else
                            {
                                throw new Exception("Struct type " + parameter.ParentType + " has unexpected value " + parameter.DefaultValueRaw);
                            }
                            break;
                        case "Ne107Map_t":
                            // Whitespace inside a field passes the regex, but UInt32.Parse accepts
                            // it only around the number: a gap inside, such as "1 2", throws
                            // FormatException. Eight 4-byte values give 32 bytes.
                            r = new System.Text.RegularExpressions.Regex(@"^{([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+)}$");
                            m = r.Match(parameter.DefaultValueRaw);
                            if (m.Success)
                            {
                                defaultString = "";
                                for (int i = 1; i < m.Groups.Count; i++)
                                {
                                    defaultString = defaultString +
                                      System.BitConverter.ToString(
                                      System.BitConverter.GetBytes(System.UInt32.Parse(m.Groups[i].Value))).Replace("-", " ") + " ";
                                }
                                defaultString = defaultString.Trim();
                            }
                            else
                            {
                                throw new Exception("Struct type " + parameter.ParentType + " has unexpected value " + parameter.DefaultValueRaw);
                            }
                            break;
                        case "valShortStatusMapping_t":
                            // Nine integer fields, each emitted as one byte, give the 9 bytes
                            // GetSize reports.
                            r = new System.Text.RegularExpressions.Regex(@"^{([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+),([0-9\s]+)}$");
                            m = r.Match(parameter.DefaultValueRaw);
                            if (m.Success)
                            {
                                defaultString = "";
                                for (int i = 1; i < m.Groups.Count; i++)
                                {
                                    // Byte.Parse limits each field to 0–255, and a larger value
                                    // throws OverflowException. The value is widened to Int16 and
                                    // only the first of its two bytes is printed. On a
                                    // little-endian host that byte is the value itself, so 10
                                    // becomes "0A".
                                    defaultString = defaultString +
                                      System.BitConverter.ToString(
                                      System.BitConverter.GetBytes((Int16)System.Byte.Parse(m.Groups[i].Value)), 0, 1).Replace("-", " ") + " ";
                                }
                                defaultString = defaultString.Trim();
                            }
                            else
                            {
                                throw new Exception("Struct type " + parameter.ParentType + " has unexpected value " + parameter.DefaultValueRaw);
                            }
                            break;
                        case "valCalibrationData_t":
                            // Four floats encoded as in valCyclicData_t give 16 bytes.
                            r = new System.Text.RegularExpressions.Regex(@"^{([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+)}$");
                            m = r.Match(parameter.DefaultValueRaw);
                            if (m.Success)
                            {
                                defaultString = "";
                                for (int i = 1; i < m.Groups.Count; i++)
                                {
                                    defaultString = defaultString +
                                      System.BitConverter.ToString(
                                      System.BitConverter.GetBytes(System.Single.Parse(m.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture))).Replace("-", " ") + " ";
                                }
                                defaultString = defaultString.Trim();
                            }
                            else
                            {
                                throw new Exception("Struct type " + parameter.ParentType + " has unexpected value " + parameter.DefaultValueRaw);
                            }
                            break;
                        case "valNtcQuickData_t":
                            // Eight floats encoded as in valCyclicData_t give 32 bytes.
                            r = new System.Text.RegularExpressions.Regex(@"^{([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+)}$");
                            m = r.Match(parameter.DefaultValueRaw);
                            if (m.Success)
                            {
                                defaultString = "";
                                for (int i = 1; i < m.Groups.Count; i++)
                                {
                                    defaultString = defaultString +
                                      System.BitConverter.ToString(
                                      System.BitConverter.GetBytes(System.Single.Parse(m.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture))).Replace("-", " ") + " ";
                                }
                                defaultString = defaultString.Trim();
                            }
                            else
                            {
                                throw new Exception("Struct type " + parameter.ParentType + " has unexpected value " + parameter.DefaultValueRaw);
                            }
                            break;
                        case "valDefaultData_t":
                            // Six floats give 24 bytes, the same pattern and encoding as
                            // valCyclicData_t.
                            r = new System.Text.RegularExpressions.Regex(@"^{([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+),([0-9\.\s]+)}$");
                            m = r.Match(parameter.DefaultValueRaw);
                            if (m.Success)
                            {
                                defaultString = "";
                                for (int i = 1; i < m.Groups.Count; i++)
                                {
                                    defaultString = defaultString +
                                      System.BitConverter.ToString(
                                      System.BitConverter.GetBytes(System.Single.Parse(m.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture))).Replace("-", " ") + " ";
                                }
                                defaultString = defaultString.Trim();
                            }
                            else
                            {
                                throw new Exception("Struct type " + parameter.ParentType + " has unexpected value " + parameter.DefaultValueRaw);
                            }
                            break;
                        default:
                            // A ParentType not listed here throws, even though GetType maps it to
                            // "arrayHex".
                            throw new Exception("Struct type " + parameter.ParentType + " is not supported");
                    }
                    break;
                default:
                    throw new Exception("Date type " + parameter.DataType + " is not supported");
            }

            return defaultString;
        }

        /// <summary>
        /// Gets the minimum value of the parameter.
        /// </summary>
        /// <param name="parameter">Parameter to convert.</param>
        public static string GetMin(Parameter parameter)
        {
            string minString = String.Empty;

            switch (parameter.DataType)
            {
                // Only scalar types have a minimum; array and struct parameters fall through to
                // the throw below.
                case DataType.DmElemTypeS8:
                case DataType.DmElemTypeU8:
                case DataType.DmElemTypeS16:
                case DataType.DmElemTypeU16:
                case DataType.DmElemTypeS32:
                case DataType.DmElemTypeU32:
                case DataType.DmElemTypeF32:
                case DataType.DmElemTypeF64:
                case DataType.DmElemTypeEnum8:
                case DataType.DmElemTypeEnum16:
                case DataType.DmElemTypeEnum32:
                case DataType.DmElemTypeChar:
                case DataType.DmElemTypeBool:
                    // Copied verbatim from ParameterScalar, which must be non-null for these
                    // types. Unlike GetDefault, no hex-to-decimal conversion happens, so "0x10"
                    // stays "0x10".
                    minString = parameter.ParameterScalar.MinValueNum;
                    break;
                default:
                    throw new Exception("Date type " + parameter.DataType + " is not supported");
            }

            return minString;
        }

        /// <summary>
        /// Gets the maximum value of the parameter.
        /// </summary>
        /// <param name="parameter">Parameter to convert.</param>
        public static string GetMax(Parameter parameter)
        {
            string maxString = String.Empty;

            switch (parameter.DataType)
            {
                // This is the same scalar set as GetMin, so for a given DataType the two methods
                // succeed or throw together.
                case DataType.DmElemTypeS8:
                case DataType.DmElemTypeU8:
                case DataType.DmElemTypeS16:
                case DataType.DmElemTypeU16:
                case DataType.DmElemTypeS32:
                case DataType.DmElemTypeU32:
                case DataType.DmElemTypeF32:
                case DataType.DmElemTypeF64:
                case DataType.DmElemTypeEnum8:
                case DataType.DmElemTypeEnum16:
                case DataType.DmElemTypeEnum32:
                case DataType.DmElemTypeChar:
                case DataType.DmElemTypeBool:
                    // Copied verbatim from ParameterScalar, with the same non-null requirement and
                    // the same lack of hex conversion as GetMin.
                    maxString = parameter.ParameterScalar.MaxValueNum;
                    break;
                default:
                    throw new Exception("Date type " + parameter.DataType + " is not supported");
            }

            return maxString;
        }

        /// <summary>
        /// Gets the size of the parameter
        /// </summary>
        /// <param name="parameter">Parameter to convert.</param>
        public static string GetSize(Parameter parameter)
        {
            string sizeString = String.Empty;

            switch (parameter.DataType)
            {
                // Sizes are in bytes and agree with the widths that GetDefault uses for its hex
                // encoding.
                case DataType.DmElemTypeS8:
                case DataType.DmElemTypeU8:
                    sizeString = "1";
                    break;
                case DataType.DmElemTypeS16:
                case DataType.DmElemTypeU16:
                    sizeString = "2";
                    break;
                case DataType.DmElemTypeS32:
                case DataType.DmElemTypeU32:
                    sizeString = "4";
                    break;
                case DataType.DmElemTypeF32:
                    sizeString = "4";
                    break;
                case DataType.DmElemTypeF64:
                    sizeString = "8";
                    break;
                // Enum sizes follow the width in the enum's DataType, matching the names GetType
                // gives them.
                case DataType.DmElemTypeEnum8:
                    sizeString = "1";
                    break;
                case DataType.DmElemTypeEnum16:
                    sizeString = "2";
                    break;
                case DataType.DmElemTypeEnum32:
                    sizeString = "4";
                    break;
                case DataType.DmElemTypeChar:
                    sizeString = "1";
                    break;
                case DataType.DmElemTypeBool:
                    sizeString = "1";
                    break;
                // Array sizes come directly from ArrayLength instead of a fixed width.
                case DataType.DmElemTypeArrayU8:
                    sizeString = parameter.ArrayLength.ToString();
                    break;
                case DataType.DmElemTypeArrayChar:
                    sizeString = parameter.ArrayLength.ToString();
                    break;
                // Struct sizes are fixed per ParentType. For the hex-encoded structs each equals
                // field count times field width in GetDefault: valShortStatusMapping_t is 9
                // one-byte fields, and Ne107Map_t is 8 four-byte fields.
                case DataType.DmElemTypeStruct:
                    switch (parameter.ParentType)
                    {
                        // Date_t is given 4 bytes, although GetDefault emits its default as
                        // hyphenated text, not bytes.
                        case "Date_t":
                            sizeString = "4";
                            break;
                        case "logTempValues_t":
                            sizeString = "16";
                            break;
                        case "logPressValues_t":
                            sizeString = "8";
                            break;
                        case "valCyclicData_t":
                            sizeString = "24";
                            break;
                        case "Ne107Map_t":
                            sizeString = "32";
                            break;
                        case "valShortStatusMapping_t":
                            sizeString = "9";
                            break;
                        case "valCalibrationData_t":
                            sizeString = "16";
                            break;
                        case "valNtcQuickData_t":
                            sizeString = "32";
                            break;
                        case "valDefaultData_t":
                            sizeString = "24";
                            break;
                        // Unknown struct types throw here, as they do in GetDefault.
                        default:
                            throw new Exception("Struct type " + parameter.ParentType + " is not supported");
                    }
                    break;
                default:
                    throw new Exception("Date type " + parameter.DataType + " is not supported");
            }

            return sizeString;
        }
    }
}
