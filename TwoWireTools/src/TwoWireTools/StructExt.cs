/*
 * Parses a C struct declaration into a Struct, then compiles a matching C# struct at run time so
 * that raw bytes can be rendered as text. Create checks the label and the header, then splits the
 * body into "type name;" members stored as TupleString pairs. InitStructObject generates C# source
 * with sequential layout, compiles it through CommonHelper.CreateCSharpObjectFromString, and
 * registers the tGetStruct and i32GetSize methods with DmStructExtensions. Generation covers only
 * members whose C type is in tC2CSharp and that are not arrays; otherwise nothing is registered.
 * Errors are logged and make Create return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JALDETO.Metamodel.Parameter;

namespace TwoWireTools
{
  public class StructExt
  {
    /// <summary>
    /// Maps each C fixed-width type to the C# type of the same width, so that the marshalled size
    /// and field order follow the C declaration.
    /// </summary>
    protected static readonly Dictionary<string, string> tC2CSharp = new Dictionary<string, string>
    {
      {"int8_t", "SByte"},
      {"uint8_t", "Byte"},
      {"int16_t", "Int16"},
      {"uint16_t", "UInt16"},
      {"int32_t", "Int32"},
      {"uint32_t", "UInt32"},
      {"float", "float"},
    };

    public static Struct Create(Dictionary<string, string> parsedStruct)
    {
      try
      {
        Struct s = new Struct();

        Regex rxLabel = new Regex(@"^[a-zA-Z0-9_]*$");
        Regex rxVariable = new Regex(@"^[a-zA-Z0-9_\[\]]*$");
        // A header named dm_dev_<block>Cfg.h must have a lowercase block part; header names that
        // do not fit this pattern skip the check.
        Regex rxHeader = new Regex(@"^dm_dev_([a-zA-Z0-9_]*)Cfg.h$");
        Regex rxLine = new Regex(@"\r\n?|\n");

        s.Label = parsedStruct["StructLabel"];
        s.Header = parsedStruct["sHeader"];
        var structDeclaration = parsedStruct["StructDeclaration"];

        if (s.Label.Length == 0)
        {
          throw new Exception("Struct label is missing");
        }

        if (s.Header.Length == 0)
        {
          throw new Exception("Struct header definition is missing");
        }

        var matchHeader = rxHeader.Match(s.Header);
        if (matchHeader.Success)
        {
          if (matchHeader.Groups[1].Value.Any(Char.IsUpper))
          {
            throw new Exception("Struct header " + s.Header + ": Block label is expected in lowercase");
          }
        }

        if (structDeclaration.Length > 0)
        {
          // Line breaks are removed before splitting on ';', so "uint8_t a;\nfloat b;" yields
          // (uint8_t, a) and (float, b).
          structDeclaration = rxLine.Replace(structDeclaration, "");
          string[] srDeclarationElements = structDeclaration.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

          if (srDeclarationElements.Length > 0)
          {
            foreach (var srDeclarationElement in srDeclarationElements)
            {
              string[] srDeclarationElementAttributes = srDeclarationElement.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

              // Each member must split on spaces into exactly two parts, so "unsigned int x" is
              // rejected, and so is a tab-separated pair.
              if (srDeclarationElementAttributes.Length == 2)
              {
                string type = srDeclarationElementAttributes[0].Trim();

                if (!rxLabel.IsMatch(type))
                {
                  throw new Exception(s.Label + ": Variable type contains special chars");
                }

                string variable = srDeclarationElementAttributes[1].Trim();

                if (!rxVariable.IsMatch(variable))
                {
                  throw new Exception(s.Label + ": Variable label contains special chars");
                }

                TupleString tpStrDeclaration = new TupleString();
                tpStrDeclaration.Item1 = type;
                tpStrDeclaration.Item2 = variable;
                s.Declaration.Add(tpStrDeclaration);
              }
              else
              {
                throw new Exception(s.Label + ": Variable declaration has more than one space");
              }

            }
          }
          else
          {
            throw new Exception(s.Label + ": Number of struct variables is zero");
          }
        }
        else
        {
          throw new Exception(s.Label + ": Struct has wrong declaration");
        }

        if (s.Declaration.Count == 0)
        {
          throw new Exception(s.Label + ": Struct variable count is zero");
        }

        // Create still returns the Struct if InitStructObject registers nothing, so callers should
        // check StructStringExists before formatting.
        InitStructObject(s);

        return s;
      }
      catch (Exception ex)
      {
        LogHelper.log.Error(ex.Message, ex);
        return null;
      }
    }

    /// <summary>
    /// Builds the C# source one line at a time. ToString delegates to CommonHelper.StructToString,
    /// tGetStruct maps bytes onto the struct with CommonHelper.ByteArrayToStruct and formats the
    /// result, and i32GetSize returns Marshal.SizeOf of the generated type.
    /// </summary>
    public static void InitStructObject (Struct struct_)
    {
      string structString = String.Empty;
      structString += "using System;" + Environment.NewLine;
      structString += "using System.Runtime.InteropServices; " + Environment.NewLine;
      structString += Environment.NewLine;
      structString += "namespace TwoWireTools" + Environment.NewLine;
      structString += "{" + Environment.NewLine;
      structString += "  [StructLayoutAttribute(LayoutKind.Sequential)]" + Environment.NewLine;
      structString += "  public struct " + struct_.Label + Environment.NewLine;
      structString += "  {" + Environment.NewLine;

      foreach (TupleString declaration in struct_.Declaration)
      {
        if (tC2CSharp.ContainsKey(declaration.Item1) && !declaration.Item2.Contains("["))
        {
          structString += "    public " + tC2CSharp[declaration.Item1] + " " + declaration.Item2 + ";" + Environment.NewLine;
        }
        else
        {
          // An unmapped C type or an array member stops generation, so neither delegate is
          // registered and GetStructSize throws for this struct.
          return;
        }
      }

      structString += Environment.NewLine; 
      structString += "    public override string ToString()" + Environment.NewLine;
      structString += "    {" + Environment.NewLine;
      structString += "      return TwoWireTools.CommonHelper.StructToString<" + struct_.Label + ">(this);" +Environment.NewLine;
      structString += "    }" + Environment.NewLine;

      structString += Environment.NewLine;

      structString += "    public String tGetStruct(Byte[] structData)" + Environment.NewLine;
      structString += "    {" + Environment.NewLine;
      structString += "      return TwoWireTools.CommonHelper.ByteArrayToStruct<" + struct_.Label + ">(structData).ToString();" + Environment.NewLine;
      structString += "    }" + Environment.NewLine;
      structString += "    public Int32 i32GetSize()" + Environment.NewLine;
      structString += "    {" + Environment.NewLine;
      structString += "      return System.Runtime.InteropServices.Marshal.SizeOf(typeof(" + struct_.Label + "));" + Environment.NewLine;
      structString += "    }" + Environment.NewLine;
      structString += "  }" + Environment.NewLine;
      structString += "}" + Environment.NewLine;

      // The type is looked up by its full name in the TwoWireTools namespace. It is compiled
      // against System.dll and this assembly, because the generated code calls CommonHelper.
      var structObject = CommonHelper.CreateCSharpObjectFromString(structString, false, "TwoWireTools." + struct_.Label, 
        new string[] { "System.dll", typeof(CommonHelper).Assembly.Location});

      DmStructExtensions.InitStructStringDelegate(struct_, structObject);
      DmStructExtensions.InitStructSizeDelegate(struct_, structObject);
    }
  }
}
