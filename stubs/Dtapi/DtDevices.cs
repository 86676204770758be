// Stand-in for the device enumeration of the maker's device library (Dtapi), which is not
// available. It reports one simulated RF modulator output port and no real hardware.
namespace Dtapi
{
    public class DtModPort
    {
        public long Serial;
        public int Port;
        public string Name;
        public double FreqMinMHz, FreqMaxMHz, LevelMinDbm, LevelMaxDbm;
    }

    public static class DtDevices
    {
        public static DtModPort[] GetModulatorPorts()
        {
            DtModPort port = new DtModPort();
            port.Serial = 1;
            port.Port = 1;
            port.Name = "Simulated RF output 1";
            port.FreqMinMHz = 47.0;
            port.FreqMaxMHz = 862.0;
            port.LevelMinDbm = -31.5;
            port.LevelMaxDbm = 0.0;
            return new DtModPort[] { port };
        }
    }
}
