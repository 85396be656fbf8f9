/*
 * Builds a sorted list of "name version" strings for the entry assembly and for its referenced
 * assemblies whose names contain "TwoWire". It also joins that list into one text, with a newline
 * after each entry.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace TwoWireTools
{
  public class ReferenceHelper
  {
    public static List<String> GetReferenceList()
    {
      List<String> retList = new List<String>();

      Assembly assembly = Assembly.GetEntryAssembly();

      retList.Add(assembly.GetName().Name + " " + assembly.GetName().Version);

      foreach (AssemblyName tName in assembly.GetReferencedAssemblies())
      {
        if (tName.Name.Contains("TwoWire"))
        {
          retList.Add(tName.Name + " " + tName.Version);
        }
      }

      // Sorting is alphabetical, so the entry assembly need not stay first.
      retList.Sort();

      return retList;
    }

    public static String GetReferenceString()
    {
      String retString = String.Empty;

      foreach (String tMod in GetReferenceList())
      {
        retString += tMod + Environment.NewLine;
      }

      return retString;
    }
  }
}
