/*
 * Groups the settings one configuration object carries: flags, numbers, strings, arrays and three
 * nested holders, including a Maxst. Every property is a direct pass-through to its own backing
 * field with no validation, so any caller can set any value in any order. Nothing is initialized,
 * so reference members stay null, numbers zero and flags false until set.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class Opconf
    {

        private bool _save;
        private bool _annualCloud;
        /// <summary>
        /// Typed as object, so any value is accepted here and readers must cast or check its
        /// runtime type; the same holds for _sModel, _estCmd and _archivo.
        /// </summary>
        private object _acDirecc;
        private bool _estaSuper;
        /// <summary>
        /// Remains null until assigned; the setter stores the caller's array reference without
        /// copying, so later changes to that array show through here.
        /// </summary>
        private string[] _codEsta;
        private int _fabricante;
        private string _codFabricante;
        private Factelec _factElec;
        private string _puerto;
        private string _estacion;
        /// <summary>
        /// Kept independent of _sModel; setting one never updates the other.
        /// </summary>
        private int _model;
        private object _sModel;
        private string _impresoraWindows;
        private bool _upFirm;
        private bool _supervisar;
        private bool _cmdGen;
        /// <summary>
        /// Like _codEsta, null until set and held by reference.
        /// </summary>
        private Limp[] _lImp;
        private Topesif _topesIF;
        /// <summary>
        /// Nested holder left null until assigned, so reading MaxSt.Item on a fresh instance throws
        /// NullReferenceException; it is not linked to _maxItSt.
        /// </summary>
        private Maxst _maxSt;
        private object _estCmd;
        private bool _estaView;
        private bool _docHoy;
        private bool _correl;
        private bool _copia;
        /// <summary>
        /// Stored separately from the nested Maxst values; nothing here keeps the two in step.
        /// </summary>
        private int _maxItSt;
        private int _decim;
        private string _codSucu;
        private object _archivo;
        private string _appInfo;
        private int _versionAnnual;
        private string _idFiscal;
        public bool Save { get => _save; set => _save = value; }
        public bool AnnualCloud { get => _annualCloud; set => _annualCloud = value; }
        public object ACDirecc { get => _acDirecc; set => _acDirecc = value; }
        public bool EstaSuper { get => _estaSuper; set => _estaSuper = value; }
        public string[] CodEsta { get => _codEsta; set => _codEsta = value; }
        public int Fabricante { get => _fabricante; set => _fabricante = value; }
        public string CodFabricante { get => _codFabricante; set => _codFabricante = value; }
        public Factelec FactElec { get => _factElec; set => _factElec = value; }
        public string Puerto { get => _puerto; set => _puerto = value; }
        public string Estacion { get => _estacion; set => _estacion = value; }
        public int Model { get => _model; set => _model = value; }
        public object sModel { get => _sModel; set => _sModel = value; }
        public string ImpresoraWindows { get => _impresoraWindows; set => _impresoraWindows = value; }
        public bool UpFirm { get => _upFirm; set => _upFirm = value; }
        public bool Supervisar { get => _supervisar; set => _supervisar = value; }
        public bool CMDGen { get => _cmdGen; set => _cmdGen = value; }
        public Limp[] LImp { get => _lImp; set => _lImp = value; }
        public Topesif topesIF { get => _topesIF; set => _topesIF = value; }
        public Maxst MaxSt { get => _maxSt; set => _maxSt = value; }
        public object EstCmd { get => _estCmd; set => _estCmd = value; }
        public bool EstaView { get => _estaView; set => _estaView = value; }
        public bool DocHoy { get => _docHoy; set => _docHoy = value; }
        public bool Correl { get => _correl; set => _correl = value; }
        public bool Copia { get => _copia; set => _copia = value; }
        public int MaxItSt { get => _maxItSt; set => _maxItSt = value; }
        public int Decim { get => _decim; set => _decim = value; }
        public string CodSucu { get => _codSucu; set => _codSucu = value; }
        public object Archivo { get => _archivo; set => _archivo = value; }
        public string AppInfo { get => _appInfo; set => _appInfo = value; }
        public int VersionAnnual { get => _versionAnnual; set => _versionAnnual = value; }
        public string idFiscal { get => _idFiscal; set => _idFiscal = value; }

        ~Opconf()
        {
        }
    }
}
