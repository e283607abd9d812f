/*
 * Plain data classes that hold permission settings as nested lists. PermissonModel groups five
 * lists of level objects. Each level carries an id, a name and a key list of entries (Doc,
 * LoadDoc, CashBox, PolitcKey or Printer). LoadDoc and PolitcKey nest one level deeper. The only
 * logic is in the CashBox phase constructors, which set flags when each object is created.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// The constructor assigns nothing, so every list stays null until a caller sets it; check for
    /// null before iterating.
    /// </summary>
    public class PermissonModel
    {
        public PermissonModel() { }
        public List<Level_Doc> Doc { get; set; }
        public List<Level_LoadDoc> LoadDoc { get; set; }
        public List<Level_CashBox> cashBox { get; set; }
        public List<Politc> homePolitics { get; set; }
        public List<Level_Printer> printerPolitic { get; set; }
    }

    /// <summary>
    /// The three phase properties start null, and nothing here creates the phase objects, so a
    /// caller must assign each one.
    /// </summary>
    public class CashBox
    {
        public CashBox() { }
        public CashBoxPhase1 phase1 { get; set; }
        public CashBoxPhase2 phase2 { get; set; }
        public CashBoxPhase3 phase3 { get; set; }
    }

    public class CashBoxPhase1
    {
        public CashBoxPhase1()
        {
            // Each flag is set by comparing the value from Utils.FromInt(...).getVal() with zero:
            // any nonzero result gives true, and zero gives false. The flags are read once at
            // construction, so a later change to that value is not reflected unless the property
            // is set again.
            isVisible = Utils.FromInt(15704).getVal() != 0;
            multiUser = Utils.FromInt(15708).getVal() != 0;
        }

        public bool isVisible { get; set; }
        public bool multiUser { get; set; }

    }

    public class CashBoxPhase2
    {
        public CashBoxPhase2()
        {
            isVisible = Utils.FromInt(15712).getVal() != 0;
        }

        public bool isVisible { get; set; }
    }

    public class CashBoxPhase3
    {
        public CashBoxPhase3()
        {
            isVisible = Utils.FromInt(15716).getVal() != 0;
        }

        public bool isVisible { get; set; }
        /// <summary>
        /// The constructor does not assign these two flags, so they start false until set.
        /// </summary>
        public bool isUnDeclareUser { get; set; }
        public bool isUnDeclare { get; set; }
    }

    public class EncryptPermisson
    {
        public EncryptPermisson() { }
        public int id { get; set; }
        public string iduser { get; set; }
        public int phase { get; set; }
        public string boffice { get; set; }
        public string key { get; set; }
        public string module { get; set; }
        public string regDate { get; set; }
    }


    public class LoadDocument
    {
        public LoadDocument() { }
        public List<DocPerm> docPerms { get; set; }
    }

    public class DocPerm
    {
        public DocPerm() { }
        public string ModuleOrigin { get; set; }
    }

    public class documents
    {
        public documents() { }
        public string id { get; set; }
        public string name { get; set; }
        public bool active { get; set; }
        public int maxDays { get; set; }
        public int canLessQty { get; set; }
        public int canSumQty { get; set; }
        public bool KeepPriceDoc { get; set; }
    }

    /// <summary>
    /// LoadDoc adds a level that Level_Doc lacks: Level_LoadDoc.key lists LoadDoc groups, and each
    /// group lists its own documents entries.
    /// </summary>
    public class LoadDoc
    {
        public LoadDoc() { }
        public string id { get; set; }
        public string name { get; set; }
        public List<documents> documents { get; set; }
    }

    public class Level_LoadDoc
    {
        public Level_LoadDoc() { }
        public string id { get; set; }
        public string name { get; set; }
        public List<LoadDoc> key { get; set; }
    }

    public class Level_Printer
    {
        public Level_Printer() { }
        public string id { get; set; }
        public string name { get; set; }
        public List<Printer> key { get; set; }
    }

    public class Level_Doc
    {
        public Level_Doc() { }
        public string id { get; set; }
        public string name { get; set; }
        public List<Doc> key { get; set; }
    }

    public class Doc
    {
        public Doc() { }
        public string id { get; set; }
        public string name { get; set; }
        public bool active { get; set; }
        public bool clientExempt { get; set; }
        public bool confirmDoc { get; set; }
    }

    public class Printer
    {
        public Printer() { }
        public string id { get; set; }
        public string name { get; set; }
        public bool active { get; set; }
    }



    public class Level_CashBox
    {
        public Level_CashBox() { }
        public string id { get; set; }
        public string name { get; set; }
        public List<CashBox> key { get; set; }
    }

    public class Politc
    {
        public Politc() { }
        public string id { get; set; }
        public string name { get; set; }
        public List<PolitcKey> key { get; set; }
    }

    public class PolitcKey
    {
        public PolitcKey() { }
        public string id { get; set; }
        public string name { get; set; }
        public bool active { get; set; }
        /// <summary>
        /// A key's active flag and each SubPolitc's active flag are stored separately; nothing here
        /// combines or checks them against each other.
        /// </summary>
        public List<SubPolitc> subPolitics { get; set; }
    }

    public class SubPolitc
    {
        public SubPolitc() { }
        public string id { get; set; }
        public string name { get; set; }
        public bool active { get; set; }
    }

    public class LPutPermissonSp
    {
        public LPutPermissonSp() { }
        public string id { get; set; }
        /// <summary>
        /// The key list is typed as object, so entries of any type can be mixed in it, and readers
        /// must check or cast each element.
        /// </summary>
        public List<object> key { get; set; }
    }
}
