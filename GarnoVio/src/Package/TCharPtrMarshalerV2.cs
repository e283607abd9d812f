/*
 * Custom marshaler that turns a pointer to a native null-terminated ANSI string into a managed
 * string, with the runtime fetching one shared instance through GetInstance. A zero pointer yields
 * null, and neither cleanup method frees or changes native memory.
 */
using System;
using System.Runtime.InteropServices;


namespace GarnoVio.Package
{
    public sealed class TCharPtrMarshalerV2 : ICustomMarshaler
    {
        private static readonly TCharPtrMarshalerV2 TCPMInstance = new TCharPtrMarshalerV2();

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return null;
            int Size = Marshal.PtrToStringAnsi(pNativeData).Length;
            byte[] buffer = new byte[Size];
            Marshal.Copy(pNativeData, buffer, 0, Size);
            return Marshal.PtrToStringAnsi(pNativeData);
        }

        public IntPtr MarshalManagedToNative(object oManagedObj)
        {
            return IntPtr.Zero;
        }

        public int GetNativeDataSize()
        {
            return IntPtr.Size;
        }

        /// <summary>
        /// The cookie is ignored, so every use of this marshaler shares TCPMInstance.
        /// </summary>
        public static ICustomMarshaler GetInstance(string sCookie)
        {
            return TCPMInstance;
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }

        public void CleanUpManagedData(object oManagedObj)
        {
        }
    }

}
