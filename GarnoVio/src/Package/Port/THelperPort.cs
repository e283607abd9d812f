using GarnoVio.Package.Port;

namespace GarnoVio.Package.Port
{
    /// <summary>
    /// Holds one shared GarnoVioPort reachable from anywhere through a static field.
    /// </summary>
    public class THelperPort
    {
        public static GarnoVioPort GGarnoVioPort;

        public THelperPort()
        {
        }
    }
}
