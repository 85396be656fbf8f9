/*
 * Parses one derive-cluster record into a Cluster with its label, derived function and define
 * names, and a list of parameter ids; unlike a check cluster, it reads no cluster id. Every
 * exception, including a missing sLabel or sEntries key, is logged as an error and gives null.
 */
using JALDETO.Metamodel.Parameter;
using log4net;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TwoWireTools
{
    public static class DeriveClusterExt
    {
        /// <summary>
        /// Create factory for purpose of parsing DD sources into a metamodel
        /// </summary>
        public static Cluster Create(
            Dictionary<string, string> parsedDeriveCluster)
        {
            try
            {
                Cluster cluster = new Cluster();

                // Validate string (permitted chars only)
                Regex rgxClusterLabel = new Regex(@"^[a-zA-Z0-9_]+$");
                Regex rgxNumberOnly = new Regex(@"^[0-9\s,]+$");
                // Matches CRLF, a lone CR or a lone LF, so the entries may span several source
                // lines and are joined before the checks.
                Regex regex = new Regex(@"\r\n?|\n");

                //Set and check cluster label
                if (rgxClusterLabel.IsMatch(parsedDeriveCluster["sLabel"]))
                {
                    cluster.Label = parsedDeriveCluster["sLabel"];
                    // Example: label "Speed" gives function vDmDrvClusterSpeed and define
                    // DM_DRVCLUSTER_SPEED.
                    cluster.Function = "vDmDrvCluster" + cluster.Label;
                    cluster.LabelSourceDef = "DM_DRVCLUSTER_" + cluster.Label.ToUpper();
                }
                else
                {
                    throw new Exception(parsedDeriveCluster["sLabel"] + ": Derive cluster label is missing or contains non-permitted characters");
                }

                // Now collect whole string into a list of ids
                string entries = regex.Replace(parsedDeriveCluster["sEntries"], "");

                // Check if string only contains numbers
                if (rgxNumberOnly.IsMatch(entries))
                {
                    // Then convert to string array
                    string[] entriesSplitted = entries.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // Text made only of separators, such as " , ,", passes the digit pattern but
                    // splits into no entries and is rejected here as zero entries.
                    if (entriesSplitted.Length > 0)
                    {
                        // Finally add content to variable
                        foreach (String entry in entriesSplitted)
                         {
                            // Convert.ToUInt32 accepts whitespace around a number but not inside
                            // it. A tab between two digits passes the pattern but is not a split
                            // character, so the conversion throws and the cluster becomes null.
                            cluster.ParameterIds.Add(Convert.ToUInt32(entry));
                         }
                    }
                    else
                    {
                        throw new Exception(cluster.Label + ": Number of derive cluster entries is zero");
                    }
                }
                else
                {
                    throw new Exception(cluster.Label + ": Derive cluster has wrong entries definition");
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
