/*
 * Declares two small string holders: TStationUpdate_Model pairs a key with a value, and
 * TStationVersion_Model pairs a stationId with a version. Both start every string empty rather
 * than null, so callers can read them before assignment without a null check.
 */
namespace GarnoVio.Project.Model {
  public class TStationUpdate_Model {

    string _key = "";
    string _value = "";

    public TStationUpdate_Model () {
    }

    public string key {
      get {
        return this._key;
      }
      set {
        this._key = value;
      }
    }

    public string value {
      get {
        return this._value;
      }
      set {
        this._value = value;
      }
    }

    ~TStationUpdate_Model () {
    }
  }

  public class TStationVersion_Model {

    string _stationId = "";
    string _version = "";

    public TStationVersion_Model () {
    }

    public string stationId {
      get {
        return this._stationId;
      }
      set {
        this._stationId = value;
      }
    }

    public string version {
      get {
        return this._version;
      }
      set {
        this._version = value;
      }
    }

    ~TStationVersion_Model () {
    }
  }

  
}
