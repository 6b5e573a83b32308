// Stand-in for the native register manager and the licence server behind it, which can't be had
// here. The stand-in licence server always refuses: no code is ever accepted.
using System.Runtime.InteropServices;
using DllWrapper.Register;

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

    /// <summary>
    /// Refuses every registration: an email with no '@' is invalid, any other gets an invalid code.
    /// </summary>
    public static void Register(IRegisterManager* manager, char* email, char* code)
    {
        RegisterResult result = new string(email).Contains('@')
            ? RegisterResult.REGISTER_RESULT_CODE_INVALID
            : RegisterResult.REGISTER_RESULT_EMAI_LINVALID;
        RegisterWrapperSingleton.Instance().OnCheckRegisterValidChanged((int)result);
    }
}
