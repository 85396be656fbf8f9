// Stands in for the field device behind the HART modem and the MQTT gateway (see Device.cs, Hart.cs).
// DeviceStandIn --hart <pty>        answers HART frames on the device end of a socat pty pair
using System;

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
            Console.Error.WriteLine("usage: DeviceStandIn --hart <pty>");
            return 1;
        }
    }
}
