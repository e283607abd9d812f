/*
 * Carries three integers as a mutable holder; each property passes straight through to its backing
 * field, unchecked, defaulting to zero.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class Maxst
    {

        private int _item;
        private int _rs;
        private int _com;
        public int Item { get => _item; set => _item = value; }
        public int RS { get => _rs; set => _rs = value; }
        public int Com { get => _com; set => _com = value; }

        ~Maxst()
        {
        }
    }
}
