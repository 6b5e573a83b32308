// Stand-in for the native device layer, which can't be had here, and for the iOS devices behind it.
using DllWrapper.Connection;

/// <summary>
/// The native listener: whether it passes device mode changes on.
/// </summary>
public struct IConnectListener
{
    public int m_accept;
}
