/*
 * Builds a scalar Parameter from one parsed attribute dictionary. ParameterExt.Create supplies the
 * common fields, and this class then fills each default and range value in two forms: C-source
 * text, which carries u/f suffixes and the type's C limits for "max"/"-max", and plain numeric
 * text. Array parameters get only defaults, checked against ArrayLength. Other parameters also get
 * min/max unless they are DmElemTypeArrayU8. When SilClass is None the Sil variants copy the plain
 * values; otherwise they are parsed from the sSil* keys. Each validation failure throws, and
 * Create turns any exception into a log entry and a null result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using JALDETO.Metamodel;
using JALDETO.Metamodel.Component;
using JALDETO.Metamodel.Enum;
using JALDETO.Metamodel.Parameter;
using JALDETO.Metamodel.System;
using Unit = JALDETO.Metamodel.Parameter.Unit;

namespace TwoWireTools
{
	public class ParameterScalarExt
	{
		/// <summary>
		/// Returns null when ParameterExt.Create returns null or when any later step throws,
		/// including a missing key such as sSilDefaultValue or sRange, so callers must test for
		/// null.
		/// </summary>
		public static Parameter Create(Dictionary<string, string> dParsedParameter, DmMetaModelExt dmMetaModel, SystemNode systemNode, Block block,
			Dictionary<string, Dictionary<string, uint>> gdcObjectCounters)
		{
			try
			{
				Parameter parameter = ParameterExt.Create(
					dParsedParameter, dmMetaModel, systemNode, block, gdcObjectCounters);

				if (parameter == null)
				{
					return null;
				}

				ParameterScalar parameterScalar = new ParameterScalar();

				// A positive ArrayLength selects the array path, which sets only defaults and
				// leaves the ParameterScalar range fields unset.
				if (parameter.ArrayLength > 0)
				{
					parameter.DefaultValueC = GetArrayDefaultValueC(dmMetaModel, parameter, dParsedParameter["sElementName"], 
						dParsedParameter["sDefaultValue"], false);

					parameter.DefaultValueNum = GetArrayDefaultValueNum(dmMetaModel, parameter, dParsedParameter["sElementName"],
						dParsedParameter["sDefaultValue"], false);

					// None mirrors the plain defaults. Relevant and Critical parse
					// sSilDefaultValue. Any other class leaves the Sil defaults unset.
					if (parameter.SilClass == SilClass.None)
					{
						parameter.DefaultValueSilC = parameter.DefaultValueC;
						parameter.DefaultValueSilNum = parameter.DefaultValueNum;
					}
					else if (parameter.SilClass == SilClass.Relevant ||
						parameter.SilClass == SilClass.Critical)
					{
						parameter.DefaultValueSilC = GetArrayDefaultValueC(dmMetaModel, parameter, dParsedParameter["sElementName"],
						dParsedParameter["sSilDefaultValue"], true);

						parameter.DefaultValueSilNum = GetArrayDefaultValueNum(dmMetaModel, parameter, dParsedParameter["sElementName"],
							dParsedParameter["sSilDefaultValue"], true);
					}
				}
				else
				{
					parameter.DefaultValueC = GetDefaultValueC(dmMetaModel, parameter, dParsedParameter["sDefaultValue"], false);
					parameter.DefaultValueNum = GetDefaultValueNum(dmMetaModel, parameter, dParsedParameter["sDefaultValue"], false);

					if (parameter.SilClass == SilClass.None)
					{
						parameter.DefaultValueSilC = parameter.DefaultValueC;
						parameter.DefaultValueSilNum = parameter.DefaultValueNum;
					}
					else if (parameter.SilClass == SilClass.Relevant ||
						parameter.SilClass == SilClass.Critical)
					{

						parameter.DefaultValueSilC = GetDefaultValueC(dmMetaModel, parameter, dParsedParameter["sSilDefaultValue"], true);
						parameter.DefaultValueSilNum = GetDefaultValueNum(dmMetaModel, parameter, dParsedParameter["sSilDefaultValue"], true);
					}

					// A DmElemTypeArrayU8 parameter with no ArrayLength gets defaults but no
					// range.
					if (parameter.DataType != DataType.DmElemTypeArrayU8)
					{
						parameterScalar.MinValueC = GetMinValueC(
							dmMetaModel, parameter, dParsedParameter["sElementName"], dParsedParameter["sRange"], false);
						parameterScalar.MinValueNum = GetMinValueNum(
							dmMetaModel, parameter, dParsedParameter["sElementName"], dParsedParameter["sRange"], false);

						parameterScalar.MaxValueC = GetMaxValueC(
							dmMetaModel, parameter, dParsedParameter["sElementName"], dParsedParameter["sRange"], false);
						parameterScalar.MaxValueNum = GetMaxValueNum(
							dmMetaModel, parameter, dParsedParameter["sElementName"], dParsedParameter["sRange"], false);

						// Relevant parses its own sSilRange. Critical skips the range text and
						// uses the Sil default as both bounds.
						if (parameter.SilClass == SilClass.None)
						{
							parameterScalar.MinValueCSil = parameterScalar.MinValueC;
							parameterScalar.MinValueNumSil = parameterScalar.MinValueNum;
							parameterScalar.MaxValueCSil = parameterScalar.MaxValueC;
							parameterScalar.MaxValueNumSil = parameterScalar.MaxValueNum;
						}
						else if(parameter.SilClass == SilClass.Relevant )
						{

							parameterScalar.MinValueCSil = GetMinValueC(
							dmMetaModel, parameter, dParsedParameter["sElementName"], dParsedParameter["sSilRange"], true);
							parameterScalar.MinValueNumSil = GetMinValueNum(
								dmMetaModel, parameter, dParsedParameter["sElementName"], dParsedParameter["sSilRange"], true);

							parameterScalar.MaxValueCSil = GetMaxValueC(
								dmMetaModel, parameter, dParsedParameter["sElementName"], dParsedParameter["sSilRange"], true);
							parameterScalar.MaxValueNumSil = GetMaxValueNum(
								dmMetaModel, parameter, dParsedParameter["sElementName"], dParsedParameter["sSilRange"], true);
						}
						else if (parameter.SilClass == SilClass.Critical)
						{
							// Min and max both equal the Sil default, so a Critical parameter has
							// a single permitted value.
							parameterScalar.MinValueCSil = parameter.DefaultValueSilC;
							parameterScalar.MinValueNumSil = parameter.DefaultValueSilNum;
							parameterScalar.MaxValueCSil = parameter.DefaultValueSilC;
							parameterScalar.MaxValueNumSil = parameter.DefaultValueSilNum;
						}
					}

				}

				// The ParameterScalar is attached on every path, including the array path where
				// its fields were never assigned.
				parameter.ParameterScalar = parameterScalar;
				return parameter;
			}
			catch (Exception ex)
			{
				LogHelper.log.Error(ex.Message, ex);
				return null;
			}
		}

		/// <summary>
		/// Appends a C literal suffix that matches the data type. U8/U16/U32 get "u" unless a "u"
		/// already appears anywhere, so "10" becomes "10u". F32 gets "f" unless the text has "0x"
		/// or "f", so "1.5" becomes "1.5f". "max" and "-max" pass through unchanged so that callers
		/// can still recognise and replace them. Other types are returned as given.
		/// </summary>
		private static string AddScalarPostFix(Parameter parameter, string sValue)
		{
			if (sValue.Equals("max") || sValue.Equals("-max"))
			{
				return sValue;
			}

			switch (parameter.DataType)
			{
				case DataType.DmElemTypeU8:
				case DataType.DmElemTypeU32:
				case DataType.DmElemTypeU16:
				{
					if (!sValue.Contains("u"))
					{
						sValue += "u";
					}
				}
				break;

				case DataType.DmElemTypeF32:
				{
					if (!sValue.Contains("0x") && !sValue.Contains("f"))
					{
						sValue += "f";
					}
				}
				break;

				default:
				{
					// nothing
				}
				break;
			}

			return sValue;
		}

		private static string GetArrayDefaultValueC(DmMetaModelExt dmMetaModel, Parameter parameter, string _sElementName, string _sDefaultValue,
			bool isSilAttribute)
		{
			// Accepts either a brace list of letters, digits, underscores, quotes and commas, or a
			// double-quoted string. A quoted string is rewritten as a char list, e.g. "ab" with
			// ArrayLength 2 becomes {'a', 'b'}.
			Regex rxCurly = new Regex(@"{([a-zA-Z0-9_,\s']+)}");
			Regex rxQuote = new Regex(@"""([a-zA-Z0-9\-_\s\.]+)""");

			if (_sDefaultValue.Length > 0)
			{
				Match match1 = rxCurly.Match(_sDefaultValue);
				if (match1.Success)
				{
					// The element count comes from splitting on commas, so "{1, 2, 3}" has three
					// elements; a trailing comma adds an empty element and fails the length check.
					var element = match1.Groups[1].Value.Trim().Split(',');

					if (element.Length != parameter.ArrayLength)
					{
						throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute)
							+ ": Array default value has wrong number of elements");
					}

					// The whole input string is returned, not just the braced part.
					return _sDefaultValue;
				}

				Match match2 = rxQuote.Match(_sDefaultValue);
				if (match2.Success)
				{
					char[] value = match2.Groups[1].Value.ToCharArray();

					if (value.Length != parameter.ArrayLength)
					{
						throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute)
							+ ": Array default value has wrong number of elements");
					}

					// value[0] always exists because the quote pattern needs at least one
					// character.
					string arrayValue = "{'" + value[0];
					for (int i = 1; i < value.Length; i++)
					{
						arrayValue += "', '" + value[i];
					}
					arrayValue += "'}";

					return arrayValue;
				}

				throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " + _sDefaultValue + ": Scalar default value is missing or contains non-permitted characters");
			}
			else
			{
				throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ": Array default value is missing");
			}
		}

		/// <summary>
		/// Produces the numeric array default as space-separated two-digit hex bytes, e.g. {0x1F,
		/// 7u, 'A'} gives "1F 07 41". A quoted string is returned as its raw characters. Each
		/// braced element must fit in a byte, or byte.Parse throws.
		/// </summary>
		private static string GetArrayDefaultValueNum(DmMetaModelExt dmMetaModel, Parameter parameter, string _sElementName, string _sDefaultValue,
			bool isSilAttribute)
		{
			Regex rxCurly = new Regex(@"{([a-zA-Z0-9_,\s']+)}");
			Regex rxQuote = new Regex(@"""([a-zA-Z0-9\-_\s\.]+)""");

			if (_sDefaultValue.Length > 0)
			{
				Match match1 = rxCurly.Match(_sDefaultValue);
				if (match1.Success)
				{
					var element = match1.Groups[1].Value.Trim().Split(',');

					string arrayValue = string.Empty;

					if (element.Length != parameter.ArrayLength)
					{
						throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) 
							+ ": Array default value has wrong number of elements");
					}

					foreach (string e in element)
					{
						// Hex elements drop "u" and "0x" and are parsed as hex, so 0x1F becomes 31
						// and prints as "1F".
						if (e.Contains("0x"))
						{
							arrayValue += String.Format("{0:X2} ",
								byte.Parse(e.Trim().Replace("u", "").Replace("0x", ""),
								NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
						}
						else if (e.Trim().StartsWith("'"))
						{
							// A quoted character contributes the char after the opening quote,
							// cast to byte, so 'A' prints as "41".
							arrayValue += String.Format("{0:X2} ", (byte)e.Trim()[1]);
						}
						else
						{
							arrayValue += String.Format("{0:X2} ",
								byte.Parse(e.Trim().Replace("u", ""), CultureInfo.InvariantCulture));
						}
					}

					return arrayValue.Trim();
				}

				Match match2 = rxQuote.Match(_sDefaultValue);
				if (match2.Success)
				{
					if (match2.Groups[1].Value.ToCharArray().Length != parameter.ArrayLength)
					{
						throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute)
							+ ": Array default value has wrong number of elements");
					}
					else
					{
						return match2.Groups[1].Value;
					}
				}

				throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " + _sDefaultValue + ": Scalar default value is missing or contains non-permitted characters");
			}
			else
			{
				throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ": Array default value is missing");
			}
		}

		/// <summary>
		/// The whole string must consist of letters, digits, underscore, minus, plus, dot,
		/// whitespace or apostrophe; an empty string fails the match and throws. "-max" and "max"
		/// become the type's C limit text from ParameterExt.GetParameterInfo. Any other value gets
		/// its suffix from AddScalarPostFix.
		/// </summary>
		private static string GetDefaultValueC(DmMetaModelExt dmMetaModel, Parameter parameter, string _sDefaultValue, bool isSilAttribute)
		{
			Regex rxValue = new Regex(@"^[a-zA-Z0-9_\-\+\.\s']+$");

			if (rxValue.IsMatch(_sDefaultValue))
			{
				switch (_sDefaultValue)
				{
					case "-max":
						return ParameterExt.GetParameterInfo(parameter).cMinValue;

					case "max":
						return ParameterExt.GetParameterInfo(parameter).cMaxValue;

					default:
						{
							// support C notion of numbers, such as unsigned type
							return AddScalarPostFix(parameter, _sDefaultValue);
						}
				}
			}
			throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " + _sDefaultValue + ": Scalar default value is missing or contains non-permitted characters");
		}

		/// <summary>
		/// Validates like GetDefaultValueC, but maps the limits to cAbsMinValue/cAbsMaxValue and
		/// returns other values without a suffix.
		/// </summary>
		private static string GetDefaultValueNum(DmMetaModelExt dmMetaModel, Parameter parameter, string _sDefaultValue, bool isSilAttribute)
		{
			Regex rxValue = new Regex(@"^[a-zA-Z0-9_\-\+\.\s']+$");

			if (rxValue.IsMatch(_sDefaultValue))
			{
				switch (_sDefaultValue)
				{
					case "-max":
						return ParameterExt.GetParameterInfo(parameter).cAbsMinValue;

					case "max":
						return ParameterExt.GetParameterInfo(parameter).cAbsMaxValue;

					default:
						{
							return _sDefaultValue;
						}
				}
			}
			throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " + _sDefaultValue + ": Scalar default value is missing or contains non-permitted characters");
		}

		/// <summary>
		/// Reads the lower bound of a range written "[low..high]", e.g. "[0..100]" gives "0u" for a
		/// U16 parameter. The suffix is added before the "-max" test, which still matches because
		/// AddScalarPostFix leaves "-max" unchanged. A range that does not match is accepted only
		/// for DmElemTypeChar, which gets an empty string.
		/// </summary>
		private static string GetMinValueC(DmMetaModelExt dmMetaModel, Parameter parameter, string _sElementName, string _sRange,
			bool isSilAttribute)
		{
			Regex rx = new Regex(@"\[([a-zA-Z0-9_\-\+\.\s]+)\.\.([a-zA-Z0-9_\-\+\.\s]+)\]");
			Match match = rx.Match(_sRange);

			string minValue = string.Empty;

			if (match.Success)
			{
				minValue = AddScalarPostFix(parameter, match.Groups[1].Value.Trim());

				if (minValue.Equals("-max"))
				{
					minValue = ParameterExt.GetParameterInfo(parameter).cMinValue;
				}
			}
			else if (parameter.DataType != DataType.DmElemTypeChar)
			{
				throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " + _sRange + ": Scalar has wrong range definition");
			}

			return minValue;
		}

		/// <summary>
		/// Numeric counterpart of GetMinValueC: no suffix, and "-max" maps to cAbsMinValue.
		/// </summary>
		private static string GetMinValueNum(DmMetaModelExt dmMetaModel, Parameter parameter, string _sElementName, string _sRange,
			bool isSilAttribute)
		{
			Regex rx = new Regex(@"\[([a-zA-Z0-9_\-\+\.\s]+)\.\.([a-zA-Z0-9_\-\+\.\s]+)\]");
			Match match = rx.Match(_sRange);

			string minValueNum = string.Empty;

			if (match.Success)
			{
				minValueNum = match.Groups[1].Value.Trim();

				if (minValueNum.Equals("-max"))
				{
					minValueNum = ParameterExt.GetParameterInfo(parameter).cAbsMinValue;
				}
			}
			else if (parameter.DataType != DataType.DmElemTypeChar)
			{
				throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " + _sRange + ": Scalar has wrong range definition");
			}

			return minValueNum;
		}

		/// <summary>
		/// Takes the upper bound from the second group, so "[-max..max]" yields the type's C limits
		/// on both sides; "max" maps to cMaxValue.
		/// </summary>
		private static string GetMaxValueC(DmMetaModelExt dmMetaModel, Parameter parameter, string _sElementName, string _sRange,
			bool isSilAttribute)
		{
			Regex rx = new Regex(@"\[([a-zA-Z0-9_\-\+\.\s]+)\.\.([a-zA-Z0-9_\-\+\.\s]+)\]");
			Match match = rx.Match(_sRange);

			string valueC = string.Empty;

			if (match.Success)
			{
				valueC = AddScalarPostFix(parameter, match.Groups[2].Value.Trim());

				if (valueC.Equals("max"))
				{
					valueC = ParameterExt.GetParameterInfo(parameter).cMaxValue;
				}
			}
			else if (parameter.DataType != DataType.DmElemTypeChar)
			{
				throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " + _sRange + ": Scalar has wrong range definition");
			}

			return valueC;
		}

		/// <summary>
		/// Numeric counterpart of GetMaxValueC: no suffix, and "max" maps to cAbsMaxValue.
		/// </summary>
		private static string GetMaxValueNum(DmMetaModelExt dmMetaModel, Parameter parameter, string _sElementName, string _sRange,
			bool isSilAttribute)
		{
			Regex rx = new Regex(@"\[([a-zA-Z0-9_\-\+\.\s]+)\.\.([a-zA-Z0-9_\-\+\.\s]+)\]");
			Match match = rx.Match(_sRange);

			string valueNum = string.Empty;

			if (match.Success)
			{
				valueNum = match.Groups[2].Value.Trim();

				if (valueNum.Equals("max"))
				{
					valueNum = ParameterExt.GetParameterInfo(parameter).cAbsMaxValue;
				}
			}
			else if (parameter.DataType != DataType.DmElemTypeChar)
			{
				throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, isSilAttribute) + ", " + _sRange + ": Scalar has wrong range definition");
			}

			return valueNum;
		}
	}
}
