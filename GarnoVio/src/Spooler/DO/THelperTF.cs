/*
 * Keeps one shared Tfhka instance with open counters in static fields; InitImpTF closes any
 * existing instance, swallowing errors, then zeroes the open count and clears the reference.
 */
using System.IO.Ports;
using TfhkaNet.IF;
using TfhkaNet.IF.DO;


namespace GarnoVio.Spooler.DO
{
    public static class THelperTF
    {
        public static Tfhka ImpTF = null;
        public static long Count_Open_TheFactory = 0;
        public static short Intent_Open_TheFactory = 0;
        public static void InitImpTF()
        {

                try
                {
                    if (ImpTF != null)
                    {
                        ImpTF.CloseFpCtrl();

                    }

                }
                catch
                {
                }
                // These resets run even if closing threw, so afterwards ImpTF is null and the
                // count is zero.
                Count_Open_TheFactory = 0;
                ImpTF = null;
        }
    }
}
