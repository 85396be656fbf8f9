/*
 * Protobuf enum of result codes for the GDC adapter protocol. OriginalName keeps each proto name
 * for reflection. Ok is 0, so an unset status reads as Ok rather than as an error.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace JALDETO.Protocol.GdcAdapter {

    #region Enums
    public enum Status {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("OK")] Ok = 0,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("UNEXPECTED_ERROR")] UnexpectedError = 1,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("REQUEST_TIMEOUT")] RequestTimeout = 2,
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Auto generated code.")]
      [pbr::OriginalName("RESPONSE_TIMEOUT")] ResponseTimeout = 3,
    }

    #endregion

}
