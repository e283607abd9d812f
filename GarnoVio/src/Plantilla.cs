/*
 * An empty class whose constructor and finalizer do nothing; it holds no fields or state.
 */
using System.Data.SqlClient;

using System.Management;
using System.Net.NetworkInformation;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
namespace GarnoVio
{
	public class Plantilla
	{
		public Plantilla()
        {
        }
        ~Plantilla()
        {
        }
    }
}
