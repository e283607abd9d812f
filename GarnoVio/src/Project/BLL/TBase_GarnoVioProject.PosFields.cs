/*
 * Base class for the project's business-logic types. It extends TBase_GarnoVio with per-instance
 * holders for users, responses and errors, plus point-of-sale working data. Each of the three
 * constructors passes its arguments to the matching base constructor and then creates the same
 * three objects. As a result, _lsUsuario, _oResp and _error are non-null right after construction,
 * while every other field keeps its default until a caller sets it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using Newtonsoft.Json;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using GarnoVio.Package.SQLite;
using BraneNix;
using GarnoVio.Package.ENUMS;
using System.Security.Cryptography;
using System.Runtime.InteropServices.ComTypes;
using GarnoVio.Service.BLL.Function;
using Ixmelio.Common.Application.Utilities;
using Small.API2.Model;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// IDIOMA EN
    /// </summary>
    public class TBase_GarnoVioProject : TBase_GarnoVio
    {
        #region ATRIBUTOS Y CONSTRUCTORES
        /// <summary>
        /// Starts empty in every constructor, and nothing in this class adds to it.
        /// </summary>
        public List<String> _lsUsuario;
        /// <summary>
        /// Shared response object. Derived classes such as TFingerprintCap_BLL replace it with a
        /// fresh instance at the start of each operation and return that same instance.
        /// </summary>
        public TInfo_Anonymous_DTO _oResp;
        protected TError _error;
        #region ATRIBUTOS POS
        /// <summary>
        /// These tables are never created here, so they stay null until a caller assigns them.
        /// </summary>
        public DataTable _dtListTmpPago;
        public DataTable _dtListProduccion;
        public DataTable _dtListCambiosPendientes;

        /// <summary>
        /// Variable Global para almacenar el Codigo del Empleado o Vendedor en las Asesorias Pedagógicas
        /// </summary>
        public int _iCodigoEmpleado;
        /// <summary>
        /// Variable para almacenar el usuario logeado
        /// </summary>
        public Model.TUsuarios_Model _oUsuariosLogeado;
        public Model.TUsuarios_Model _objUser;//ALMACENA DATOS DE LOGEO - 21-08-2024
        /// <summary>
        /// Variable donde se almacenan los productos seleccionados
        /// </summary>
        public List<GarnoVio.Function.TProductDetails> _lsProductDetails;
        public TClientDetail _oClientDetailUser;
        /// <summary>
        /// Static, so a single value is shared by every instance in the process rather than held
        /// per object; the same holds for _oDateTimeExp below.
        /// </summary>
        public static string _oLocalDetail;
        public static string _oDateTimeExp;
        /// <summary>
        /// Variable para almacenar las observaciones de los productos seleccionados.
        /// </summary>
        public string _gsObservation;
        #endregion ATRIBUTOS POS

        /// <summary>
        /// Sets up the same three fields as the other two constructors; only the base constructor
        /// that runs first differs.
        /// </summary>
        public TBase_GarnoVioProject() : base()
        {
            #region ATRIBUTOS
            _lsUsuario = new List<string>();
            _oResp = new TInfo_Anonymous_DTO();
            _error = new TError();
            #endregion ATRIBUTOS
        }
        public TBase_GarnoVioProject(string sKey) : base(sKey)
        {
            #region ATRIBUTOS
            _lsUsuario = new List<string>();
            _oResp = new TInfo_Anonymous_DTO();
            _error = new TError();
            #endregion ATRIBUTOS
        }
        public TBase_GarnoVioProject(string sKey, string sLang) : base(sKey, sLang)
        {
            #region ATRIBUTOS
            _lsUsuario = new List<string>();
            _oResp = new TInfo_Anonymous_DTO();
            _error = new TError();
            #endregion ATRIBUTOS
        }

        #region POS
        #region CONSTRUCTORES POS

        #endregion CONSTRUCTORES POS
        #endregion POS
        #endregion ATRIBUTOS Y CONSTRUCTORES
    }
}
