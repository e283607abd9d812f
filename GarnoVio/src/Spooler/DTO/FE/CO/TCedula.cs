/*
 * Defines cDemografia, which holds a Pais code with its description, the sPais, sEstado, sCiudad
 * and sMunicipio strings and three lists of cEntidad, and cEntidad, one entry with Pais, Estado,
 * Ciudad, Cod and Descrip. No code here fills the lists or matches the strings to entries in them,
 * so whoever sets them must keep the two consistent.
 */
using System.Collections.Generic;


namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class cDemografia
    {
        public cDemografia()
        {

        }
        string _Pais;
        public string Pais
        {
            get { return _Pais; }
            set { _Pais = value; }
        }
        string _PaisDescrip;

        public string PaisDescrip
        {
            get { return _PaisDescrip; }
            set { _PaisDescrip = value; }
        }

        /// <summary>
        /// These strings are not linked to the lists below; setting sEstado does not filter
        /// lEstados.
        /// </summary>
        string _sPais;

        public string sPais
        {
            get { return _sPais; }
            set { _sPais = value; }
        }
        string _sEstado;

        public string sEstado
        {
            get { return _sEstado; }
            set { _sEstado = value; }
        }
        string _sCiudad;

        public string sCiudad
        {
            get { return _sCiudad; }
            set { _sCiudad = value; }
        }
        string _sMunicipio;

        public string sMunicipio
        {
            get { return _sMunicipio; }
            set { _sMunicipio = value; }
        }
        /// <summary>
        /// The lists are null on a new instance, and the setter stores the caller's List reference,
        /// so later changes made through either reference are seen by both.
        /// </summary>
        List<cEntidad> _Estado;

        public List<cEntidad> lEstados
        {
            get { return _Estado; }
            set { _Estado = value; }
        }
        List<cEntidad> _lCiudad;

        public List<cEntidad> lCiudad
        {
            get { return _lCiudad; }
            set { _lCiudad = value; }
        }
        List<cEntidad> _lMunicipio;

        public List<cEntidad> lMunicipio
        {
            get { return _lMunicipio; }
            set { _lMunicipio = value; }
        }

        ~cDemografia()
        {

        }



    }

    public class cEntidad
    {
        public cEntidad()
        {

        }
        string _Pais;
        public string Pais
        {
            get { return _Pais; }
            set { _Pais = value; }
        }

        /// <summary>
        /// Backing fields carry a c prefix that the properties drop, and every value starts null.
        /// </summary>
        string _cEstado;

        public string Estado
        {
            get { return _cEstado; }
            set { _cEstado = value; }
        }
        string _cCiudad;

        public string Ciudad
        {
            get { return _cCiudad; }
            set { _cCiudad = value; }
        }

        string _codigo;

        public string Cod
        {
            get { return _codigo; }
            set { _codigo = value; }
        }
        string _Descrip;

        public string Descrip
        {
            get { return _Descrip; }
            set { _Descrip = value; }
        }


        ~cEntidad()
        {

        }
    }
}
