namespace TwoWireTools
{
    public class ParsedEventGroup
    {
        // The name of the event
        public string sEventName { get; private set; }

        // The configuration in which is event appears
        public string sConfiguration { get; private set; }

        // Relevance of the event
        public string sNamurRelevance { get; private set; }

        // Fixed level defined by NAMUR
        public string sNamurGroupsFixedLevel { get; private set; }

        // Configurable NAMUR level
        public string sNamurGroupsConfigurableLevel { get; private set; }

        // In which NAMUR group does this event belong
        public string sGroupNr { get; private set; }

        // The event's identifier within its NAMUR group
        public string sEventNr { get; private set; }

        /*
         * The constructor
         */
        public ParsedEventGroup(
            string sEventName,
            string sConfiguration,
            string sNamurRelevance,
            string sNamurGroupsFixedLevel,
            string sNamurGroupsConfigurableLevel,
            string sGroupNr,
            string sEventNr)
        {
            this.sEventName = sEventName;
            this.sConfiguration = sConfiguration;
            this.sNamurRelevance = sNamurRelevance;
            this.sNamurGroupsFixedLevel = sNamurGroupsFixedLevel;
            this.sNamurGroupsConfigurableLevel = sNamurGroupsConfigurableLevel;
            this.sGroupNr = sGroupNr;
            this.sEventNr = sEventNr;
        }
    }
}
