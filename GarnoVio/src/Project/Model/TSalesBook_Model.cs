/*
 * Holds two strings, TipoFac and NumeroD, and two integers, TipoCli and Grupo, with no checks on
 * the values. The strings start null and the integers start at 0 until assigned.
 */
namespace GarnoVio.Project.Model {
  public class TSalesBook_Model {

    string _tipoFac;
    string _numeroD;
    int _tipoCli;
    int _grupo;

    public TSalesBook_Model () {
    }

    public string TipoFac {
      get {
        return this._tipoFac;
      }
      set {
        this._tipoFac = value;
      }
    }

    public string NumeroD {
      get {
        return this._numeroD;
      }
      set {
        this._numeroD = value;
      }
    }

    public int TipoCli {
      get {
        return this._tipoCli;
      }
      set {
        this._tipoCli = value;
      }
    }

    public int Grupo {
      get {
        return this._grupo;
      }
      set {
        this._grupo = value;
      }
    }

    ~TSalesBook_Model () {
    }

  }
}
