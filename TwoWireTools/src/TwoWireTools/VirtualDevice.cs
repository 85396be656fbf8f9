/*
 * Wraps a native library as a device simulator. The constructor loads the library from the given
 * path, throws if the handle is zero, and binds each named export to a Cdecl delegate field
 * through Native.GetDelegate. Callers drive the device through those fields, such as Init, Tick,
 * PressKey and GdcRequest. The finalizer releases the library, after which the delegates must not
 * be called. BinaryGdcTelegram is the fixed-layout struct that GdcRequest takes by value and
 * returns through an out parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace TwoWireTools
{
  public class VirtualDevice
  {
    public IntPtr dllhandle = IntPtr.Zero;

    public VirtualDevice(String pathToDatabase)
    {
      dllhandle = Native.LoadLibrary(pathToDatabase);

      if (dllhandle == IntPtr.Zero)
      {
        throw new Exception("Cannot access " + pathToDatabase);
      }

      Init = Native.GetDelegate<InitDelegate>(dllhandle, "Init");
      GdcRequest = Native.GetDelegate<GdcRequestDelegate>(dllhandle, "GdcRequest");
      GetDisplayFramebuffer = Native.GetDelegate<GetDisplayFramebufferDelegate>(dllhandle, "GetDisplayFramebuffer");
      PressKey = Native.GetDelegate<PressKeyDelegate>(dllhandle, "PressKey");
      Tick = Native.GetDelegate<TickDelegate>(dllhandle, "Tick");
      SetRequesterId = Native.GetDelegate<SetRequesterIdDelegate>(dllhandle, "SetRequesterId");
      GetRequesterId = Native.GetDelegate<GetRequesterIdDelegate>(dllhandle, "GetRequesterId");
      GetDvMinMax = Native.GetDelegate<GetDvMinMaxDelegate>(dllhandle, "GetDvMinMax");
      SetDvCyclic = Native.GetDelegate<SetDvCyclicDelegate>(dllhandle, "SetDvCyclic");
      SetDvEnum = Native.GetDelegate<SetDvEnumDelegate>(dllhandle, "SetDvEnum");
      GetHmiDvSelection = Native.GetDelegate<GetHmiDvSelectionDelegate>(dllhandle, "GetHmiDvSelection");
    }

    ~VirtualDevice()
    {
      Native.FreeLibrary(dllhandle);
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void InitDelegate();
    public InitDelegate Init;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void GdcRequestDelegate(BinaryGdcTelegram gdcRequest, out BinaryGdcTelegram gdcResponse);
    public GdcRequestDelegate GdcRequest;

    /// <summary>
    /// The caller supplies the unmanaged buffer as an IntPtr, and the library reports the written
    /// size through the out parameter.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void GetDisplayFramebufferDelegate(IntPtr displayFramebuffer, out int displayFrameBufferSize);
    public GetDisplayFramebufferDelegate GetDisplayFramebuffer;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void PressKeyDelegate(int key);
    public PressKeyDelegate PressKey;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void TickDelegate();
    public TickDelegate Tick;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void SetRequesterIdDelegate(byte requesterId);
    public SetRequesterIdDelegate SetRequesterId;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate byte GetRequesterIdDelegate();
    public GetRequesterIdDelegate GetRequesterId;

    /// <summary>
    /// The bool result uses the default marshalling of a 4-byte Win32 BOOL; min and max come back
    /// through out parameters.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate bool GetDvMinMaxDelegate(int dvEnumIndex, out float min, out float max);
    public GetDvMinMaxDelegate GetDvMinMax;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void SetDvCyclicDelegate(int dvCyclicIndex, float value);
    public SetDvCyclicDelegate SetDvCyclic;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void SetDvEnumDelegate(int dvEnumIndex, float value);
    public SetDvEnumDelegate SetDvEnum;

    /// <summary>
    /// Returns six indices at once, three per page, through out parameters.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void GetHmiDvSelectionDelegate(out int page1_1st, out int page1_2nd, out int page1_3rd, out int page2_1st, out int page2_2nd, out int page2_3rd);
    public GetHmiDvSelectionDelegate GetHmiDvSelection;

    public struct BinaryGdcTelegram
    {
      public int objId;
      public int sub;
      public int ctrl;
      public int payloadLength;
      /// <summary>
      /// Marshalled inline as exactly 128 single bytes after the four ints, which gives the native
      /// struct a fixed size; payloadLength is a separate field.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.U1)]
      public byte[] payload;
    }
  }
}
