/*
 * Data holder for a settings payload with six plain fields and a codServ string. Nothing here
 * validates the values or checks them against one another, so any combination can be set.
 */
namespace GarnoVio.Project.Model {
public class PostConfigSPGRest {
  private bool _useServPercent;
  private decimal _percentage;
  private int _isExempt;
  private bool _mesaPorMesonero;
  private bool _personalize;
  private int _environmentId;

  /// <summary>
  /// The initializer runs once for every new instance, so codServ starts with whatever the call on
  /// A returns until a caller overwrites it.
  /// </summary>
  private string _codServ = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3474062);
  public PostConfigSPGRest () { }
  public string codServ {
    get { return _codServ; }
    set { _codServ = value; }
  }
  public bool useServPercent {
    get { return _useServPercent; }
    set { _useServPercent = value; }
  }

  public decimal percentage {
    get { return _percentage; }
    set { _percentage = value; }
  }

  /// <summary>
  /// isExempt is an int rather than a bool, so it can carry values other than 0 and 1.
  /// </summary>
  public int isExempt {
    get { return _isExempt; }
    set { _isExempt = value; }
  }

  public bool mesaPorMesonero {
    get { return _mesaPorMesonero; }
    set { _mesaPorMesonero = value; }
  }

  public bool personalize {
    get { return _personalize; }
    set { _personalize = value; }
  }

  public int environmentId {
    get { return _environmentId; }
    set { _environmentId = value; }
  }
} }
