/*
 * Holds a list of integer ids as one model object.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class CommandList
    {
        public List<int> id { get; set; }
    }
}
