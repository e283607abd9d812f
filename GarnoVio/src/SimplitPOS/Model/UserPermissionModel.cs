/*
 * Declares plain data classes nested inside UserPermissionModel that hold login settings,
 * permissions, permission levels, label configuration and policies as auto-properties with no
 * behaviour. GetLogin gathers lists of the nested TGetPermissionV3, configLabel and Politics types
 * together with types from the imported namespaces, so one object carries a whole login payload.
 * Two GetLogin properties carry explicit Newtonsoft.Json names. The rest are matched by property
 * name, so renaming a property changes the JSON it reads or writes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.Project.Model.Restaurant_DTO;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// The outer class only groups the nested types. Its empty constructor does nothing, and the
    /// nested classes are used through the outer name without needing an instance.
    /// </summary>
    public class UserPermissionModel
    {
        public UserPermissionModel()
        {
        }

        /// <summary>
        /// Get Settings User for POS
        /// </summary>
        public class GetLogin
        {
            public string userName { get; set; }
            public string idlevel { get; set; }
            /// <summary>
            /// The explicit JSON name equals the property name, so the key stays "permisology" even
            /// if the property is renamed.
            /// </summary>
            [JsonProperty("permisology")]
            public List<TGetPermissionV3> permisology { get; set; }
            /// <summary>
            /// This is written with the full namespace path, but it is the same GetGenericInfo type
            /// that seller reaches through the static using of GenericInfoModel.
            /// </summary>
            public List<GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfo> levels { get; set; }
            [JsonProperty("configLabel")]
            public List<configLabel> configLabel { get; set; }
            public bool isTPM { get; set; }
            public PermissonModel permissonSp { get; set; }
            public ConfigModel.Conf configSp { get; set; }
            public List<GetCurrency_login> currencyList { get; set; }
            public GetGenericInfo seller { get; set; }

            public ListCountryFE countryList { get; set; }
            public List<Politics> politics { get; set; }
            public LoginRestGeneralSettings configSpRest { get; set; }
            /// <summary>
            /// Starts as an empty string, so an object built without setting it, or deserialized
            /// from JSON lacking this key, holds an empty string rather than null.
            /// </summary>
            public string restTokenOffline { get; set; } = "";
        }

        /// <summary>
        /// Clase que almacena la lista de permisos relacionados a un usuario
        /// Json que retorna el API de SimplitPos 
        /// </summary>
        public class GetGeneralUserPemission
        {
            public string id { get; set; }
            public string module { get; set; }
            public string parameter { get; set; }
            /// <summary>
            /// active is numeric here while pass and enabled are strings, unlike the boolean
            /// active, pass and allow of TGetPermissionV2 and V3, so these payload shapes are not
            /// interchangeable.
            /// </summary>
            public int active { get; set; }
            public string pass { get; set; }
            public string enabled { get; set; }
            public List<userPermissionDetail> userPermissionDetail { get; set; }
        }


        /// <summary>
        /// Clase para parametros y detalles de permisos que 
        /// le llegan desde el API de SimplitPos 
        /// </summary>
        public class userPermissionDetail
        {
            public string id { get; set; }
            public string module { get; set; }
            public string parameter { get; set; }
            public string lineNumber { get; set; }
            /// <summary>
            /// Values are split by kind into iData for integers and sData for strings. Unlike
            /// TGetPermissionDetail, this class has no decimal field.
            /// </summary>
            public int dataType { get; set; }
            public int iData { get; set; }
            public string sData { get; set; }
        }

        /// <summary>
        /// Clase para parametros de configuración que se envian en el
        /// campo configLabel
        /// desde el API de SimplitPos al inicio del POS
        /// </summary>
        public class configLabel
        {
            public int initialDigit { set; get; }
            public int productDigit { set; get; }
            public int includeInitialDigitProduct { set; get; }
            public int quantityDigit { set; get; }

            public int quantitydecimal { set; get; }

            public String type { set; get; }

            public int active { set; get; }
        }

        /// <summary>
        /// Clase que almacena la la información particular de un usuario para
        /// Luego ser enviado al API
        /// </summary>
        public class UserInfoDetail
        {
            public string id { get; set; }
            public string name { get; set; }

            public string email { get; set; }

            public string movil { get; set; }
            public string sellId { get; set; }

            public bool active { get; set; }

        }

        /// <summary>
        /// Clase que almacena los datos de POSTpermisology
        /// </summary>
        public class PostPermision
        {
            public string levelId { get; set; }
            public bool active { get; set; }

            /// <summary>
            /// Each PostUserPerm in this list carries a userId and its own Politics list, so one
            /// object nests level, then users, then policies.
            /// </summary>
            public List<PostUserPerm> lUser { get; set; }

        }
        /// <summary>
        /// Clase que almacena los datos de UserPermissionDetail
        /// </summary>
        public class PostUserPerm
        {
            public string userId { get; set; }

            public List<Politics> politics { get; set; }

        }

        /// <summary>
        /// Clase que almacena los datos de ParametersPerm
        /// </summary>
        public class GetPermisology
        {
            public string idParam { get; set; }
            public string descripLevel { get; set; }
            /// <summary>
            /// idLevel is an int here, while GetLogin and TGetUserLevel hold a level id as a
            /// string.
            /// </summary>
            public int idLevel { get; set; }
            public int module { get; set; }
            public int param { get; set; }
            public int noData { get; set; }
            public int dataType { get; set; }
            public int iData { get; set; }
            public string sData { get; set; }
            /// <summary>
            /// fData is a string here, whereas TGetPermissionDetail and TGetPermissionDetailShow
            /// type fdata as decimal.
            /// </summary>
            public string fData { get; set; }
            public int active { get; set; }
            public int key { get; set; }
            public int allow { get; set; }
            public int Id { get; set; }
            public string CodUsu { get; set; }
            public string CodNivl { get; set; }
            public string FechaReg { get; set; }
            public bool Activo { get; set; }

        }

        public class TGetUserLevel
        {
            public string name { get; set; }
            public string id { get; set; }
            public string idLevel { get; set; }
            public bool active { get; set; }

            /// <summary>
            /// Reuses the same Politics class that GetLogin and PostUserPerm list.
            /// </summary>
            public List<Politics> politics { get; set; }

        }

        //V2
        public class TGetPermissionV2
        {
            public string codParam { get; set; }
            public int module { get; set; }

            public int param { get; set; }

            public bool active { get; set; }

            public bool pass { get; set; }
            public bool allow { get; set; }

            public List<TGetPermissionDetail> permDet { get; set; }
        }


        /// <summary>
        /// Has the same fields as TGetPermissionV2 except that its detail list uses
        /// TGetPermissionDetailShow. This is the version GetLogin.permisology holds.
        /// </summary>
        public class TGetPermissionV3
        {
            public string codParam { get; set; }
            public int module { get; set; }

            public int param { get; set; }

            public bool active { get; set; }

            public bool pass { get; set; }
            public bool allow { get; set; }

            public List<TGetPermissionDetailShow> permDet { get; set; }
        }

        public class TGetPermissionDetail
        {
            public string codParam { get; set; }
            public int noData { get; set; }
            public int dataType { get; set; }
            public string sdata { set; get; }
            public int idata { set; get; }
            public int param { get; set; }
            public int module { get; set; }
            public decimal fdata { set; get; }
        }

        /// <summary>
        /// Holds only the value fields of TGetPermissionDetail, without codParam, param and module,
        /// which the enclosing TGetPermissionV3 already carries.
        /// </summary>
        public class TGetPermissionDetailShow
        {
            public int noData { get; set; }
            public int dataType { get; set; }
            public string sdata { set; get; }
            public int idata { set; get; }
            public decimal fdata { set; get; }
        }

        public class GetPermisologyConfigured
        {
            public string id { set; get; }

            public string key { get; set; }

        }

        /// <summary>
        /// Pairs the numeric idLevel and param ids with their display names namelevel and
        /// nameParam.
        /// </summary>
        public class GetPermisologyConfiguredDetail {
            public string id { set; get; }
            public int idLevel { set; get; }
            public string namelevel { get; set; }
            public int param { get; set; }
            public string nameParam { get; set; }
            public bool active { get; set; }
        }



        //Politicas
        public class Politics
        {
            public string id { get; set; }
            public string name { get; set; }
            public bool active { get; set; }

            /// <summary>
            /// The value is a plain string, so any policy setting is carried as text whatever kind
            /// of data it holds.
            /// </summary>
            public string value { get; set; }
        }

    }
}
