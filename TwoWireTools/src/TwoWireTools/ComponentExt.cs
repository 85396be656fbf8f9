/*
 * Creates Components from parsed DD records and later links each one to its blocks. Create checks
 * the name and uses it for both labels. Update must run after the blocks exist, because it fills
 * BlockIds from the blocks whose ComponentId matches.
 */
using Google.Protobuf.Collections;
using JALDETO.Metamodel.Component;
using JALDETO.Metamodel.Enum;
using JALDETO.Metamodel.Parameter;
using log4net;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TwoWireTools;

namespace TwoWireTools
{
    public static class ComponentExt 
    {
        /// <summary>
        /// Create factory for purpose of parsing DD sources into a metamodel
        /// </summary>
        public static Component Create(uint id, Dictionary<string, string> parsedBlock)
        {
            // As in BlockExt.Create, a missing name is logged at debug level and a bad name at
            // error level; both return null.
            try
            {
                Component component = new Component();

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
                component.Id = id;
                component.LabelShort = parsedBlock["sName"];
                // The long label is set to the same text as the short label.
                component.LabelLong = parsedBlock["sName"];
        
                return component;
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

        public static bool Update(
            ref Component component,
            MapField<uint, Block> blocksById)
        {
            // A ref parameter cannot be captured in a lambda, so the Where filter reads this local
            // copy of the same reference.
            Component componentTemp = component;
            // Copy block list to component
            component.BlockIds.Add(
                    blocksById.Values.Where(x => (x.ComponentId == componentTemp.Id)).Select(x => x.Id));

            return true;
        }
    }
}
