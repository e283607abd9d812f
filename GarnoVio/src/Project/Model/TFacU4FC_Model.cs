/*
 * Holds a single string, numf, which stays null until a caller assigns it.
 */
namespace GarnoVio.Project.Model {
  public class TFacU4FC_Model {

    string _numf;

    public TFacU4FC_Model () {
    }

    public string numf {
      get {
        return this._numf;
      }
      set {
        this._numf = value;
      }
    }

    ~TFacU4FC_Model () {
    }

  }
}
