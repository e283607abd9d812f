/*
 * Nested data shapes with no behaviour. GetDocument groups a balance, a name, a flag and a list of
 * DocumentList rows, and each row can carry CreditNoteAnPays entries and PayMet entries.
 * PostDocument groups client, user and station strings with two amounts, a type, CxcDoc lines,
 * Advancement amounts and PayMet entries. PayMet is the one type used by both the GetDocument side
 * and the PostDocument side. No constructor allocates a list, so code that builds or reads these
 * objects must create or null-check each list itself.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model {
public class TCxc_Model {
  public TCxc_Model () { }
  public void SetKey () {
  }

  ~TCxc_Model () {
  }
  public class GetDocument {
    private decimal _balance;
    private string _name;
    private bool _isDifferent;

    /// <summary>
    /// Null until assigned. An empty GetDocument therefore has no list at all rather than an empty
    /// one.
    /// </summary>
    private List<DocumentList> _listDocs;
    public GetDocument () { }

    public decimal balance {
      get { return _balance; }
      set { _balance = value; }
    }

    public string name {
      get { return _name; }
      set { _name = value; }
    }

    public bool isDifferent {
      get { return _isDifferent; }
      set { _isDifferent = value; }
    }

    public List<DocumentList> listDocs {
      get { return _listDocs; }
      set { _listDocs = value; }
    }
  }
  public class DocumentList {
    private int _id;
    private string _documentId;
    private string _date;
    private decimal _balance;
    private decimal _amount;
    private decimal _factor;

    private List<CreditNoteAnPays> _creditNoteAnPays;
    private List<PayMet> _payMets;
    public DocumentList () { }

    public int id {
      get { return _id; }
      set { _id = value; }
    }

    public string documentId {
      get { return _documentId; }
      set { _documentId = value; }
    }

    public string date {
      get { return _date; }
      set { _date = value; }
    }

    public decimal balance {
      get { return _balance; }
      set { _balance = value; }
    }

    public decimal amount {
      get { return _amount; }
      set { _amount = value; }
    }

    public decimal factor {
      get { return _factor; }
      set { _factor = value; }
    }

    public List<CreditNoteAnPays> creditNoteAnPays {
      get { return _creditNoteAnPays; }
      set { _creditNoteAnPays = value; }
    }

    public List<PayMet> payMets {
      get { return _payMets; }
      set { _payMets = value; }
    }
  }
  public class CreditNoteAnPays {
    private int _id;
    private string _documentId;
    private decimal _amount;
    private int _type;
    public CreditNoteAnPays () { }

    public int id {
      get { return _id; }
      set { _id = value; }
    }

    public string documentId {
      get { return _documentId; }
      set { _documentId = value; }
    }

    public decimal amount {
      get { return _amount; }
      set { _amount = value; }
    }

    public int type {
      get { return _type; }
      set { _type = value; }
    }
  }
  public class PostDocument {
    private string _client;
    private string _user;
    private string _stationId;
    /// <summary>
    /// cancelE and cancelT are two independent decimals, and nothing here relates them to the
    /// amounts in cxcDocs, advancements or payMets, so any agreement between them rests with the
    /// code that fills the object.
    /// </summary>
    private decimal _cancelE;
    private decimal _cancelT;
    private int _type;

    private List<CxcDoc> _cxcDocs;
    private List<Advancement> _advancements;
    private List<PayMet> _payMets;

    private string _codOper;
    public PostDocument () { }

    public string client {
      get { return _client; }
      set { _client = value; }
    }

    public string user {
      get { return _user; }
      set { _user = value; }
    }

    public string stationId {
      get { return _stationId; }
      set { _stationId = value; }
    }

    public decimal cancelE {
      get { return _cancelE; }
      set { _cancelE = value; }
    }

    public decimal cancelT {
      get { return _cancelT; }
      set { _cancelT = value; }
    }

    public int type {
      get { return _type; }
      set { _type = value; }
    }

    public List<CxcDoc> cxcDocs {
      get { return _cxcDocs; }
      set { _cxcDocs = value; }
    }

    public List<Advancement> advancements {
      get { return _advancements; }
      set { _advancements = value; }
    }

    public List<PayMet> payMets {
      get { return _payMets; }
      set { _payMets = value; }
    }

    public string codOper {
      get { return _codOper; }
      set { _codOper = value; }
    }
  }
  public class PayMet {
    private string _codPag;
    private decimal _amount;
    /// <summary>
    /// Defaults to 1, so a PayMet created without a factor carries 1. DocumentList.factor has no
    /// initializer and reads 0 until set.
    /// </summary>
    private decimal _factor = 1;

    public PayMet () { }
    public string codPag {
      get { return _codPag; }
      set { _codPag = value; }
    }

    public decimal amount {
      get { return _amount; }
      set { _amount = value; }
    }

    public decimal factor {
      get { return _factor; }
      set { _factor = value; }
    }

    /// <summary>
    /// The payment code under the name the SAINT document builder fills (the same value as codPag),
    /// the amount in local currency, the reference and the currency of the payment.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public string codePay {
      // Reads and writes the same backing field as codPag, so setting either one changes both.
      // Because of JsonIgnore, Newtonsoft.Json neither writes this name nor fills it from incoming
      // JSON, and the value travels only as codPag.
      get { return _codPag; }
      set { _codPag = value; }
    }

    /// <summary>
    /// amountLocal, nroRef and moneda are independent auto-properties. amountLocal is not computed
    /// from amount or factor here, so whoever fills the object must set it.
    /// </summary>
    public decimal amountLocal { get; set; }

    public string nroRef { get; set; }

    public string moneda { get; set; }
  }
  public class CxcDoc {
    private int _id;
    /// <summary>
    /// correl starts as an empty string instead of null, so a CxcDoc serialized without setting it
    /// still writes a string value.
    /// </summary>
    private string _correl = "";
    private string _documentId;
    private decimal _amount;

    public CxcDoc () { }
    public int id {
      get { return _id; }
      set { _id = value; }
    }

    public string correl {
      get { return _correl; }
      set { _correl = value; }
    }

    public string documentId {
      get { return _documentId; }
      set { _documentId = value; }
    }

    public decimal amount {
      get { return _amount; }
      set { _amount = value; }
    }
  }
  public class Advancement {
    private decimal _amount;
    public Advancement () { }

    public decimal amount {
      get { return _amount; }
      set { _amount = value; }
    }
  }
} }
