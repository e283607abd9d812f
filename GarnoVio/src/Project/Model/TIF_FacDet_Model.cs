/*
 * Holds one detail row: an Item string, a bool Exento flag, an integer Cant and two decimal
 * amounts, Precio and Total. Total is stored exactly as given, and nothing here works it out from
 * Cant and Precio, so whoever fills the row must keep the three consistent.
 */
namespace GarnoVio.Project.Model {
  public class TIF_FacDet_Model {

    string _item;
    bool _exento;
    int _cant;
    decimal _precio;
    decimal _total;

    public TIF_FacDet_Model () {
    }

    public string Item {
      get {
        return this._item;
      }
      set {
        this._item = value;
      }
    }

    public bool Exento {
      get {
        return this._exento;
      }
      set {
        this._exento = value;
      }
    }

    public int Cant {
      get {
        return this._cant;
      }
      set {
        this._cant = value;
      }
    }

    public decimal Precio {
      get {
        return this._precio;
      }
      set {
        this._precio = value;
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

    ~TIF_FacDet_Model () {
    }

  }
}
