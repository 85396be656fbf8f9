/*
 * Builds a Unit from a parsed attribute dictionary. Six text attributes are copied directly, and
 * the optional offset and factor are parsed as invariant-culture doubles. A missing key or an
 * unparsable number is logged and makes Create return null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JALDETO.Metamodel.Parameter;

namespace TwoWireTools
{
  public class UnitExt
  {
    public static Unit Create(Dictionary<string, string> dParsedUnit)
    {
      try
      {
        Unit unit = new Unit();

        /* mandatory attributes */
        unit.GroupName = dParsedUnit["sGroupname"];
        unit.Symbol = dParsedUnit["sSymbol"];
        unit.Text = dParsedUnit["sText"];
        unit.UnitClass = dParsedUnit["sUnitClass"];
        unit.UnitCode = dParsedUnit["sUnitCode"];
        unit.Active = dParsedUnit["sActive"];

        /* optional attributes */

        // guard against Gpd unit references or wrong parsing
        if (!(dParsedUnit["sOffset"].Contains("DmGpdUi")) && !string.IsNullOrEmpty(dParsedUnit["sOffset"]))
        {
          Double dOffset;
          // Empty values and values containing DmGpdUi leave Offset at its default. Thousands
          // separators are allowed, so "1,000.5" parses as 1000.5.
          if (Double.TryParse(dParsedUnit["sOffset"], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dOffset))
          {
            unit.Offset = dOffset;
          }
          else
          {
            throw new Exception("Unit " + dParsedUnit["sSymbol"] + ": Failed to parse double " + dParsedUnit["sOffset"]);
          }
        }

        // guard against Gpd unit references or wrong parsing
        if (!(dParsedUnit["sFactor"].Contains("DmGpdUi")) && !String.IsNullOrEmpty(dParsedUnit["sFactor"]))
        {
          Double dFactor;
          // Factor follows the same skip and parse rules as Offset.
          if (Double.TryParse(dParsedUnit["sFactor"], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dFactor))
          {
            unit.Factor = dFactor;
          }
          else
          {
            throw new Exception("Unit " + dParsedUnit["sSymbol"] + ": Failed to parse double " + dParsedUnit["sFactor"]);
          }
        }

        return unit;
      }
      catch (Exception ex)
      {
        LogHelper.log.Error(ex.Message, ex);
        return null;
      }
    }
  }
}
