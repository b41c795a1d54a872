/*
 * Wraps a 4-byte pointer to native string characters whose reference-counted header sits 16 bytes
 * before them; both methods hand that header to CStringRuntime.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeInterop
{
    [StructLayout(LayoutKind.Sequential, Size=4)]
    [NativeCppClass]
    public unsafe struct NativeStringHandle
    {
        
        [SpecialName]
        public static void AssignFrom(NativeStringHandle* target, NativeStringHandle* source)
        {
            // Steps back 16 bytes to the source's header, then stores the returned header plus 16
            // so the target also points at characters.
            CStringData* data = CStringRuntime.AddRef((CStringData*)(*(byte**)source - 16));
            *(byte**)target = (byte*)data + 16;
        }
        
        [SpecialName]
        public static void Release(NativeStringHandle* handle)
        {
            CStringRuntime.Release((CString*)handle);
        }
    }
}
