namespace TwoWireTools
{
using System;
using System.Collections.Generic;

    /// <summary>
    /// Describes one HMI entry with its menu reference and element reference as a unique identifier
    /// </summary>
    public class HmiEntry
    {
        /// <summary>
        /// Indicator children constructor has quit with success
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Unique menu element identifier
        /// </summary>
        public string summary { get; private set; } = string.Empty;

        /// <summary>
        /// Reference to menu
        /// </summary>
        public string menuReference { get; private set; } = string.Empty;

        /// <summary>
        /// Unique menu element identifier
        /// </summary>
        public uint elementReference { get; private set; }

        /// <summary>
        /// Type of menu element. Can be "List Text", "Editable", "Action", "Information" etc. 
        /// </summary>
        public string type { get; private set; } = string.Empty;

        /// <summary>
        /// Menu level of the element
        /// </summary>
        public byte menuLevel { get; private set; }

        /// <summary>
        /// Possible description for unique identifier
        /// </summary>
        public string menuText { get; private set; } = string.Empty;


        public HmiEntry(Dictionary<string, string> parsedHmiEntry)
        {

            try
            {

                this.summary = parsedHmiEntry["Summary"];
                this.menuReference = parsedHmiEntry["Menu Reference"];
                this.elementReference = uint.Parse(parsedHmiEntry["HMI Element-Reference"]);
                this.type = parsedHmiEntry["Type"];

                for (byte i = 0; i < 6; i++)
                {

                    var menutext = parsedHmiEntry["Menutext & -level " + i];

                    if (!string.IsNullOrEmpty(menutext))
                    {
                        this.menuText = menutext;
                        this.menuLevel = i;
                    }
                }

                this.IsValid = true;
            }
            catch (Exception exception)
            {
                this.IsValid = false;
                LogHelper.log.Error(exception.Message, exception);
            }
        }
    }
}
