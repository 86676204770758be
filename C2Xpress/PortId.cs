/// <summary>
/// Pairs a serial number with a port number as one value.
/// </summary>
internal struct PortId
{
    public long Serial;
    public int Port;

    public PortId(long serial, int port)
    {
        Serial = serial;
        Port = port;
    }
}
