/*
 * Holds one shared Tfhka instance plus open counters, and resets it by closing any existing
 * instance before clearing the reference.
 */
namespace GarnoVio.Spooler.VE
{
    public static class THelperTF
    {
        public static TfhkaNet.IF.VE.Tfhka ImpTF;
        public static long Count_Open_TheFactory;
        public static short Intent_Open_TheFactory;

        public static void InitImpTF()
        {
            // Any exception from closing is swallowed so that the counter update and the clearing
            // of the reference still run.
            try
            {
                if (THelperTF.ImpTF != null)
                    THelperTF.ImpTF.CloseFpCtrl();
            }
            catch
            {
            }
            THelperTF.Count_Open_TheFactory = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(34377);
            THelperTF.ImpTF = null;
        }
    }
}
