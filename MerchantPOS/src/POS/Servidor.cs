/*
 * Declares Servidor, an internal class with no members.
 */
using System.Net.Sockets;
using System.Net.NetworkInformation;


namespace MerchantPOS.POS
{
    class Servidor
    {

    }
}
