
/*
 * Groups named string values into classes in one namespace. Every property is a read-only static
 * getter whose body is one call to EncryptedStrings.Get with an integer key written into the
 * source. No field stores a returned value, so each read makes a fresh Get call and hands back
 * whatever that call returns, unchanged. The classes hold no state of their own and no member
 * calls another, so nothing here sets an order of reads; any order among related names is up to
 * the callers. These are properties, not const fields, so callers cannot use them in const
 * declarations, attribute arguments or switch case labels.
 */
namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Declared static, so it cannot be instantiated or used as a type argument. Its six getters
    /// each pass one fixed key to EncryptedStrings.Get and return the result as is.
    /// </summary>
    public static class FavQuery
    {
        /// <summary>
        /// Paired by name with RemoveFavorite. The two getters share no code or field beyond each
        /// making its own Get call, and this class does nothing to link or order their values.
        /// </summary>
        public static string AddFavorite
        {
            get
            {
                // The key is a literal fixed at build time, and the getter adds no check, fallback
                // or try block. Any exception thrown by Get propagates to the code that read
                // AddFavorite, and a null returned by Get reaches that caller unchanged.
                return EncryptedStrings.Get(981569);
            }
        }
        public static string RemoveFavorite
        {
            get
            {
                return EncryptedStrings.Get(984053);
            }
        }
        public static string GetFavs
        {
            get
            {
                return EncryptedStrings.Get(985665);
            }
        }
        /// <summary>
        /// Returned on its own like every other member here. No property in these classes joins or
        /// formats two Get results, so this value and ConfigItemStation come back as separate
        /// strings for the caller to use.
        /// </summary>
        public static string ConfigFavStationDeclare
        {
            get
            {
                return EncryptedStrings.Get(987037);
            }
        }
        public static string ConfigItemStation
        {
            get
            {
                return EncryptedStrings.Get(987453);
            }
        }
        /// <summary>
        /// Last member of FavQuery. Its key, 988605, differs from the other five in the class, so
        /// its result is a separate Get call rather than something derived from another property.
        /// </summary>
        public static string CleanConfigStatItem
        {
            get
            {
                return EncryptedStrings.Get(988605);
            }
        }
    }
    /// <summary>
    /// Not marked static, unlike FavQuery, yet every member is static. An instance made with new
    /// ImageQuery() carries nothing, and callers read values through the type name, as in
    /// ImageQuery.PostImage. Its members form name families, such as T-prefixed Post and Delete
    /// pairs and Exist/TranInsert runs, but the class does not link them.
    /// </summary>
    public class ImageQuery
    {
        public static string GetIndicatorsImages
        {
            get
            {
                return EncryptedStrings.Get(988921);
            }
        }

        /// <summary>
        /// GetItemNoImage and GetItem share a stem but pass different keys, 990763 and 991935.
        /// Reading one therefore never yields the other's result through anything in this class.
        /// </summary>
        public static string GetItemNoImage
        {
            get
            {
                return EncryptedStrings.Get(990763);
            }
        }

        public static string GetItem
        {
            get
            {
                return EncryptedStrings.Get(991935);
            }
        }

        public static string PostImage
        {
            get
            {
                return EncryptedStrings.Get(993433);
            }
        }

        public static string CheckTableImages
        {
            get
            {
                return EncryptedStrings.Get(995491);
            }
        }

        /// <summary>
        /// Heads a run of T-prefixed Post/Delete pairs: TPostImage with TDeleteImage, TPostImageCat
        /// with TDeleteImageCat, and TPostImagePM with TDeleteImagePM. Each member has its own key,
        /// so all six reads are independent Get calls.
        /// </summary>
        public static string TPostImage
        {
            get
            {
                return EncryptedStrings.Get(996225);
            }
        }

        public static string TDeleteImage
        {
            get
            {
                return EncryptedStrings.Get(998107);
            }
        }

        public static string TPostImageCat
        {
            get
            {
                return EncryptedStrings.Get(999029);
            }
        }

        public static string TDeleteImageCat
        {
            get
            {
                return EncryptedStrings.Get(1000529);
            }
        }

        public static string TPostImagePM
        {
            get
            {
                return EncryptedStrings.Get(1001101);
            }
        }

        public static string TDeleteImagePM
        {
            get
            {
                return EncryptedStrings.Get(1002459);
            }
        }

        /// <summary>
        /// TbotImage and TbotImageUpdate follow the same one-call pattern. The Update name carries
        /// no special handling here, since both getters only pass their own key.
        /// </summary>
        public static string TbotImage
        {
            get
            {
                return EncryptedStrings.Get(1002901);
            }
        }

        public static string TbotImageUpdate
        {
            get
            {
                return EncryptedStrings.Get(1003171);
            }
        }

        public static string ImageSuggested
        {
            get
            {
                return EncryptedStrings.Get(1003381);
            }
        }

        /// <summary>
        /// First of three properties with the Masive stem, followed by TInsertMasive and
        /// TEndMasive. Each is an independent getter, so reading all three costs three separate Get
        /// calls, and the class keeps nothing between those reads.
        /// </summary>
        public static string TDeclareInsertMasive
        {
            get
            {
                return EncryptedStrings.Get(1006583);
            }
        }

        public static string TInsertMasive
        {
            get
            {
                return EncryptedStrings.Get(1006971);
            }
        }

        public static string TEndMasive
        {
            get
            {
                return EncryptedStrings.Get(1007873);
            }
        }

        /// <summary>
        /// Starts a run in which Exist properties sit beside TranInsert...Declare / TranInsert...
        /// pairs for the Prod, Srv, PM and Cat names. The grouping exists only in position and
        /// naming; every getter is written the same way and none refers to another.
        /// </summary>
        public static string ExistItemImage
        {
            get
            {
                return EncryptedStrings.Get(1007970);
            }
        }

        public static string ExistItemImageServ
        {
            get
            {
                return EncryptedStrings.Get(1008202);
            }
        }

        public static string TranInsertProdDeclare
        {
            get
            {
                return EncryptedStrings.Get(1008412);
            }
        }

        public static string TranInsertProd
        {
            get
            {
                return EncryptedStrings.Get(1008580);
            }
        }

        /// <summary>
        /// Its name carries Srvd, while the companion below is TranInsertSrv. C# matches member
        /// names exactly, so a caller must use each spelling as declared here.
        /// </summary>
        public static string TranInsertSrvdDeclare
        {
            get
            {
                return EncryptedStrings.Get(1009394);
            }
        }

        public static string TranInsertSrv
        {
            get
            {
                return EncryptedStrings.Get(1009544);
            }
        }

        /// <summary>
        /// Sits between the Srv pair and the PM pair, matching how ExistItemImageServ and
        /// ExistItemImageCat sit next to their own TranInsert pairs by position.
        /// </summary>
        public static string ExistItemImagePayment
        {
            get
            {
                return EncryptedStrings.Get(1010356);
            }
        }

        public static string TranInsertPMDeclare
        {
            get
            {
                return EncryptedStrings.Get(1010586);
            }
        }

        public static string TranInsertPM
        {
            get
            {
                return EncryptedStrings.Get(1010673);
            }
        }

        public static string ExistItemImageCat
        {
            get
            {
                return EncryptedStrings.Get(1011347);
            }
        }

        public static string TranInsertCatDeclare
        {
            get
            {
                return EncryptedStrings.Get(1011601);
            }
        }

        /// <summary>
        /// Final member of ImageQuery. Its key, 1011706, is the highest in the class, and keys rise
        /// with declaration order throughout ImageQuery.
        /// </summary>
        public static string TranInsertCat
        {
            get
            {
                return EncryptedStrings.Get(1011706);
            }
        }
    }

    /// <summary>
    /// Non-static holder of two keyed getters. It declares no constructor and no fields, so any
    /// instance holds no data, and both values are read through the type name.
    /// </summary>
    public class Advacement
    {
        /// <summary>
        /// Delete_AdvacementSp and AdvacementSp share a stem but pass different keys, so each
        /// returns its own Get result. This class sets no order between them.
        /// </summary>
        public static string Delete_AdvacementSp
        {
            get
            {
                return EncryptedStrings.Get(1012436);
            }
        }

        public static string AdvacementSp
        {
            get
            {
                return EncryptedStrings.Get(1012555);
            }
        }
    }

    /// <summary>
    /// Holds a single keyed getter. As with the other classes, nothing here caches or checks the
    /// string that comes back.
    /// </summary>
    public class InitAuthTran
    {
        public static string TranCreateTaspAuthTran
        {
            get
            {
                return EncryptedStrings.Get(1023715);
            }
        }
    }

    /// <summary>
    /// The largest group in the file. Names mix several prefixes as declared: TranCreate_,
    /// TranAlter, TranModify, Alter, CreateInfex, MigratePriceCurrency and lower-case tranCreate.
    /// C# member lookup is case-sensitive, so tranCreateCheckedTaspFac and a TranCreate_ name are
    /// distinct members that callers must spell exactly. Every member still follows the one-line
    /// Get pattern.
    /// </summary>
    public class InitAux
    {
        public static string TranCreate_TaSpItemfac
        {
            get
            {
                return EncryptedStrings.Get(1024977);
            }
        }

        public static string TranCreate_TaspFac
        {
            get
            {
                return EncryptedStrings.Get(1026693);
            }
        }

        public static string TranCreate_TaSPConfigSP
        {
            get
            {
                return EncryptedStrings.Get(1029213);
            }
        }

        public static string TranCreate_TaspItemFav
        {
            get
            {
                return EncryptedStrings.Get(1029915);
            }
        }

        public static string TranModifyAutSRIReten
        {
            get
            {
                return EncryptedStrings.Get(1030811);
            }
        }

        public static string TranModifyFillCorrel
        {
            get
            {
                return EncryptedStrings.Get(1031095);
            }
        }

        public static string TranDeleteDuplicateFormat
        {
            get
            {
                return EncryptedStrings.Get(1031403);
            }
        }

        /// <summary>
        /// TranAlterTaspFac and TranAlterTaspFacTurnId use adjacent keys, 1032197 and 1032617, but
        /// neither getter reads the other. Reading one leaves the other untouched as far as this
        /// class is concerned.
        /// </summary>
        public static string TranAlterTaspFac
        {
            get
            {
                return EncryptedStrings.Get(1032197);
            }
        }

        public static string TranAlterTaspFacTurnId
        {
            get
            {
                return EncryptedStrings.Get(1032617);
            }
        }

        public static string TranAlterTaspTaControl
        {
            get
            {
                return EncryptedStrings.Get(1033031);
            }
        }

        public static string TranCreate_TaSpIPaVta
        {
            get
            {
                return EncryptedStrings.Get(1033465);
            }
        }

        /// <summary>
        /// AlterIpavtaUnique follows TranCreate_TaSpIPaVta by position only. The class holds
        /// nothing that records whether one value was read before the other.
        /// </summary>
        public static string AlterIpavtaUnique
        {
            get
            {
                return EncryptedStrings.Get(1036101);
            }
        }

        public static string AlterAddStationId
        {
            get
            {
                return EncryptedStrings.Get(1036409);
            }
        }

        public static string AlterGarnoVioCorrel
        {
            get
            {
                return EncryptedStrings.Get(1036825);
            }
        }

        public static string TaspAdicTable
        {
            get
            {
                return EncryptedStrings.Get(1037507);
            }
        }

        public static string AlterFactETaspFac
        {
            get
            {
                return EncryptedStrings.Get(1038203);
            }
        }

        public static string CreateInfexTaspfac_UnicNumber
        {
            get
            {
                return EncryptedStrings.Get(1039723);
            }
        }

        public static string TranCreate_TaspAdvacement
        {
            get
            {
                return EncryptedStrings.Get(1040417);
            }
        }

        public static string TranCreate_TaspAdvacementDet
        {
            get
            {
                return EncryptedStrings.Get(1041851);
            }
        }

        public static string TranCreate_TASPIPACXC
        {
            get
            {
                return EncryptedStrings.Get(1042755);
            }
        }

        public static string TranAlter_TaspItemFacDispatch
        {
            get
            {
                return EncryptedStrings.Get(1044363);
            }
        }

        /// <summary>
        /// Its key, 902207, is far below the keys of the surrounding properties, which otherwise
        /// rise with declaration order. Ordering of keys has no effect in this class, since each
        /// getter passes only its own literal to Get.
        /// </summary>
        public static string validate_TaSPConfigSP
        {
            get
            {
                return EncryptedStrings.Get(902207);
            }
        }

        public static string TranCreate_TaspDepo
        {
            get
            {
                return EncryptedStrings.Get(1044881);
            }
        }

        public static string TranCreate_TaspUserPolitics
        {
            get
            {
                return EncryptedStrings.Get(1045587);
            }
        }

        public static string TranImageAdvancement
        {
            get
            {
                return EncryptedStrings.Get(1046433);
            }
        }

        public static string TranAlterTaspItemfac_
        {
            get
            {
                return EncryptedStrings.Get(1047701);
            }
        }

        public static string MigratePriceCurrency
        {
            get
            {
                return EncryptedStrings.Get(1048437);
            }
        }

        public static string TranOrderLogistic
        {
            get
            {
                return EncryptedStrings.Get(1049455);
            }
        }

        /// <summary>
        /// Opens a block of lower-case tranCreate members with stems such as CheckedTaspFac,
        /// CheckedTaspItemfFac, CommentTaspItemfFac, CheckedUserTaspItemfFac,
        /// CheckedDateTaspItemfFac and DecimalTaspItemfFac. Each passes its own key and none
        /// depends on the others.
        /// </summary>
        public static string tranCreateCheckedTaspFac
        {
            get
            {
                return EncryptedStrings.Get(1051217);
            }
        }

        public static string tranCreateCheckedTaspItemfFac
        {
            get
            {
                return EncryptedStrings.Get(1051631);
            }
        }

        public static string tranCreateCommentTaspItemfFac
        {
            get
            {
                return EncryptedStrings.Get(1052001);
            }
        }

        public static string tranCreateCheckedUserTaspItemfFac
        {
            get
            {
                return EncryptedStrings.Get(1052391);
            }
        }

        public static string tranCreateCheckedDateTaspItemfFac
        {
            get
            {
                return EncryptedStrings.Get(1052781);
            }
        }

        public static string tranCreateDecimalTaspItemfFac
        {
            get
            {
                return EncryptedStrings.Get(1053161);
            }
        }

        public static string TaSpIPaVtaEdit
        {
            get
            {
                return EncryptedStrings.Get(1053551);
            }
        }
    }

    /// <summary>
    /// Declared static, with members mostly prefixed TranCreate_ over TaSp and Rpt stems. Others
    /// include ResetReportTables, FixTurn and the AddIncome trio. Reading a property only yields a
    /// string from Get; this class runs nothing with that string and keeps no record of reads.
    /// </summary>
    public static class InitCashBox
    {
        public static string TranCreate_TaSpCashBoxDenom
        {
            get
            {
                return EncryptedStrings.Get(1054175);
            }
        }

        public static string TranCreate_TaSpCashBoxDet
        {
            get
            {
                return EncryptedStrings.Get(1054931);
            }
        }

        public static string TranCreate_TaSpCashBox
        {
            get
            {
                return EncryptedStrings.Get(1055657);
            }
        }

        public static string TranCreate_TaSpCashBoxCons
        {
            get
            {
                return EncryptedStrings.Get(1057685);
            }
        }

        public static string TranCreate_TaSpCashBoxAudit
        {
            get
            {
                return EncryptedStrings.Get(1058501);
            }
        }

        public static string TranCreate_TaspCashBoxExtracts
        {
            get
            {
                return EncryptedStrings.Get(1059701);
            }
        }

        public static string TranCreate_index_TaSpCashBoxDate
        {
            get
            {
                return EncryptedStrings.Get(1061003);
            }
        }

        public static string TranCreate_RptSpCashBoxHead
        {
            get
            {
                return EncryptedStrings.Get(1061415);
            }
        }

        public static string TranCreate_RptSpConsolPayInst
        {
            get
            {
                return EncryptedStrings.Get(1063463);
            }
        }

        public static string TranCreate_RptSpConsolDenominationDet
        {
            get
            {
                return EncryptedStrings.Get(1065321);
            }
        }

        public static string TranCreate_RptSpPayInstUser
        {
            get
            {
                return EncryptedStrings.Get(1067421);
            }
        }

        public static string TranCreate_RptSpDenominationDetUser
        {
            get
            {
                return EncryptedStrings.Get(1070145);
            }
        }

        /// <summary>
        /// TranFix_Rpt sits among the TranCreate_Rpt members by position, but its getter is written
        /// like the rest. Its name gives it no special treatment here.
        /// </summary>
        public static string TranFix_Rpt
        {
            get
            {
                return EncryptedStrings.Get(1072999);
            }
        }

        public static string TranCreate_TaSpTurnCasher
        {
            get
            {
                return EncryptedStrings.Get(1074519);
            }
        }

        public static string TranCreate_RptSpConsolExtracts
        {
            get
            {
                return EncryptedStrings.Get(1075641);
            }
        }

        public static string TranCreate_RptSpExtractsUser
        {
            get
            {
                return EncryptedStrings.Get(1077159);
            }
        }

        public static string ResetReportTables
        {
            get
            {
                return EncryptedStrings.Get(1079179);
            }
        }

        public static string FixTurn
        {
            get
            {
                return EncryptedStrings.Get(1080121);
            }
        }

        /// <summary>
        /// AddIncome, AddIncomeUser and AddIncomeUserPay share a stem and have ascending keys,
        /// 1080505, 1080983 and 1081435. They are three separate getters, and no value is built
        /// from another.
        /// </summary>
        public static string AddIncome
        {
            get
            {
                return EncryptedStrings.Get(1080505);
            }
        }

        public static string AddIncomeUser
        {
            get
            {
                return EncryptedStrings.Get(1080983);
            }
        }

        public static string AddIncomeUserPay
        {
            get
            {
                return EncryptedStrings.Get(1081435);
            }
        }

        public static string TranCreate_RptSpIncomeUser
        {
            get
            {
                return EncryptedStrings.Get(1081883);
            }
        }

        public static string TranCreate_RptSpConsolIncome
        {
            get
            {
                return EncryptedStrings.Get(1083411);
            }
        }

        /// <summary>
        /// Comment_RptSpCashBoxHead shares its RptSpCashBoxHead stem with
        /// TranCreate_RptSpCashBoxHead above. The two pass different keys, 1084463 and 1061415, so
        /// each read returns its own Get result.
        /// </summary>
        public static string Comment_RptSpCashBoxHead
        {
            get
            {
                return EncryptedStrings.Get(1084463);
            }
        }
    }

    /// <summary>
    /// Members come in parallel sets by suffix: a base name, an AC variant, a CD variant and a
    /// Pre...CD variant. For example, ConteoSistema, ConteoSistemaAC, ConteoSistemaCD and
    /// PreConteoSistemaCD pass keys 1087647, 1096599, 1104449 and 1115529. They are four unrelated
    /// Get calls, and nothing here derives one from another.
    /// </summary>
    public class InitReportV2
    {
        public static string TranCreate_RPTV2_ArqueoCaja
        {
            get
            {
                return EncryptedStrings.Get(1084945);
            }
        }

        public static string TranCreate_RPTV2_FondoEgresoIngreso
        {
            get
            {
                return EncryptedStrings.Get(1086479);
            }
        }

        public static string TranCreate_RPTV2_ConteoSistema
        {
            get
            {
                return EncryptedStrings.Get(1087647);
            }
        }

        public static string TranCreate_RPTV2_TotalIngreso
        {
            get
            {
                return EncryptedStrings.Get(1088787);
            }
        }

        public static string TranCreate_RPTV2_MovimientoCajaIngreso
        {
            get
            {
                return EncryptedStrings.Get(1089885);
            }
        }

        public static string TranCreate_RPTV2_MovimientoCajaEgreso
        {
            get
            {
                return EncryptedStrings.Get(1090935);
            }
        }

        public static string TranCreate_RPTV2_DetalleDenom
        {
            get
            {
                return EncryptedStrings.Get(1091987);
            }
        }

        public static string TranCreate_RPTV2_AuditoriaCajero
        {
            get
            {
                return EncryptedStrings.Get(1093113);
            }
        }

        public static string TranCreate_RPTV2_FondoEgresoIngresoAC
        {
            get
            {
                return EncryptedStrings.Get(1095609);
            }
        }

        public static string TranCreate_RPTV2_ConteoSistemaAC
        {
            get
            {
                return EncryptedStrings.Get(1096599);
            }
        }

        public static string TranCreate_RPTV2_TotalIngresoAC
        {
            get
            {
                return EncryptedStrings.Get(1097683);
            }
        }

        public static string TranCreate_RPTV2_MovimientoCajaIngresoAC
        {
            get
            {
                return EncryptedStrings.Get(1098751);
            }
        }

        public static string TranCreate_RPTV2_MovimientoCajaEgresoAC
        {
            get
            {
                return EncryptedStrings.Get(1099643);
            }
        }

        public static string TranCreate_RPTV2_DetalleDenomAC
        {
            get
            {
                return EncryptedStrings.Get(1100535);
            }
        }

        /// <summary>
        /// TranCreate_RPTV2_CierreDiario heads the CD set that runs through
        /// TranCreate_RPTV2_MovimientoCajaEgresoCD. Those members include ReversoCD and
        /// DetalleCajeroCD, which have no AC counterpart in this class.
        /// </summary>
        public static string TranCreate_RPTV2_CierreDiario
        {
            get
            {
                return EncryptedStrings.Get(1101523);
            }
        }

        public static string TranCreate_RPTV2_FondoEgresoIngresoCD
        {
            get
            {
                return EncryptedStrings.Get(1103289);
            }
        }

        public static string TranCreate_RPTV2_ConteoSistemaCD
        {
            get
            {
                return EncryptedStrings.Get(1104449);
            }
        }

        public static string TranCreate_RPTV2_TotalIngresoCD
        {
            get
            {
                return EncryptedStrings.Get(1105717);
            }
        }

        public static string TranCreate_RPTV2_DetalleCajeroCD
        {
            get
            {
                return EncryptedStrings.Get(1106977);
            }
        }

        public static string TranCreate_RPTV2_DetalleDenomCD
        {
            get
            {
                return EncryptedStrings.Get(1108277);
            }
        }

        public static string TranCreate_RPTV2_MovimientoCajaIngresoCD
        {
            get
            {
                return EncryptedStrings.Get(1109393);
            }
        }

        public static string TranCreate_RPTV2_ReversoCD
        {
            get
            {
                return EncryptedStrings.Get(1110533);
            }
        }

        public static string TranCreate_RPTV2_MovimientoCajaEgresoCD
        {
            get
            {
                return EncryptedStrings.Get(1111451);
            }
        }

        /// <summary>
        /// TranCreate_RPTV2_PreCierreDiario heads the Pre set, whose names mirror the CD set with a
        /// Pre prefix. That set ends with TranCreate_RPTV2_PreCajeroMonto, which has no CD
        /// counterpart here.
        /// </summary>
        public static string TranCreate_RPTV2_PreCierreDiario
        {
            get
            {
                return EncryptedStrings.Get(1112567);
            }
        }

        public static string TranCreate_RPTV2_PreFondoEgresoIngresoCD
        {
            get
            {
                return EncryptedStrings.Get(1114351);
            }
        }

        public static string TranCreate_RPTV2_PreConteoSistemaCD
        {
            get
            {
                return EncryptedStrings.Get(1115529);
            }
        }

        public static string TranCreate_RPTV2_PreTotalIngresoCD
        {
            get
            {
                return EncryptedStrings.Get(1116815);
            }
        }

        public static string TranCreate_RPTV2_PreDetalleCajeroCD
        {
            get
            {
                return EncryptedStrings.Get(1118093);
            }
        }

        public static string TranCreate_RPTV2_PreDetalleDenomCD
        {
            get
            {
                return EncryptedStrings.Get(1119411);
            }
        }

        public static string TranCreate_RPTV2_PreMovimientoCajaIngresoCD
        {
            get
            {
                return EncryptedStrings.Get(1120545);
            }
        }

        public static string TranCreate_RPTV2_PreMovimientoCajaEgresoCD
        {
            get
            {
                return EncryptedStrings.Get(1121703);
            }
        }

        public static string TranCreate_RPTV2_PreCajeroMonto
        {
            get
            {
                return EncryptedStrings.Get(1122837);
            }
        }
    }

    /// <summary>
    /// Holds one getter, Alter_IsRettenSaclie. Read it as InitClient.Alter_IsRettenSaclie; no
    /// instance is needed.
    /// </summary>
    public class InitClient
    {
        public static string Alter_IsRettenSaclie
        {
            get
            {
                return EncryptedStrings.Get(1124019);
            }
        }
    }

    /// <summary>
    /// Declared static. It pairs base names with _Hist names, as with TranCreate_TaspCommand and
    /// TranCreate_TaspCommand_Hist, and also holds several AlterTable members and AddTaCheckRound.
    /// Each getter is independent of the others.
    /// </summary>
    public static class InitCommand
    {
        public static string TranCreate_TaspCommand
        {
            get
            {
                return EncryptedStrings.Get(1124361);
            }
        }

        public static string TranCreate_TaspCommandDet
        {
            get
            {
                return EncryptedStrings.Get(1125041);
            }
        }

        public static string TranCreate_TaspCommand_Hist
        {
            get
            {
                return EncryptedStrings.Get(1125855);
            }
        }

        public static string TranCreate_TaspCommandDet_Hist
        {
            get
            {
                return EncryptedStrings.Get(1128281);
            }
        }

        public static string AlterTableStationTaspCommandHist
        {
            get
            {
                return EncryptedStrings.Get(1129737);
            }
        }

        /// <summary>
        /// Followed by AlterTableTaSpFacUniqueSpIdConstraint, which has its own key, 1135019
        /// against 1133745 here. The two are separate reads, and this class does not require one to
        /// be read before the other.
        /// </summary>
        public static string AlterTableTaSpFacUniqueSpId
        {
            get
            {
                return EncryptedStrings.Get(1133745);
            }
        }

        public static string AlterTableTaSpFacUniqueSpIdConstraint
        {
            get
            {
                return EncryptedStrings.Get(1135019);
            }
        }

        public static string AlterTableSaconfNewReportDLL
        {
            get
            {
                return EncryptedStrings.Get(1136047);
            }
        }

        public static string AddTaCheckRound
        {
            get
            {
                return EncryptedStrings.Get(1138353);
            }
        }
    }

    /// <summary>
    /// Holds one getter. Because the class is static, TranCreateConfigUser is its only member, read
    /// through the type name.
    /// </summary>
    public static class InitConfigUser
    {
        public static string TranCreateConfigUser
        {
            get
            {
                return EncryptedStrings.Get(1140039);
            }
        }
    }

    /// <summary>
    /// Declared static. It holds TranCreate_ and TranInsert_ members for TaSp names, plus the
    /// Update..., AddSpain and CleanDenom members. Each property passes its own key, and no member
    /// refers to another.
    /// </summary>
    public static class InitCountry
    {
        public static string TranCreate_TaSpCurrencyDenomination
        {
            get
            {
                return EncryptedStrings.Get(1140895);
            }
        }

        public static string TranCreate_TaSpCountry
        {
            get
            {
                return EncryptedStrings.Get(1368921);
            }
        }

        /// <summary>
        /// Placed after TranCreate_TaSpCountry by name and position only. Both are standalone
        /// getters, so any order the two values need is left to the code that reads them.
        /// </summary>
        public static string TranInsert_TaSpCountry
        {
            get
            {
                return EncryptedStrings.Get(1370325);
            }
        }

        public static string TranCreate_TaSpCompanyDetail
        {
            get
            {
                return EncryptedStrings.Get(1381041);
            }
        }

        public static string UpdateDenomVzla
        {
            get
            {
                return EncryptedStrings.Get(1382065);
            }
        }

        public static string AddSpain
        {
            get
            {
                return EncryptedStrings.Get(1385563);
            }
        }

        public static string CleanDenom
        {
            get
            {
                return EncryptedStrings.Get(1401379);
            }
        }

        /// <summary>
        /// Differs from CleanDenom only by the AA suffix and by its key, 1401500 instead of
        /// 1401379. The two therefore return separate Get results.
        /// </summary>
        public static string CleanDenomAA
        {
            get
            {
                return EncryptedStrings.Get(1401500);
            }
        }

        public static string TranCreateTable_TaSpPayInstCurrency
        {
            get
            {
                return EncryptedStrings.Get(1401834);
            }
        }

        /// <summary>
        /// Last member in the namespace. It follows the same pattern, passing key 1402602 to Get
        /// and returning the result unchanged.
        /// </summary>
        public static string Update100InUsd
        {
            get
            {
                return EncryptedStrings.Get(1402602);
            }
        }
    }
}
