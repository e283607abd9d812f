/*
 * Holds a NumFact string, a Fecha date and a Serial string, and TIF_Fac_Model embeds one of these
 * in each instance through its Dev property. Fecha stays DateTime.MinValue until it is set.
 */
using System;

namespace GarnoVio.Project.Model {
  public class TIF_FacDev_Model {

    string _numFact;
    DateTime _fecha;
    string _serial;

    public TIF_FacDev_Model () {
    }

    public string NumFact {
      get {
        return this._numFact;
      }
      set {
        this._numFact = value;
      }
    }

    public DateTime Fecha {
      get {
        return this._fecha;
      }
      set {
        this._fecha = value;
      }
    }

    public string Serial {
      get {
        return this._serial;
      }
      set {
        this._serial = value;
      }
    }

    ~TIF_FacDev_Model () {
    }

  }
}
