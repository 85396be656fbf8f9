/*
 * Builds one checked Block from a parsed DD record, its owning Component and the map of system
 * nodes, or logs the problem and returns null. Create checks the name, maps the type text to a
 * BlockType, and turns the comma-separated node fields into label sets through
 * ConvertToMcuHashSet. It then enforces the node-count, master-origin and NVRAM-deployment rules.
 * Each rule fails by throwing DebugException or ErrorException, which Create catches and logs at
 * debug or error level. The component's Id must already be set, because the block copies it into
 * ComponentId.
 */
using Google.Protobuf.Collections;
using JALDETO.Metamodel.Component;
using JALDETO.Metamodel.Enum;
using JALDETO.Metamodel.System;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TwoWireTools
{
    public static class BlockExt 
    {
        /// <summary>
        /// Create factory for purpose of parsing DD sources into a metamodel
        /// </summary>
        public static Block Create(
            uint id, 
            Dictionary<string, string> parsedBlock, 
            Component component,
            MapField<string, SystemNode> systemNodes)
        {
            // parsedBlock must hold the keys sName, sType, sAccess, sDeploy, sOrigin and
            // sActivationFunc. Only DebugException and ErrorException are turned into a logged
            // null here.
            try
            {
                Block block = new Block();

                // Validate string (permitted chars only)
                Regex rgxBlockLabel = new Regex(@"^[a-zA-Z0-9_]+$");

                // Check and assign block name
                if (string.IsNullOrEmpty(parsedBlock["sName"]))
                {
                    throw new DebugException("Block label is missing");
                }
                else if (!rgxBlockLabel.IsMatch(parsedBlock["sName"]))
                {
                    throw new ErrorException("Block label " + parsedBlock["sName"] + " contains non-permitted characters");
                }

                // Copy data to metamodel
                block.Id = id;
                // ComponentExt.Update finds a component's blocks by this field, so it must equal
                // the owning component's Id.
                block.ComponentId = component.Id;

                // The match ignores case, so "GPD" and "gpd" both give BlockType.Gpd; any other
                // text is an error.
                switch (parsedBlock["sType"].ToLower())
                {
                    case "gpd":
                        block.Type = BlockType.Gpd;
                        break;
                    case "lpd":
                        block.Type = BlockType.Lpd;
                        break;
                    case "gdd":
                        block.Type = BlockType.Gdd;
                        break;
                    case "lfd":
                        block.Type = BlockType.Lfd;
                        break;
                    default:
                        throw new ErrorException("The type " + parsedBlock["sType"] + " of block "
                            + parsedBlock["sName"] + " is unknown");
                }

                // An empty field gives no labels. The checks below reject that for access, deploy
                // and origin, but not for activation.
                block.Access.Add(ConvertToMcuHashSet(parsedBlock["sAccess"]));
                block.Deploy.Add(ConvertToMcuHashSet(parsedBlock["sDeploy"]));
                block.Origin.Add(ConvertToMcuHashSet(parsedBlock["sOrigin"]));
                block.Activation.Add(ConvertToMcuHashSet(parsedBlock["sActivationFunc"]));

                if (block.Access.Count() == 0)
                    throw new ErrorException("Block " + block.Type + component.LabelShort + " needs to have at least one access node");
                if (block.Deploy.Count() == 0)
                    throw new ErrorException("Block " + block.Type + component.LabelShort + " needs to have at least one deploy node");
                // Example: sOrigin "M1,M2" gives two labels and fails, while "M1,M1" collapses to
                // one label and passes.
                if (block.Origin.Count() != 1)
                    throw new ErrorException("Block " + block.Type + component.LabelShort + " needs to have exactly one origin node");

                // The origin node of a Gpd block has to be the master node
                if (block.Type == BlockType.Gpd)
                {
                    // At least one node must have IsDmMaster set; the first such node in the map's
                    // enumeration order is taken as the master.
                    if (block.Origin.First() != systemNodes.Values.Where(x => x.IsDmMaster).First().LabelShort)
                        throw new ErrorException("The origin node of block " + block.Type + component.LabelShort 
                            + " needs to be the master node ("+ systemNodes.Values.Where(x => x.IsDmMaster).First().LabelShort + ")");
                }

                foreach (SystemNode systemNode in systemNodes.Values)
                {
                    // Example: node A has NvramCount 2 and node B has 0. A Gpd or Lpd block
                    // deployed only on B fails at A, and one deployed on A passes; Gdd and Lfd
                    // blocks skip this rule.
                    if (block.Type == BlockType.Gpd || block.Type == BlockType.Lpd)
                    {
                        //If block has parameters on a slave node, block must be deployed there
                        if (systemNode.NvramCount > 0 && !block.Deploy.Contains(systemNode.LabelShort))
                        {
                            throw new ErrorException("Block " + block.Type + component.LabelShort + " must be deployed on every node with NVRAM");
                        }
                    }
                }

                return block;
            }
            catch (DebugException ex)
            {
                LogHelper.log.Debug(ex.Message, ex);
                return null;
            }
            catch (ErrorException ex)
            {
                LogHelper.log.Error(ex.Message, ex);
                return null;
            }
        }

        private static HashSet<string> ConvertToMcuHashSet(string sMcuSet)
        {
            // Validate string (permitted chars only)
            Regex rgxMcuLabel = new Regex(@"^[a-zA-Z0-9_]+$");

            HashSet<string> mcuLabels = new HashSet<string>();
            // RemoveEmptyEntries drops only zero-length pieces. So "A,,B" gives A and B, but "A,
            // ,B" keeps " ", which trims to an empty string, fails the pattern and throws.
            string[] mcus = sMcuSet.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (String mcu in mcus)
            {
                if (rgxMcuLabel.IsMatch(mcu.Trim()))
                {
                    // Labels are stored trimmed in a set, so " A" and "A,A" each count once.
                    mcuLabels.Add(mcu.Trim());
                }
                else
                {
                    throw new ErrorException("MCU label is missing or contains non-permitted characters");
                }
            }
            return mcuLabels;
        }
    }
}
