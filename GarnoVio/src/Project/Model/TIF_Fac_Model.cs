/*
 * Aggregates a header record made of identity strings, a timestamp, counts and totals, one
 * TIF_FacDev_Model, and two lists holding TIF_FacDet_Model rows and TIF_MetPag_Model entries. The
 * nested object and both lists are created with each instance, so callers can add rows straight
 * away. CantArt, SubTotal and Total are plain stored values, and nothing here recomputes them from
 * the lists, so whoever fills the lists must set these values to match.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Project.Model {
  public class TIF_Fac_Model {

    string _rif;
    string _rs;
    string _ref;
    string _tipo;
    string _numFact;
    DateTime _fechaHora;
    /// <summary>
    /// Created with the instance so that Dev's properties can be set at once, but assigning null
    /// through the setter removes that guarantee.
    /// </summary>
    TIF_FacDev_Model _dev = new TIF_FacDev_Model ();
    int _cantArt;
    decimal _subTotal;
    decimal _total;
    List<TIF_FacDet_Model> _lisItem = new List<TIF_FacDet_Model> ();
    List<TIF_MetPag_Model> _lisMetPag = new List<TIF_MetPag_Model> ();

    public TIF_Fac_Model () {}

    public string Rif {
      get {
        return this._rif;
      }
      set {
        this._rif = value;
      }
    }

    public string RS {
      get {
        return this._rs;
      }
      set {
        this._rs = value;
      }
    }

    public string Ref {
      get {
        return this._ref;
      }
      set {
        this._ref = value;
      }
    }

    public string Tipo {
      get {
        return this._tipo;
      }
      set {
        this._tipo = value;
      }
    }

    public string NumFact {
      get {
        return this._numFact;
      }
      set {
        this._numFact = value;
      }
    }

    public DateTime FechaHora {
      get {
        return this._fechaHora;
      }
      set {
        this._fechaHora = value;
      }
    }
    public int CantArt {
      get {
        return this._cantArt;
      }
      set {
        this._cantArt = value;
      }
    }
    public decimal SubTotal {
      get {
        return this._subTotal;
      }
      set {
        this._subTotal = value;
      }
    }

    public decimal Total {
      get {
        return this._total;
      }
      set {
        this._total = value;
      }
    }

    public TIF_FacDev_Model Dev {
      get {
        return this._dev;
      }
      set {
        this._dev = value;
      }
    }

    /// <summary>
    /// The setter replaces the list reference and does not copy the items, so a list passed in
    /// stays shared with the caller.
    /// </summary>
    public List<TIF_FacDet_Model> LisItem {
      get {
        return this._lisItem;
      }
      set {
        this._lisItem = value;
      }
    }

    public List<TIF_MetPag_Model> LisMetPag {
      get {
        return this._lisMetPag;
      }
      set {
        this._lisMetPag = value;
      }
    }

    ~TIF_Fac_Model () {
    }

  }
}
