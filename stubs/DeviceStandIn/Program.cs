// Stands in for the field device behind the HART modem and the MQTT gateway (see Device.cs, Hart.cs, Gateway.cs).
// DeviceStandIn --hart <pty>                        answers HART frames on the device end of a socat pty pair
// DeviceStandIn --mqtt <host[:port]> [<device id>]  answers the raw-interface and KDN topics on the broker
using System;
using System.Threading;

namespace DeviceStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "--hart")
            {
                var hart = new Hart(args[1]);
                Console.WriteLine("DeviceStandIn ready");
                hart.Run();
                return 0;
            }
            if ((args.Length == 2 || args.Length == 3) && args[0] == "--mqtt")
            {
                new Gateway(args[1], args.Length == 3 ? args[2] : "StandInDevice");
                Console.WriteLine("DeviceStandIn ready");
                Thread.Sleep(Timeout.Infinite);
                return 0;
            }
            Console.Error.WriteLine("usage: DeviceStandIn --hart <pty> | --mqtt <host[:port]> [<device id>]");
            return 1;
        }
    }
}
