/*
 * Holds one string, numf, for other code to set and read; it stays null until assigned.
 */
namespace GarnoVio.Project.Model {
  public class TDevU4FC_Model {

    string _numf;

    public TDevU4FC_Model () {
    }

    public string numf {
      get {
        return this._numf;
      }
      set {
        this._numf = value;
      }
    }

    ~TDevU4FC_Model () {
    }
  }
}
