/*
 * Plain data holders for a policy configuration: ConfigPoliticsRest carries a list of PoliticsRest
 * entries, each with an id, a name, three flags and a user array. The outer ConfigSPRest only
 * scopes the two nested types and holds no state.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model {
public class ConfigSPRest {
  public ConfigSPRest () { }

  public class ConfigPoliticsRest {
    /// <summary>
    /// Stays null until assigned, because the constructor creates no list, so readers must check
    /// for null before iterating.
    /// </summary>
    private List<PoliticsRest> _politics;
    public ConfigPoliticsRest () { }

    public List<PoliticsRest> politics {
      get { return _politics; }
      set { _politics = value; }
    }
  }
  public class PoliticsRest {
    private int _id;
    private string _name;
    private bool _active;
    private bool _pass;
    private bool _usePassword;
    private string[] _users;
    public PoliticsRest () { }

    public int id {
      get { return _id; }
      set { _id = value; }
    }

    public string name {
      get { return _name; }
      set { _name = value; }
    }

    public bool active {
      get { return _active; }
      set { _active = value; }
    }
    public bool pass {
      get { return _pass; }
      set { _pass = value; }
    }

    public bool usePassword {
      get { return _usePassword; }
      set { _usePassword = value; }
    }

    public string[] users {
      get { return _users; }
      set { _users = value; }
    }
  }
} }
