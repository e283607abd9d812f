/*
 * Maps one row of the SQLite table station through sqlite-net attributes. A row holds the station
 * id, the license, per-category update timestamps, counter settings with three prefixes, an
 * assignment date and a key. Strings start empty and every date starts at the creation time, so a
 * fresh instance holds no null in them. ValidMacAddress first runs GetKey, which rewrites key in
 * place, and then checks the result through THelperApp.
 */
using System;

namespace GarnoVio.Project.Model {

  [SQLite.Table ("station")]
  public class TStation_Model {

    int _corrValue;
    int _corrLen;
    int _corrDesde;
    int _corrHasta;
    string _stationId = "";
    string _license = "";

    /// <summary>
    /// These are nullable so a stored row may carry no date, but each one defaults to DateTime.Now,
    /// so a new instance carries the local time at which it was constructed.
    /// </summary>
    DateTime? _updateDateLight = DateTime.Now;
    DateTime? _updateDateMedium = DateTime.Now;
    DateTime? _updateDateClient = DateTime.Now;
    DateTime? _updateDateItem = DateTime.Now;
    DateTime? _updateDateFormula = DateTime.Now;

    string _corrPref1 = "";
		string _corrPref2 = "";
		string _corrPref3 = "";

    DateTime _dateAssign = DateTime.Now;
    string _key = "";
    public TStation_Model () {
    }

    /// <summary>
    /// The property is named stationId but the column is named station, so raw SQL against the
    /// table must use station, and the named index speeds lookups by it.
    /// </summary>
    [SQLite.Indexed (Name = "Idx_TStation_Model_stationId"), SQLite.Column ("station")]
    public string stationId {
      get {
        return this._stationId;
      }
      set {
        this._stationId = value;
      }
    }

    [SQLite.Indexed (Name = "Idx_TStation_Model_license")]
    public string license {
      get {
        return this._license;
      }
      set {
        this._license = value;
      }
    }


    public DateTime? updateDateLight {
			get {
				return this._updateDateLight;
			}
			set {
				this._updateDateLight = value;
			}
		}

    public DateTime? updateDateMedium {
			get {
				return this._updateDateMedium;
			}
			set {
				this._updateDateMedium = value;
			}
		}

    public DateTime? updateDateClient {
			get {
				return this._updateDateClient;
			}
			set {
				this._updateDateClient = value;
			}
		}

    public DateTime? updateDateItem {
			get {
				return this._updateDateItem;
			}
			set {
				this._updateDateItem = value;
			}
		}

    public DateTime? updateDateFormula {
			get {
				return this._updateDateFormula;
			}
			set {
				this._updateDateFormula = value;
			}
		}

    public int corrValue {
      get {
        return this._corrValue;
      }
      set {
        this._corrValue = value;
      }
    }

    public int corrLen {
      get {
        return this._corrLen;
      }
      set {
        this._corrLen = value;
      }
    }
    public int corrDesde {
      get {
        return this._corrDesde;
      }
      set {
        this._corrDesde = value;
      }
    }
    public int corrHasta {
      get {
        return this._corrHasta;
      }
      set {
        this._corrHasta = value;
      }
    }
    public string corrPref1 {
			get {
				return this._corrPref1;
			}
			set {
				this._corrPref1 = value;
			}
		}

		public string corrPref2 {
			get {
				return this._corrPref2;
			}
			set {
				this._corrPref2 = value;
			}
		}

		public string corrPref3 {
			get {
				return this._corrPref3;
			}
			set {
				this._corrPref3 = value;
			}
		}

    public DateTime dateAssign {
			get {
				return this._dateAssign;
			}
			set {
				this._dateAssign = value;
			}
		}

    public string key {
      get {
        return this._key;
      }
      set {
        this._key = value;
      }
    }

    /// <summary>
    /// Order matters here: GetKey must run first so that TValidMacAddress receives the result of
    /// TDecrypting rather than the stored form. After the call, key no longer holds the stored
    /// form.
    /// </summary>
    public bool ValidMacAddress () {
      GetKey ();
      return THelperApp.TValidMacAddress (key);
    }

    public void SetKey () {
    }

    public void GetKey () {
      key = GarnoVio.Package.THelper_Encrypt_Compress.TDecrypting (key);
    }

    ~TStation_Model () {
    }

  }
}
