/*
 * Builds a struct-typed Parameter. ParameterExt.Create supplies the common fields, a parent type
 * label is filled in when none is set, and the default is taken as raw text, with an empty
 * ParameterStruct attached. Any exception is logged and makes Create return null.
 */
using System;
using System.Collections.Generic;
using JALDETO.Metamodel;
using JALDETO.Metamodel.Component;
using JALDETO.Metamodel.Enum;
using JALDETO.Metamodel.Parameter;
using JALDETO.Metamodel.System;
using System.Text.RegularExpressions;

namespace TwoWireTools
{
  public class ParameterStructExt
  {
    public static Parameter Create(Dictionary<string, string> dParsedParameter, DmMetaModelExt dmMetaModel, SystemNode systemNode, Block block,
      Dictionary<string, Dictionary<string, uint>> gdcObjectCounters)
    {
      try
      {
        Parameter parameter = ParameterExt.Create(dParsedParameter, dmMetaModel, systemNode, block, gdcObjectCounters);

        if (parameter == null)
        {
          return null;
        }

        ParameterStruct parameterStruct = new ParameterStruct();

        Regex rxDefaultValue = new Regex(@"^[a-zA-Z0-9,\s{}]+$");
        Regex rxStructLabel = new Regex(@"(^[a-zA-Z0-9_\[\]]+$)");

        // An empty ParentType is taken from sTypeNames, which must be a single label of letters,
        // digits, underscores and brackets such as "cfg_t[2]"; anything else rejects the
        // parameter.
        if (parameter.ParentType.Length == 0)
        {
          var matchLabelStruct = rxStructLabel.Match(dParsedParameter["sTypeNames"]);
          if (matchLabelStruct.Success)
          {
            parameter.ParentType = matchLabelStruct.Groups[1].Value;
          }
          else
          {
            throw new Exception(ParameterExt.GetParameterDebugLabel(dmMetaModel, parameter, false) + ", " + dParsedParameter["sTypeNames"] + ": Type label is missing or contains non-permitted characters.");
          }
        }

        // The default is copied as given, with no numeric form, and the Sil default equals it for
        // None, Relevant and Critical alike.
        parameter.DefaultValueC = dParsedParameter["sDefaultValue"];
        if (parameter.SilClass == SilClass.None)
        {
          parameter.DefaultValueSilC = parameter.DefaultValueC;
        }
        else if (parameter.SilClass == SilClass.Relevant ||
          parameter.SilClass == SilClass.Critical)
        {
          parameter.DefaultValueSilC = parameter.DefaultValueC;
        }

        parameter.ParameterStruct = parameterStruct;
        return parameter;
      }
      catch (Exception ex)
      {
        LogHelper.log.Error(ex.Message, ex);
        return null;
      }
    }
  }
}
