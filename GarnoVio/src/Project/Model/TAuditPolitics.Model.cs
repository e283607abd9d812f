/*
 * Plain data-holder classes nested inside TAuditPolitics_Model, with no logic of their own. They
 * cover a user's policy settings with a list of individual policies, a goal-configuration batch
 * with one row per codigo, and two goal-table row shapes, the second adding cod and descripMaster.
 * Outer objects hold their inner lists by reference. Nothing here validates or converts values, so
 * callers handle the nullable lists and the string-typed amounts themselves.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
    public class TAuditPolitics_Model
    {
        public TAuditPolitics_Model()
        {
        }

        public void SetKey() { }

        public void GetKey() { }
        ~TAuditPolitics_Model() { }

        #region Post
        public class PostPolitic
        {
            public int userId { get; set; }
            public string email { get; set; } = "";
            /// <summary>
            /// 1 == 1 is a constant true, so a new PostPolitic starts active unless a caller or
            /// incoming data sets it to false.
            /// </summary>
            public bool active { get; set; } = 1 == 1;
            /// <summary>
            /// Defaults to null rather than an empty list, so code that iterates politics must
            /// check for null first.
            /// </summary>
            public List<AuditPolitic>? politics { get; set; }
        }

        public class AuditPolitic
        {
            public string id { get; set; } = "";
            public string name { get; set; } = "";
            /// <summary>
            /// Like PostPolitic.active, each policy starts as true until something sets it
            /// otherwise.
            /// </summary>
            public bool active { get; set; } = 1 == 1;
            public string value { get; set; } = "";
        }
        #endregion

        #region ConfigGoalsDataExcel
        /// <summary>
        /// Header for a batch of goal rows. The three ints default to 0 and List starts null, so a
        /// new instance has no rows until one is assigned.
        /// </summary>
        public class ConfigGoalsDataExcel
        {
            public int iduser { get; set; } = 0;
            public int type { get; set; } = 0;
            public int idCurrency { get; set; } = 0;
            public List<ConfigGoalsDataExcelList>? List { get; set; }
        }

        /// <summary>
        /// One row per codigo with twenty-four text columns, eight period variants for each of the
        /// monto, transacciones and unidades prefixes. Every value is a string defaulting to empty,
        /// so an unset cell reads as "" rather than null, and any numeric reading happens outside
        /// this class.
        /// </summary>
        public class ConfigGoalsDataExcelList
        {
            public string codigo { get; set; } = "";
            public string montoDiario { get; set; } = "";
            public string montoSemanal { get; set; } = "";
            public string montoQuincenal { get; set; } = "";
            public string montoMensual { get; set; } = "";
            public string montoTrimestral { get; set; } = "";
            public string montoCuatrimestral { get; set; } = "";
            public string montoSemesmestral { get; set; } = "";
            public string montoAnual { get; set; } = "";
            public string transaccionesDiarias { get; set; } = "";
            public string transaccionesSemanales { get; set; } = "";
            public string transaccionesQuincenales { get; set; } = "";
            public string transaccionesMensuales { get; set; } = "";
            public string transaccionesTrimestrales { get; set; } = "";
            public string transaccionesCuatrimestrales { get; set; } = "";
            public string transaccionesSemesmestrales { get; set; } = "";
            public string transaccionesAnuales { get; set; } = "";
            public string unidadesDiarias { get; set; } = "";
            public string unidadesSemanales { get; set; } = "";
            public string unidadesQuincenales { get; set; } = "";
            public string unidadesMensuales { get; set; } = "";
            public string unidadesTrimestrales { get; set; } = "";
            public string unidadesCuatrimestrales { get; set; } = "";
            public string unidadesSemesmestrales { get; set; } = "";
            public string unidadesAnuales { get; set; } = "";
        }
        #endregion

        #region GetGoalsTableGeneral
        /// <summary>
        /// Every text column here defaults to null rather than empty, unlike
        /// ConfigGoalsDataExcelList, so an absent value can be told apart from an empty one.
        /// </summary>
        public class GetGoalsTableGeneral
        {
            public int id { get; set; } = 0;
            public int idUserToken { get; set; } = 0;
            public string? descrip { get; set; } = null;
            public string? data2 { get; set; } = null;
            public string? goal { get; set; } = null;
            public string? goalCurrency { get; set; } = null;
            public string? recurrency { get; set; } = null;
            public string? day { get; set; } = null;
            public string? week { get; set; } = null;
            public string? month { get; set; } = null;
            public string? year { get; set; } = null;
        }
        #endregion

        #region GetGoalsTableGeneralCod
        /// <summary>
        /// Holds the same columns as GetGoalsTableGeneral plus cod and descripMaster. The two are
        /// unrelated types, so an instance of one cannot be assigned to the other.
        /// </summary>
        public class GetGoalsTableGeneralCod
        {
            public int id { get; set; } = 0;
            public int idUserToken { get; set; } = 0;
            public string? descrip { get; set; } = null;
            public string? cod { get; set; } = null;
            public string? descripMaster { get; set; } = null;
            public string? data2 { get; set; } = null;
            public string? goal { get; set; } = null;
            public string? goalCurrency { get; set; } = null;
            public string? recurrency { get; set; } = null;
            public string? day { get; set; } = null;
            public string? week { get; set; } = null;
            public string? month { get; set; } = null;
            public string? year { get; set; } = null;
        }
        #endregion
    }
}
