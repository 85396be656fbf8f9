namespace TwoWireTools
{
    // enumeration of handeled telegram types - all activ communications with 2Wire devices are done using
    // native types of the various communication systems. The 2WireGDC tools however use a unified telegram
    // format to simplify usage and make application more independent of the concrete media. 
    public enum GdcTelegramType
    {
        TELEGRAM_ERROR = -1,
        TELEGRAM_FLOAT_TIMESTAMP = 0,     // FLOAT_TIMESTAMP is the standard 2-Wire cyclic telegram
        TELEGRAM_FLOAT = 1,               // FLOAT is a port of FLOAT_TIMESTAMP without a timestamp
        TELEGRAM_DOUBLE = 2,              // DOUBLE allows to handle 32 Bit integer or bitpattern values with good accuracy
        TELEGRAM_LONG_STATUS = 3,           // ENTPRELL_ZAEHLER ...  or the status of a threshold value
        TELEGRAM_CONTROL = 4,
        TELEGRAM_ACYCLIC_REQUEST = 5,       // is any acyclic request
        TELEGRAM_ACYCLIC_RESPONSE = 6,      // is any acyclic response
        TELEGRAM_BROADCAST = 7,             // is any broadcast telegram
        ACYCLIC_RESPONSE_BULK = 8
    }
}
