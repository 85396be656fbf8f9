using JALDETO.Metamodel.Parameter;
using log4net;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TwoWireTools
{
    public class GroupClusterExt
    {
        /// <summary>
        /// Create factory for purpose of parsing DD sources into a metamodel
        /// </summary>
        public static Cluster Create(
            Dictionary<string, string> parsedGroup)
        {
            try
            {
                Cluster cluster = new Cluster();

                // Validate string (permitted chars only)
                Regex rgxClusterLabel = new Regex(@"^[a-zA-Z0-9_]+$");
                Regex rgxNumberOnly = new Regex(@"^[0-9\s,]+$");
                Regex regex = new Regex(@"\r\n?|\n");

                //Set and check cluster label
                if (rgxClusterLabel.IsMatch(parsedGroup["sLabel"]))
                {
                    cluster.Label = parsedGroup["sLabel"];
                    cluster.LabelSourceDef = cluster.Label;
                }
                else
                {
                    throw new Exception("Group label " + parsedGroup["sLabel"] + " is missing or contains non-permitted characters");
                }

                // Now collect whole string into a list of ids
                string entries = regex.Replace(parsedGroup["sEntries"], "");

                // Check if string only contains numbers
                if (rgxNumberOnly.IsMatch(entries))
                {
                    // Then convert to string array
                    string[] entriesSplitted = entries.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    if (entriesSplitted.Length > 0)
                    {
                        // Finally add content to variable
                        foreach (String entry in entriesSplitted)
                         {
                            cluster.ParameterIds.Add(Convert.ToUInt32(entry));
                         }
                    }
                    else
                    {
                        throw new Exception(cluster.Label + ": Number of group entries is zero");
                    }
                }
                else
                {
                    throw new Exception(cluster.Label + ": group has wrong entries definition");
                }

                return cluster;
            }
            catch (Exception ex)
            {
                LogHelper.log.Error(ex.Message, ex);
                return null;
            }
        }
    }
}
