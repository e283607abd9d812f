/*
 * Holds SQL Server text as static read-only strings for station records in TaSpStation and their
 * configuration rows in TaSpConfigStation, plus storage-audit reads and two setup classes. A
 * configuration row points to its station through IdStation = StationKey, and several reads also
 * match the station's Peri and Conf to the row's Predicate and Distinction. Most texts bind
 * @-named parameters, while TGet5Station carries a token that is replaced in the text before it
 * runs. SPV107 holds a schema change. SPV108 sizes TGet5Station by the license's station count,
 * posts the rows through a TaLicense object, and can empty the SQLite station table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>
    /// Each member is a get-only auto property set once, so every read returns the same string.
    /// Callers change a text only by building a new string, as SPV108 does with Replace.
    /// </summary>
    public static class ConfigStationQuery
    {
        /// <summary>
        /// Returns at most one row, with every column and no ORDER BY, so an empty result means
        /// TaSpStation has no rows.
        /// </summary>
        public static string CheckTaSpStation { get; } = @"select top 1 * from TaSpStation" ;
        public static string AddStation { get; } = @"INSERT INTO [dbo].[TaSpStation] ([StatName],[StationQty],[StationVersion],[StastusLast],[RIF],[LicenseKey],[licenseKeyTemp],[AtiveAt],[TypeLicence],[ExpiredAt],[SerialCode]
            ,[BraneNix],[BachAuthorization],[IntegrationMp]	,[Printer]	,[MainProcessQty]	,[TouchScreen]	,[TypeStation]	,[UpdatedAt]	,[CreatedAt])VALUES
        (@StatName,@StationQty,@StationVersion,@StastusLast,@RIF,@LicenseKey,@licenseKeyTemp,@AtiveAt,@TypeLicence,@ExpiredAt,@SerialCode,@BraneNix,
            @BachAuthorization,@IntegrationMp,@Printer,@MainProcessQty,@TouchScreen,@TypeStation,@UpdatedAt,@CreatedAt);";
        /// <summary>
        /// Adds one Key/Value row tied to a configuration row by IdConfigStation. CreateAt and
        /// UpdateAt come from the caller, not from the server clock.
        /// </summary>
        public static string AddPeripheric { get; } = @"INSERT INTO [dbo].[TaSpConfigsPeripherics]([IdConfigStation],[Value],	[Key],[CreateAt],	[UpdateAt])VALUES
                                                      (@IdConfigStation,@Value,@Key,@CreateAt,@UpdateAt);";
        public static string AddConfStattion { get; } = @"INSERT INTO [dbo].[TaSpConfigStation]([Name],[TypeStat],[IsMain],[IsActive],[Bof],[Predicate],[Rif],[Ip],
                                                          [Port],[IdStation],[UpdateAt],[CreatedAt])VALUES
                                                          (@Name,@TypeStat,@IsMain,@IsActive,@Bof,@Predicate,@Rif,@Ip,
                                                           @Port,@IdStation,@UpdateAt,@CreatedAt);SELECT @@IDENTITY";
        public static string GetStation { get; } = @"SELECT [StationKey],[StatName],[StationQty],[StationVersion],[StastusLast],[RIF],[LicenseKey],[AtiveAt],[TypeLicence],[ExpiredAt],[SerialCode]
                                                    ,[BraneNix],[BachAuthorization],[IntegrationMp]	,[Printer]	,[MainProcessQty]	,[TouchScreen]	,[TypeStation]	,[UpdatedAt]	,[CreatedAt]
                                                    FROM [TaSpStation]";
        /// <summary>
        /// The inner join drops stations that have no configuration row and repeats a station once
        /// for each of its rows. CB.* and CA.* come after the named columns, so some column names
        /// appear twice in the result.
        /// </summary>
        public static string GetStationDetail { get; } = @" select 
                                                            CA.StationKey,CA.StatName,CA.StationQty,CA.StatNumber,CA.StationVersion,CA.StastusLast
                                                            ,CB.*, CA.* FROM TaSpStation CA
                                                            INNER JOIN TaSpConfigStation CB ON CA.StationKey=CB.IdStation order by CB.AssigBy";
        /// <summary>
        /// There is no WHERE clause, so every row of TaSpStation gets the same values, CreatedAt
        /// included.
        /// </summary>
        public static string PutStation { get; } = @"UPDATE TaSpStation SET [StatName]=@StatName,[StationQty]=@StationQty,[StationVersion]=@StationVersion,[StastusLast]=@StastusLast,
                                                    [RIF]=@RIF,[LicenseKey]=@LicenseKey,[AtiveAt]=@AtiveAt,[TypeLicence]=@TypeLicence,[ExpiredAt]=@ExpiredAt,[SerialCode]=@SerialCode
                                                    ,[BraneNix]=@BraneNix,[BachAuthorization]=@BachAuthorization,[IntegrationMp]=@IntegrationMp,[Printer]=@Printer,
                                                    [MainProcessQty]=@MainProcessQty,[TouchScreen]=@TouchScreen,[TypeStation]=@TypeStation,[UpdatedAt]=@UpdatedAt,[CreatedAt]=@CreatedAt; ";
        /// <summary>
        /// There is no WHERE clause here either, so every row of TaSpConfigStation receives the
        /// same values.
        /// </summary>
        public static string PutConfStation { get; } = @"UPDATE TaSpConfigStation SET [Name]=@Name,[TypeStat]=@TypeStat,[IsMain]=@IsMain,[IsActive]=@IsActive,[Bof]=@Bof,[Predicate]=@Predicate,
                                                         [Rif]=@Rif,[Ip]=@Ip,[Port]=@Port,[IdStation]=@IdStation,[UpdateAt]=@UpdateAt,[CreatedAt]=@CreatedAt";
        /// <summary>
        /// The test AssigBy = '' matches only an empty string, because NULL = '' is not true in
        /// SQL. StatusAssingB is compared with the text '0'.
        /// </summary>
        public static string GetStationNoConfig { get; } = @"select LicenseKey from TaSpStation where AssigBy = '' OR StatusAssingB='0' ";
        public static string GetAssginedStation { get; } = @"select TSS.*, TSP.* from TaSpStation TSS
                                                            INNER JOIN TaSpConfigStation TSP ON TSP.IdStation=TSS.StationKey 
                                                            where LicenseKey = @LicenseKey";
        public static string TAddStation { get; } = @"insert into TaSpStation (StatName,StationQty,StationVersion,StastusLast, RIF,LicenseKey,AtiveAt,Optionmenu,TypeLicence,ExpiredAt, 
                        SerialCode,BraneNix,BachAuthorization,IntegrationMp,Printer,MainProcessQty,
                        TouchScreen,TypeStation,  UpdatedAt,CreatedAt,Assigned,Conf,Peri,LicenseLink,StatNumber,StatMigrate) values (@StatName,
                        @StationQty,@StationVersion,@StastusLast,@RIF,@LicenseKey,@AtiveAt,@Optionmenu,@TypeLicence,@ExpiredAt,@SerialCode,
                        @BraneNix,@BachAuthorization,@IntegrationMp,@Printer,@MainProcessQty,@TouchScreen,
                        @TypeStation,@UpdatedAt,@CreatedAt,@Assigned,@Conf,@Peri,@LicenseLink,@StatNumber,@StatMigrate); select @@identity";
        public static string TAddStationNew { get; } = @"insert into TaSpStation (StatName,StationQty,StationVersion,StastusLast, RIF,LicenseKey,AtiveAt,Optionmenu,TypeLicence,ExpiredAt, 
                        SerialCode,BraneNix,BachAuthorization,IntegrationMp,Printer,MainProcessQty,
                        TouchScreen,TypeStation,  UpdatedAt,CreatedAt,Assigned,Conf,Peri,LicenseLink,StatNumber,StatMigrate) values (@StatName,
                        @StationQty,@StationVersion,@StastusLast,@RIF,@LicenseKey,@AtiveAt,@Optionmenu,@TypeLicence,@ExpiredAt,@SerialCode,
                        @BraneNix,@BachAuthorization,@IntegrationMp,@Printer,@MainProcessQty,@TouchScreen,
                        @TypeStation,@UpdatedAt,@CreatedAt,@Assigned,@Conf,@Peri,@LicenseLink,(select isnull(max (STN.StatNumber), 0) +1 from TaSpStation STN),@StatMigrate); select StatNumber from TaSpStation where StationKey = @@identity";
        /// <summary>
        /// Returns every station without filter and without the Conf and Peri columns.
        /// </summary>
        public static string TGetStation { get; } = @"select StationKey,StatNumber, StatName,StationQty,StationVersion,StastusLast, TypeLicence,RIF,ExpiredAt,SerialCode,AtiveAt,
                                                    BraneNix,BachAuthorization,IntegrationMp,Printer,MainProcessQty,TouchScreen,TypeStation,Assigned,
                                                    LicenseKey,Optionmenu,LicenseLink,UpdateMigrateStatus,StatMigrate
                                                     from TaSpStation";
        public static string TGet5Station { get; } = @"SELECT TOP @sStationQty StationKey,StatNumber, StatName,StationQty,StationVersion,StastusLast, TypeLicence,RIF,ExpiredAt,SerialCode,AtiveAt,
                                                    BraneNix,BachAuthorization,IntegrationMp,Printer,MainProcessQty,TouchScreen,TypeStation,LicenseKey,Assigned,Optionmenu,LicenseLink,UpdateMigrateStatus
                                                     from TaSpStation";
        public static string TGetStationStatus { get; } = @"AND StationQty = @StationQty AND Optionmenu = @sOptionmenu AND StastusLast = @sStastusLast ";
        /// <summary>
        /// The join is written as LEFT JOIN, but the WHERE tests on CB.Distinction, Peri =
        /// Predicate and Conf = Distinction are not true when CB is NULL. Stations without a
        /// matching configuration row therefore drop out of the result.
        /// </summary>
        public static string TGetStationDetail { get; } = @" select 
                                                            CA.StationKey,CA.StatNumber, CA.StatName,CA.StationQty,CA.StationVersion,CA.StastusLast
                                                            ,CB.*, CA.* FROM TaSpStation CA
                                                            LEFT JOIN TaSpConfigStation CB ON CA.StationKey=CB.IdStation where CB.Distinction is not null AND CA.Peri = CB.Predicate and CA.Conf = CB.Distinction order by CB.AssigBy, CA.StationKey
                                                            ";
        /// <summary>
        /// Here the Peri and Conf matches sit in the ON clause. Each station with stationQty &gt; 0
        /// and optionMenu &gt; 0 appears once per matching row, or once with NULL CB columns, and
        /// in that case Name falls back to StatName and Port to 0. Station columns carry a CA
        /// prefix, and Peri is returned as predet, so they do not clash with the CB names.
        /// </summary>
        public static string TGetStationDetailNew { get; } = @" select 
                                                            CA.StationKey,CA.StatNumber, CA.StatName,CA.StationQty,CA.StationVersion,CA.StastusLast
                                                            ,CB.Id, isnull(CB.Name,CA.StatName) as Name,CB.TypeStat,CB.IsMain,CB.IsActive,CB.Bof,CB.Predicate,CB.Rif,CB.Ip,
                                                            isnull(CB.Port,0) as Port,CB.UpdateAt,CB.CreatedAt,CB.AssigBy,CB.IdStation,CB.StatusAssingB,CB.DeleteBy,CB.DeleteAt,CB.Distinction,
                                                            CA.StationKey as CAStationKey,CA.StatName as CAStatName,CA.StationQty as  CAStationQty,CA.StationVersion as CAStationVersion,CA.StastusLast as CASastusLast, CA.TypeLicence as CATypeLicence,
                                                            CA.RIF as CARIF,CA.ExpiredAt as CAExpiredAt,CA.SerialCode as CASerialCode,CA.AtiveAt as CAAtiveAt,
                                                            CA.BraneNix as CABraneNix,CA.BachAuthorization as CABachAuthorization,CA.IntegrationMp as CAIntegrationMp,
                                                            CA.Printer as CAPrinter,CA.MainProcessQty as CAMainProcessQty,CA.TouchScreen as CATouchScreen,CA.TypeStation as CATypeStation,
                                                            CA.Assigned as CAAssigned,CA.LicenseKey as CALicenseKey,CA.LicenseLink as CALicenseLink,CA.UpdateMigrateStatus CAUpdateMigrateStatus,CA.StatMigrate as CAStatMigrate,CA.Optionmenu CAOptionmenu,
                                                            CA.Peri as predet
                                                            FROM  TaSpStation CA
                                                            LEFT JOIN TaSpConfigStation CB ON CA.StationKey=CB.IdStation  and CA.Peri = CB.Predicate	and CA.Conf = CB.Distinction
                                                            where CA.stationQty > 0 and CA.optionMenu>0 order by CA.StatName";
        public static string TPutStation { get; } = @"UPDATE TaSpStation SET StationQty=@StationQty,StationVersion=@StationVersion,
                                                    StastusLast=@StastusLast,Peri=@Peri,Conf=@Conf
                                                    ,AtiveAt=@AtiveAt,ExpiredAt=@ExpiredAt,UpdatedAt=@UpdatedAt,
                                                    Optionmenu=@Optionmenu, Assigned=@Assigned, UpdateMigrateStatus=@UpdateMigrateStatus where StationKey = @StationKey; ";
        /// <summary>
        /// Uses the same text as TPutStation, so unassigning runs the full update with the new
        /// Assigned value and every other bound column.
        /// </summary>
        public static string Unasign { get; } = TPutStation;

        /// <summary>
        /// Returns stations whose StationQty and StationVersion are both above zero, including Conf
        /// and Peri.
        /// </summary>
        public static string TV2station { get; } = @"SELECT        TaSpStation.StationKey, TaSpStation.StatNumber, TaSpStation.StatName, TaSpStation.StationQty, TaSpStation.StationVersion, TaSpStation.StastusLast, 
                         TaSpStation.TypeLicence, TaSpStation.RIF, TaSpStation.ExpiredAt, TaSpStation.SerialCode, TaSpStation.AtiveAt, TaSpStation.BraneNix, 
                         TaSpStation.BachAuthorization, TaSpStation.IntegrationMp, TaSpStation.Printer, TaSpStation.MainProcessQty, TaSpStation.TouchScreen, TaSpStation.TypeStation,
                          TaSpStation.Assigned, TaSpStation.LicenseKey,TaSpStation.Optionmenu, TaSpStation.LicenseLink, TaSpStation.UpdateMigrateStatus, TaSpStation.StatMigrate, 
                         TaSpStation.UpdatedAt, TaSpStation.CreatedAt, TaSpStation.Conf, TaSpStation.Peri
FROM            TaSpStation  where StationQty > 0 and StationVersion > 0";

        public static string AddStationConfigV2 { get; } = @"INSERT INTO[dbo].[TaSpConfigStation]([Name],[TypeStat],[IsMain],[IsActive],[Bof],[Predicate],[Rif],[Ip],
                                                          [Port],[IdStation],[UpdateAt],[CreatedAt], AssigBy, StatusAssingB,Distinction)VALUES
                                                          (@Name,@TypeStat,@IsMain,@IsActive,@Bof,@Predicate,@Rif,@Ip,
                                                           @Port,@IdStation,@UpdateAt,@CreatedAt, @AssigBy, @StatusAssingB,@Distinction);SELECT @@IDENTITY";

        public static string GetStationTypes { get; } = @"select Name from TaSpItemStation where category = @sSection";

        /// <summary>
        /// Returns each configuration Name once, counting only rows whose IdStation points to an
        /// existing station.
        /// </summary>
        public static string GetCategoryConf { get; } = @"SELECT distinct(TSC.Name) as Name FROM TaSpConfigStation TSC INNER JOIN TaSpStation  TSS ON TSC.IdStation=TSS.StationKey";
        public static string GetItemByCategory { get; } = @"SELECT distinct(TSC.Predicate) as Name FROM TaSpConfigStation TSC INNER JOIN TaSpStation  TSS ON TSC.IdStation=TSS.StationKey where TSC.Name = @sCategory";

        public static string GetStationWithPrinter { get; } = @"SELECT  CC.TypeStat,CC.Name as CCName, CC.Predicate as CCPredicate,CS.*
                                                             FROM TaSpConfigStation CC
                                                             LEFT JOIN TaSpStation CS ON CC.IdStation=CS.StationKey where cc.name like @sName order by CC.AssigBy";

        /// <summary>
        /// Returns one row per configuration row joined to its station. DISTINCT removes only rows
        /// that are equal in every listed column.
        /// </summary>
        public static string GetAllStation { get; } = @"SELECT DISTINCT CS.StationKey
                                                            ,CS.StatNumber
                                                            ,CS.StatName
                                                            ,CS.StationQty
                                                            ,CS.StationVersion
                                                            ,CS.StastusLast
                                                            ,CC.Id
                                                            ,CC.Name
                                                            ,CC.TypeStat
                                                            ,CC.IsMain
                                                            ,CC.IsActive
                                                            ,CC.Bof
                                                            ,CC.Predicate
                                                            ,CC.Rif
                                                            ,CC.Ip
                                                            ,CC.Port
                                                            ,CC.UpdateAt
                                                            ,CC.CreatedAt
                                                            ,CC.AssigBy
                                                            ,CC.IdStation
                                                            ,CC.StatusAssingB
                                                            ,CC.DeleteBy
                                                            ,CC.DeleteAt
                                                            ,CC.Distinction
                                                            ,CS.TypeLicence
                                                            ,CS.RIF
                                                            ,CS.ExpiredAt
                                                            ,CS.SerialCode
                                                            ,CS.AtiveAt
                                                            ,CS.BraneNix
                                                            ,CS.BachAuthorization
                                                            ,CS.IntegrationMp
                                                            ,CS.Printer
                                                            ,CS.MainProcessQty
                                                            ,CS.TouchScreen
                                                            ,CS.TypeStation
                                                            ,CS.Assigned
                                                            ,CS.LicenseKey
                                                            ,CS.Optionmenu
                                                            ,CS.LicenseLink
                                                            ,CS.UpdateMigrateStatus
                                                            ,CS.StatMigrate
                                                            ,CS.UpdatedAt
                                                            ,CS.CreatedAt
                                                            ,CS.Conf
                                                            ,CS.Peri
                                                            FROM[dbo].[TaSpStation] CS
                                                                INNER JOIN TaSpConfigStation CC
                                                                    ON CC.IdStation = CS.StationKey";

        /// <summary>
        /// Builds station rows from existing ones with fixed values: TypeLicence 'N', empty strings
        /// for the license and device fields, UpdateMigrateStatus 0 and both dates from the
        /// server's GETDATE(). It keeps rows with StatusLast = 0 and Optionmenu &gt; 0, and does
        /// not return StationKey.
        /// </summary>
        public static string MigrateNewStationFL { get; } = @"SELECT       
                                                        CS.StatNumber
                                                        ,CS.StatName
                                                        ,CS.StationQty
                                                        ,CS.StationVersion
                                                        ,CS.StastusLast
                                                         , 'N' as TypeLicence
                                                         , '' as RIF
                                                         , '' as ExpiredAt
                                                         , '' as SerialCode
                                                         , '' as AtiveAt
                                                         , '' as BraneNix
                                                            , '' as  BachAuthorization
                                                            , '' as IntegrationMp
                                                            , '' as Printer
                                                            , '' as MainProcessQty
                                                            , '' as  TouchScreen
                                                            , '' as TypeStation
                                                        ,CS.Assigned
                                                        ,CS.LicenseKey
                                                        ,CS.Optionmenu
                                                        ,CS.LicenseLink
                                                        ,0 as UpdateMigrateStatus
                                                        ,CS.StatMigrate
                                                        , GETDATE() as UpdatedAt
                                                        , GETDATE() as CreatedAt
                                                        ,CS.Conf
                                                        ,CS.Peri
                                                        FROM[dbo].[TaSpStation] CS
                                                        where StatusLast = 0 and Optionmenu > 0";

        public static string ConfigItemStationDeclare { get; } = @"Declare @sSection  nvarchar(max),  @sPeri  nvarchar(max),  @sConf  nvarchar(max), @IdStation int";
        /// <summary>
        /// Adds an item row: Name is the section, Predicate the item and Distinction the conf
        /// value. TypeStat is read from the TaSpItemStation row with that category and name; it is
        /// NULL when none matches, and the insert fails when several match. IsActive and
        /// StatusAssingB are 'TRUE', and Rif, Ip, Port and AssigBy are empty.
        /// </summary>
        public static string ConfigItemStation { get; } = @"INSERT INTO TaSpConfigStation (Name, TypeStat, IsActive, Predicate, Rif, Ip, Port, AssigBy, 
                                                            StatusAssingB, UpdateAt, CreatedAt, IdStation, Distinction) Values (@sSection, 
                                                            (select TypeGrup from TaSpItemStation where [Category] = @sSection and Name = @sPeri),
                                                            'TRUE', @sPeri,'','','','',
                                                            'TRUE',GETDATE(),GETDATE(), @IdStation, @sConf
                                                             ) ";
        /// <summary>
        /// Adds the section's category row, with TypeStat fixed at 1, IsActive and StatusAssingB
        /// 'FALSE', and an empty Predicate. The empty Predicate is what separates it from the item
        /// rows of the same section.
        /// </summary>
        public static string ConfigCategoryStation { get; } = @"INSERT INTO TaSpConfigStation (Name, TypeStat, IsActive, Predicate, Rif, Ip, Port, AssigBy, 
                                                            StatusAssingB, UpdateAt, CreatedAt, IdStation, Distinction) Values (@sSection,
                                                            1,
                                                            'FALSE','','','','',
                                                            '',
                                                            'FALSE',GETDATE(),GETDATE(), @IdStation, @sConf
                                                             )";
        /// <summary>
        /// Predicate is not filtered, so this deletes every row of the station, section and conf
        /// value, item rows and the category row alike.
        /// </summary>
        public static string CleanConfigStatItem { get; } = @"Delete TaSpConfigStation where IdStation = @IdStation and Name = @sSection and Distinction = @sConf";
        /// <summary>
        /// Uses the same condition as CleanConfigStatItem and removes the same rows.
        /// </summary>
        public static string CleanConfigStatCategory { get; } = @"Delete TaSpConfigStation where IdStation = @IdStation and Name = @sSection and Distinction = @sConf";

        /// <summary>
        /// Returns the Distinction of each row of the section for the station, one value per row,
        /// so duplicates repeat.
        /// </summary>
        public static string GetConfigStatItem { get; } = @"Select Distinction from TaSpConfigStation where IdStation = @IdStation and Name = @sSection";
        /// <summary>
        /// Has the same condition as GetConfigStatItem, apart from a trailing space.
        /// </summary>
        public static string GetConfigStatCategory { get; } = @"Select Distinction from TaSpConfigStation where IdStation = @IdStation and Name = @sSection ";
        /// <summary>
        /// Reads every row of TVAL001 with BOF returned as Bof, where a NULL BOF becomes 'FALSE'.
        /// All other columns come back as stored.
        /// </summary>
        public static string MigrateConfigV2 { get; } = @"SELECT Terminal, TipoEstacion, Estacion, Principal, isNull(BOF, 'FALSE') as Bof, Activo, ListaImpresora, ListaLectora,rif1,ip,Puerto 
                                                            FROM TVAL001";

        //Favs
        public static string GetFavs { get; } = @"Select stkp.* from TPV_STKP_FAV as Stkp where Stkp.IDFAV = @IDFAV";

        /// <summary>Stations with their configuration as encrypted JSON; {0} is a station key or the text NULL (all), {1} the branch.</summary>
        public static string TGetStationEncrypt { get; } = @"SELECT CONVERT(VARCHAR(20), s.StationKey) AS id, s.StatName AS name, ISNULL(s.StastusLast, 0) AS status, s.Conf AS [key]
                                                             FROM TaSpStation s WHERE ('{0}' = 'NULL' OR CONVERT(VARCHAR(20), s.StationKey) = '{0}')
                                                               AND EXISTS (SELECT 1 FROM TaSpConfigStation c WHERE c.IdStation = s.StationKey AND ISNULL(c.Bof, '{1}') = '{1}')";
        /// <summary>Stations of the branch {0} with no configuration assigned.</summary>
        public static string TGetStationEncryptNo { get; } = @"SELECT CONVERT(VARCHAR(20), s.StationKey) AS id, s.StatName AS name FROM TaSpStation s
                                                               WHERE (ISNULL(s.AssigBy, '') = '' OR s.StatusAssingB = '0') AND NOT EXISTS (SELECT 1 FROM TaSpConfigStation c WHERE c.IdStation = s.StationKey AND c.Bof <> '{0}')";
        /// <summary>A station ({0}) and its configuration rows in the branch {1}: two result sets.</summary>
        public static string TGetStations { get; } = @"SELECT * FROM TaSpStation WHERE CONVERT(VARCHAR(20), StationKey) = '{0}';
                                                       SELECT * FROM TaSpConfigStation WHERE CONVERT(VARCHAR(20), IdStation) = '{0}' AND ISNULL(Bof, '{1}') = '{1}';";
        /// <summary>Station types (JSON list read by ConfigStationDAL).</summary>
        public static string TGetStationType { get; } = @"[{""id"":1,""name"":""CAJA""},{""id"":2,""name"":""PEDIDOS""},{""id"":3,""name"":""RESTAURANTE""}]";
        /// <summary>Configuration categories of the system.</summary>
        public static string TGetCatConfSys { get; } = @"SELECT DISTINCT CONVERT(VARCHAR(10), TypeGrup) AS id, Category AS name FROM TaSpItemStation ORDER BY name";
        /// <summary>Items of each configuration category, with the value the station has for it.</summary>
        public static string TGetItemsByCat { get; } = @"SELECT i.Category AS category, i.Name AS name, c.Distinction AS value FROM TaSpItemStation i
                                                         LEFT JOIN TaSpConfigStation c ON c.Name = i.Category AND c.Predicate = i.Name ORDER BY i.Category, i.Name";
    }

    public static class StorageQuery
    {
        /// <summary>
        /// The three-part name fixes the database, so TaSpAudit is read from that database whatever
        /// database the connection opened.
        /// </summary>
        public static string GetStorage { get; } = @"SELECT [Id]
                                                    ,[Name]
                                                    ,[TotalSpace]
                                                    ,[FreeSpace]
                                                    ,[Space]
                                                    ,[UpdatedAt]
                                                    ,[CreatedAt]
                                                    FROM [GD.GarnoVio.POS].[dbo].[TaSpAudit]";
        public static string GetStorageDetail { get; } = @"SELECT [Id]
                                                            ,[IdAudit]
                                                            ,[Key]
                                                            ,[Value]
                                                            ,[UpdatedAt]
                                                            ,[CreatedAt]
                                                            FROM [dbo].[TaSpAuditDetail] where IdAudit=@idAudit";
    }

    /// <summary>
    /// Holds a schema-change text; the constructor does no work.
    /// </summary>
    public class SPV107
    {
        /// <summary>
        /// The new column is nullable and the text has no WITH VALUES, so existing rows keep NULL
        /// and only later inserts that omit the column get 0. Running the text a second time fails
        /// because the column already exists.
        /// </summary>
        public static string Alter_TaspStation_Status { get; } = @"alter table TaSpStation add StastusLast int default 0;";

        public SPV107()
        {
            

        }
    }

    public class SPV108 : GarnoVio.Package.DAL.TBaseProyectDAL
    {
        /// <summary>
        /// The lock object is static, so MigrateStatToLicense runs one call at a time across every
        /// SPV108 instance in the process.
        /// </summary>
        private static object oLock = new object();

        public SPV108()
        {
        }

        /// <summary>
        /// Reads the license for sKey, fetches as many stations as it allows and posts their
        /// details through the license object. It returns without effect when verification reports
        /// an error.
        /// </summary>
        public void MigrateStatToLicense(string sKey)
        {
            // This runs before the lock. The Get_List_SqlServer call below reads this.BD from the
            // base class.
            base.Inicializar(sKey);
            lock (oLock)
            {
                BraneNix.TaLicense lic;
                // The license object takes its connection from TFuncSP.GetConexFormatLicense(sKey)
                // and its API key from ApiConex.
                lic = new BraneNix.TaLicense(TFuncSP.GetConexFormatLicense(sKey), GarnoVio.SimplitPOS.Util.ApiConex.ApiKey(), "", false);
                // Verification gets zeros, "0", empty strings and false. Only the branch, from
                // TFuncSP.GetBoffice(sKey), depends on sKey, and the outcome is read back from
                // lic.Error.
                lic.VerificarLicencia(0,
                "0", "0", "0"
                , "", "", false, "", "",
                TFuncSP.GetBoffice(sKey), "");
                // A negative Error ends the method before any station is read or posted.
                // StationQty is used only after this check.
                if (lic.Error < 0)
                    return;
                // The token is replaced by plain text, so a StationQty of 3 produces "SELECT TOP 3
                // StationKey, ..." with no ORDER BY.
                string sSQl = ConfigStationQuery.TGet5Station.Replace("@sStationQty", lic.StationQty.ToString());
                // Runs the query on this.BD and maps each row to a TStationDetail_DTO.
                List<TStationDetail_DTO> list = base.Get_List_SqlServer<TStationDetail_DTO>(this.BD, sSQl, false, false);
                // Sends the whole list in one call; success and Error are read afterwards.
                Boolean bPrueba = lic.PostStationDetail(list);
                int iError = lic.Error;
            }
        }

        /// <summary>
        /// Empties the SQLite station table in the database named by TFuncSP._sBD.
        /// </summary>
        public void ClearLicenseSqlite()
        {
            GarnoVio.Package.SQLite.TIDBMSQLite a = new GarnoVio.Package.SQLite.TDBMSQLite();
            try
            {
                string sql = "delete from TaSpStation";
                // There is no WHERE clause, so every row is deleted. The result code comes back in
                // iError.
                int iError = a.ExecuteTran(TFuncSP._sBD, sql, false, GarnoVio.Package.SQLite.ExtBDSqlite.db);
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so any failure reaches the
                // caller unchanged.
                throw;
            }
        }

    }
}
