/*
 * Describes a menu entry and its nested child entries as a tree; subMenu starts empty rather than
 * null.
 */
using System.Collections.Generic;

namespace GarnoVio.Spooler.DTO
{
    public class TMenuSitef
    {
        public int id { get; set; }
        public string name { get; set; }
        public string method { get; set; }
        public string url { get; set; }
        public List<TMenuSitef> subMenu { get; set; } = new List<TMenuSitef>();

    }
}
