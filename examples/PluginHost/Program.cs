// Example host of TwoWirePlugin: does the part of the telegram-monitor program that loads the plug-in
// (that program is not part of this project). Usage: PluginHost <database .db or .zip> <telegram file>
// Each line of the telegram file: type, object, sub, control byte (hex), payload (hex, may be left out),
// and "tooltip" at the end to ask for the tooltip form as well.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using TwoWireTools;

namespace PluginHost
{
    public static class Program
    {
        static Delegate requestSequence;

        public static async Task<int> Main(string[] args)
        {
            try
            {
                TwoWireTools.TwoWirePlugin.vInit(args[0]);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
            Console.WriteLine(TwoWireTools.TwoWirePlugin.GetVersion());

            GdcWrapper.vStartMonitoring();
            foreach (string line in File.ReadAllLines(args[1]).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                IntPtr telegram = Telegram(line);
                Console.WriteLine(line + Environment.NewLine + "  " + Analyse(telegram, false));
                if (line.EndsWith("tooltip"))
                    Console.WriteLine("  " + Analyse(telegram, true).Replace(Environment.NewLine, Environment.NewLine + "  "));
                GdcWrapper.vUpdate(ref telegram);
                Marshal.FreeHGlobal(telegram);
            }
            GdcWrapper.vStopMonitoring();
            Console.WriteLine("Monitored requests: " + string.Join(", ", GdcWrapper.tGetMonitoredTelegrams().GroupBy(t => t.type).Select(g => g.Count() + " " + g.Key)));

            InitGdcWrapper();
            await Operations();
            Gdc.Instance.ReleaseAdapter();
            return 0;
        }

        /// <summary>sAnalyse's text, with the colour it set in brackets.</summary>
        public static string Analyse(IntPtr telegram, bool tooltip)
        {
            int colour = -1;
            string text = TwoWireTools.TwoWirePlugin.sAnalyse(ref telegram, tooltip, ref colour);
            return colour < 0 ? text : text + " [" + (TwoWireTools.TwoWirePlugin.GdcColorEnum)colour + "]";
        }

        /// <summary>The telegram of a line of the telegram file as the monitor hands it on: marshalled, the payload at dataOffset 6 of the raw telegram.</summary>
        public static IntPtr Telegram(string line)
        {
            string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string payload = fields.Length > 4 && fields[4] != "tooltip" ? fields[4] : "";
            GdcTelegram tGdcTelegram = new GdcTelegram { type = (GdcTelegramType)Enum.Parse(typeof(GdcTelegramType), fields[0]), objectNo = int.Parse(fields[1]), subNo = int.Parse(fields[2]),
                controlByte = Convert.ToInt32(fields[3], 16), rawData = new byte[136], dataOffset = 6, dataCount = payload.Length / 2 };
            for (int i = 0; i < tGdcTelegram.dataCount; i++)
                tGdcTelegram.rawData[tGdcTelegram.dataOffset + i] = Convert.ToByte(payload.Substring(2 * i, 2), 16);
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(GdcTelegram)));
            Marshal.StructureToPtr(tGdcTelegram, ptr, false);
            return ptr;
        }

        /// <summary>Hands GdcWrapper the request function, made from GdcWrapper's own delegate type, and readies the adapter.</summary>
        public static void InitGdcWrapper()
        {
            Type type = typeof(GdcWrapper).GetNestedType("i32RequestSequenceNetDelegate", BindingFlags.NonPublic);
            requestSequence = Delegate.CreateDelegate(type, typeof(Program).GetMethod(nameof(RequestSequence)));
            IntPtr ptr = Marshal.GetFunctionPointerForDelegate(requestSequence);
            GdcWrapper.Init(ref ptr);
            if (!Gdc.Instance.InitAdapter().Result)
                throw new Exception("GDC adapter not ready");
        }

        /// <summary>The monitor's request function: each request goes through the GDC adapter, each answer back to GdcWrapper.</summary>
        public static int RequestSequence(int iArraySize, AcyclicRequest[] atRequestSequence)
        {
            foreach (AcyclicRequest request in atRequestSequence)
            {
                AcyclicResponse response = Gdc.Instance.Request(request.type, request.objectNo, request.subNo, request.controlByte, request.data?.Take(request.dataCount).ToArray()).Result;
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AcyclicResponse)));
                Marshal.StructureToPtr(response, ptr, false);
                GdcWrapper.vReceiveResponse(ptr);
                Marshal.FreeHGlobal(ptr);
            }
            return (int)GdcEventCode.GDC_OK;
        }

        /// <summary>The DmLayer and LoggerLayer operations, once each.</summary>
        static async Task Operations()
        {
            DmMetaModelExt dm = DmLayer.dmMetaModel;
            JALDETO.Metamodel.Parameter.Parameter gain = dm.ParameterMetaModel.ParametersById[dm.ParameterMetaModel.MappingGdcToId[1002]];
            DmParameterExport export = ParameterExt.GetExport(dm, gain);
            export.bRawValue = dm.GetRawValue(gain, "2.5", null);
            Console.WriteLine("Open edit session: " + await DmLayer.boOpenEditSession());
            Console.WriteLine("Write " + export.sBlockType + export.sBlockName + "." + export.sParamName + " = 2.5: " + await DmLayer.tWriteDmParameters(new List<DmParameterExport> { export }));
            Console.WriteLine("Close edit session: " + await DmLayer.boCloseEditSession());
            foreach (DmParameterExport read in await DmLayer.tReadDmParameters(new List<JALDETO.Metamodel.Parameter.Parameter> { gain }))
                Console.WriteLine("Read " + read.sBlockType + read.sBlockName + "." + read.sParamName + ": " + read.sActualValue);

            // The stand-in device answers a read with what was written to the same object and sub: give it a log of two
            // entries (one page, sub 0 of 4491), event 2 active.
            await GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4493, 0, 193, new byte[] { 2, 0 });
            await GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4491, 0, 193, new byte[] {
                0, 0, 0x08, 1, 0xE8, 3, 0, 0, 42, 0, 0, 0, 2, 0, 0, 0,
                2, 0, 0x20, 0, 0xD0, 7, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0 });
            await GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4488, 0, 193, new byte[] { 0x20 });
            Console.WriteLine("Log history count: " + await LoggerLayer.u16GetLogHistoryCount());
            foreach (LoggerLayer.LogHistoryEntry entry in await LoggerLayer.tGetLogHistoryEntries())
                Console.WriteLine("Log history entry: " + entry);
            Console.WriteLine("Active log events: " + string.Join(", ", (await LoggerLayer.abGetActiveLogEvents()).Select(e => e.Label)));
            Console.WriteLine("Reset log history: " + await LoggerLayer.boResetLogHistory());
        }
    }
}
