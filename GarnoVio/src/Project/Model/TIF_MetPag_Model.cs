/*
 * Pairs a MetPag string with a decimal Monto, and TIF_Fac_Model keeps these in LisMetPag. Monto
 * starts at 0 and MetPag starts null.
 */
namespace GarnoVio.Project.Model {
  public class TIF_MetPag_Model {

    string _metPag;
    decimal _monto;

    public TIF_MetPag_Model () {
    }

    public string MetPag {
      get {
        return this._metPag;
      }
      set {
        this._metPag = value;
      }
    }

    public decimal Monto {
      get {
        return this._monto;
      }
      set {
        this._monto = value;
      }
    }

    ~TIF_MetPag_Model () {
    }

  }
}
