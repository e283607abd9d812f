/*
 * Lists port operation states; OK is an alias sharing Ready's value, 2.
 */
using GarnoVio.Package.DAL;
using System.IO.Ports;
using GarnoVio.Package.UTIL;

namespace GarnoVio.Package.Port
{
    public enum TTypeOpcPort { None = 0, Wait = 1, Ready = 2, Error = 3, ReadyForWeight = 4, PortWriting = 5, PortWrite = 6, PortRead = 7, OK = Ready }
}
