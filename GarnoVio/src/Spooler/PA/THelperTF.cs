/*
 * Keeps one shared Tfhka instance in static fields; InitImpTF resets it by closing any open
 * control and clearing the reference.
 */
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Net.Sockets;
using TfhkaNet;
using TfhkaNet.IF.PA;

namespace GarnoVio.Spooler.PA
{
	public static class THelperTF
	{
		static public Tfhka ImpTF = null;
		static public long Count_Open_TheFactory = 0;
		static public short Intent_Open_TheFactory = 0;
		
		static public void InitImpTF()
		{
			// Errors while closing are ignored, so the reset still finishes.
			try{
				if(ImpTF != null)
					ImpTF.CloseFpCtrl();
			}
			catch
			{
			}
			Count_Open_TheFactory = A.ConstantDecoder.Decode(35622);
			ImpTF = null;
		} // public static void InitImpTF()
		
	} // public class THelperTF
} // namespace
