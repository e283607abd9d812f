/*
 * Carries a text message paired with a 64-bit numeric identifier.
 */
using System;

namespace GarnoVio.PerPelvavexPos.Model
{
    public class MessageTran 
    {
        public string message { get; set; }
        public Int64 id { get; set; }
    }
}
