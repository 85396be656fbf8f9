namespace TwoWireTools
{
    public class ParsedInternalEvent
    {
        // The name of the event
        public string sEventName { get; private set; }

        // The configuration in which is event appears
        public string sConfiguration { get; private set; }

        // The symbolic name of the event
        public string sSymbolGlobal { get; private set; }

        // The update mode
        public string sUpdateMode { get; private set; }

        // The MCU that produces the event
        public string sProducerMcu { get; private set; }

        // The component that produces the event
        public string sProducerComponent { get; private set; }

        // The local symbolic name of the event
        public string sSymbolLocal { get; private set; }

        // A short description of the event
        public string sDescription { get; private set; }

        // Indicates whether the event is stored persisted or not
        public string sPersistentStorage { get; private set; }

        // A single event can be map to multiple physical event. This field define these
        // multiple mapping
        public string sSingleEventMapping { get; private set; }

        // Relevance of the event
        public string sNamurRelevance { get; private set; }

        // Fixed level defined by NAMUR
        public string sNamurGroupsFixedLevel { get; private set; }

        // Configurable NAMUR level
        public string sNamurGroupsConfigurableLevel { get; private set; }

        // A message indicating the cause of the event. Used in the HMI in MT and ST.
        public string sDisplayMessage { get; private set; }

        // In which NAMUR group does this event belong
        public string sGroupNr { get; private set; }

        // The event's identifier within its NAMUR group
        public string sEventNr { get; private set; }
        
        /*
         * The constructor
         */
        public ParsedInternalEvent(
            string sEventName, 
            string sConfiguration, 
            string sSymbolGlobal, 
            string sUpdateMode, 
            string sProducerMcu, 
            string sProducerComponent, 
            string sSymbolLocal, 
            string sDescription, 
            string sPersistentStorage, 
            string sSingleEventMapping, 
            string sNamurRelevance, 
            string sNamurGroupsFixedLevel, 
            string sNamurGroupsConfigurableLevel, 
            string sDisplayMessage, 
            string sGroupNr,
            string sEventNr )
        {
            this.sEventName = sEventName;
            this.sConfiguration = sConfiguration;
            this.sSymbolGlobal = sSymbolGlobal;
            this.sUpdateMode = sUpdateMode;
            this.sProducerMcu = sProducerMcu;
            this.sProducerComponent = sProducerComponent;
            this.sSymbolLocal = sSymbolLocal;
            this.sDescription = sDescription;
            this.sPersistentStorage = sPersistentStorage;
            this.sSingleEventMapping = sSingleEventMapping;
            this.sNamurRelevance = sNamurRelevance;
            this.sNamurGroupsFixedLevel = sNamurGroupsFixedLevel;
            this.sNamurGroupsConfigurableLevel = sNamurGroupsConfigurableLevel;
            this.sDisplayMessage = sDisplayMessage;
            this.sGroupNr = sGroupNr;
            this.sEventNr = sEventNr;
        }
    }
}
