/*
 * Protobuf enum that tags which bus or device protocol a message belongs to. OriginalName keeps
 * the proto spelling for reflection. The numbers are the values written on the wire, so changing
 * one would misread messages encoded with the old number.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace JALDETO.Protocol {

    #region Enums
    /// <summary>
    /// Apart from Generic 0 and Configuration 1, the values step by ten. Code must not assume the
    /// numbers are consecutive: for example, casting 2 to ProtocolID gives a value that matches no
    /// named member.
    /// </summary>
    public enum ProtocolID {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("GENERIC")] Generic = 0,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("CONFIGURATION")] Configuration = 1,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("DISPLAY")] Display = 10,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("GDC_ADAPTER")] GdcAdapter = 20,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("MODBUS")] Modbus = 30,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("HART")] Hart = 40,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("PROFIBUS_SOFTING_API")] ProfibusSoftingApi = 50,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("FOUNDATION_FIELDBUS")] FoundationFieldbus = 60,
    }

  #endregion

}
