namespace NativeInterop
{
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size=4)]
    [global::System.Runtime.CompilerServices.NativeCppClassAttribute()]
    public unsafe struct NativeStringHandle
    {
        
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public static void AssignFrom(NativeStringHandle* target, NativeStringHandle* source)
        {
            // The stored pointer addresses the text, which sits 16 bytes after its header.
            CStringData* data = Module1.ky((CStringData*)(*(byte**)source - 16));
            *(byte**)target = (byte*)data + 16;
        }
        
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        public static void Release(NativeStringHandle* handle)
        {
            Module1.kw(((ab*)handle));
        }
    }
}
