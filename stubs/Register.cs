// Stand-in for the native register manager and the licence server behind it, which can't be had
// here.
using System.Runtime.InteropServices;

public struct IRegisterManager
{
    public int m_unused;
}

internal static unsafe partial class Module1
{
    public static IRegisterManager* GetRegisterObj()
    {
        return (IRegisterManager*)NativeMemory.AllocZeroed((nuint)sizeof(IRegisterManager));
    }
}
