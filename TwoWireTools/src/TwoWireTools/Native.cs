/*
 * Loads native libraries and binds their exported functions to managed delegates through
 * kernel32's LoadLibrary, GetProcAddress and FreeLibrary, which exist only on Windows.
 */
using System;
using System.Runtime.InteropServices;

namespace TwoWireTools
{
    public class Native
    {
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// T must be a delegate type whose signature matches the export. A missing export throws,
        /// and the library must stay loaded, not yet passed to FreeLibrary, for as long as the
        /// delegate is used.
        /// </summary>
        public static T GetDelegate<T>(IntPtr dllhandle, string functionName)
        {
            IntPtr functionHandle = GetProcAddress(dllhandle, functionName);
            if (functionHandle == IntPtr.Zero)
                throw new Exception("Function handle of " + functionName + " is IntPtr.Zero");
            // Casting through object lets the generic T, which has no delegate constraint, receive
            // the delegate.
            return (T)(object)Marshal.GetDelegateForFunctionPointer(functionHandle, typeof(T));
        }
    }
}
