namespace TwoWireTools
{
    public class ParsedNamurGroup
    {
        // The NAMUR group's index
        public string sIndex { get; private set; }

        // The NAMUR group's name
        public string sName { get; private set; }

        // The NAMUR group's name displayed in the HMI
        public string sDisplayMessageHmi { get; private set; }

        /*
         * The constructor
         */
        public ParsedNamurGroup(string sIndex, string sName, string sDisplayMessageHmi)
        {
            this.sIndex = sIndex;
            this.sName = sName;
            this.sDisplayMessageHmi = sDisplayMessageHmi;
        }
    }
}
