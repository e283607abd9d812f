/*
 * Holds SQL Server texts for users, levels, modules and permissions, plus trace texts of
 * UserPermissionDAL. A user in TaSpUser belongs to a level through Lvl, and a TaSpPermission row
 * grants a Menu and SubMenu pair of TaSpModules keys to a Level; the reads join TaSpModules twice
 * to name both. Users are synced from TATCLIENTES rows with BSISTEMA=2, comparing names under an
 * accent- and case-insensitive collation. TranPostPermission and TpostUserLevel use variables
 * declared by their companion declare texts.
 */
using System;
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
    public static class UserPermissionQuery
    {
        public static string TransGetUserPemission { get; } = @"select * from TaSpPermission";
        public static string GetUser { get; } = @"select * from TaSpUser";
        public static string GetLevels { get; } = @"select* from TaSplevel";
        public static string TranPostPermissionDeclare { get; } = @"DECLARE @sNiv nvarchar(100);";
        public static string TranPostPermission { get; } = @"INSERT INTO TaSpPermission ([Level], Menu, SubMenu) Values (@sNiv, @sMenu, @sSubMenu);SELECT @@IDENTITY";
        /// <summary>
        /// Both joins are inner, so a permission whose Menu or SubMenu key has no TaSpModules row
        /// is left out. Menu and Submenu are returned as names ahead of the raw TSP columns.
        /// </summary>
        public static string GetPermission { get; } = @"SELECT         TAP.Name AS Menu, TAP2.Name AS Submenu, TSP.* FROM TaSpPermission AS TSP INNER JOIN    TaSpModules AS TAP ON TSP.Menu = TAP.Key INNER JOIN  TaSpModules as TAP2 ON TSP.SubMenu = TAP2.Key";
        public static string TGetPermission { get; } = @"SELECT        TAP.Name AS Menu, TAP2.Name AS Submenu, TSP.* FROM TaSpPermission AS TSP INNER JOIN    TaSpModules AS TAP ON TSP.Menu = TAP.Key INNER JOIN  TaSpModules as TAP2 ON TSP.SubMenu = TAP2.Key
                                                        where TSP.Level = @iLevel";
        /// <summary>
        /// The inner join leaves out users whose Lvl has no TaSplevel row.
        /// </summary>
        public static string GetUserLevel { get; } = @"select r.UserKey,r.Name,r.Nime,r.Descriptn,r.Rif,r.Lvl, E.Name as LvelName from TaSpUser R INNER JOIN TaSplevel E ON R.LvL = E.LvL";
        /// <summary>
        /// Returns Respuesta 1 when a user table named TaSpPermission exists and 0 when it does
        /// not, so a caller can check before reading permissions.
        /// </summary>
        public static string CheckTablesUserPerm { get; } = @"if OBJECT_ID('TaSpPermission', 'U') Is Null 
														                BEGIN
                                                            select 0 as Respuesta
														                 END
                                                        ELSE
                                                        begin 
                                                        select 1 as Respuesta
                                                        end";
        public static string TpostUserLevel_declare { get; } = @"DECLARE @sUserKey nvarchar(50);DECLARE @iLastUserKey int; DECLARE @sUserKeys as  nvarchar(50);";
        public static string TDeleteUserLevel { get; } = @"Delete TaSpUser where UserKey = @UserKey; Delete TaSPUser Where UserKey in (select UserKey from TaSpUser as TSP where not Exists (Select * from TATCLIENTES WHere BSISTEMA=2 AND BCEDULA collate Modern_Spanish_CI_AI = TSP.Name))";
        /// <summary>
        /// TABLOCKX takes an exclusive table lock on TaSpUser for the first select. SELECT INTO
        /// then creates TaSpUsersTemp, so the text fails if that table already exists. Rows are
        /// grouped per BCEDULA, with each field taken as its MAX, and only names not yet in
        /// TaSpUser are inserted.
        /// </summary>
        public static string TpostUserLevel { get; } = @"SELECT @iLastUserKey = UserKey 
                                                        FROM    TaSpUser WITH (TABLOCKX)
                                                        select MAX(BCEDULA) as Name, MAX(BDESCRI)  as  Description ,MAX(BNIVEL)   as  Lvl, MAX(BTALLA) as Nime, MAX(BRIF) as Rif
                                                        INTO TaSpUsersTemp from TATCLIENTES Where BSISTEMA=2  
                                                        AND BCEDULA collate Modern_Spanish_CI_AI not in
                                                        (Select Name from TaSpUser) GROUP BY BCEDULA
                                                        INSERT INTO TaSpUser(Name,Descriptn,Lvl,Nime, Rif)
                                                        SELECT TSP.Name, TSP.Description , TSP.Lvl, TSP.Nime, TSP.Rif FROM TaSpUsersTemp AS TSP where not Exists (Select * from TaSpUser WHere Name collate Modern_Spanish_CI_AI  = TSP.Name)";
        public static string TGetUserLevel { get; } = @"SELECT GETDATE() as DateTime ,TU.Id
                                                              ,TU.UserKey
                                                              ,TU.Name
                                                              ,TU.Descriptn
                                                              ,TU.Nime
                                                              ,TU.Rif
                                                              ,TU.Lvl
                                                              ,(SELECT
                                                                     [Name]
                                                                 FROM TaSplevel
                                                                 WHERE LvL = TU.Lvl) AS LvelName
                                                              ,TU.IdMenu
                                                              ,(SELECT
                                                                     [Name]
                                                                 FROM TaSpModules
                                                                 WHERE [Key] = TU.IdMenu) AS Modulename
                                                          FROM TaSpUser TU
                                                          WHERE TU.Name = @sUser";
        /// <summary>
        /// Same as TGetUserLevel, except a row comes back only when both Name and Pswrd equal the
        /// parameters.
        /// </summary>
        public static string TGetUserLevelV2 { get; } = @"SELECT GETDATE() as DateTime ,TU.Id
                                                              ,TU.UserKey
                                                              ,TU.Name
                                                              ,TU.Descriptn
                                                              ,TU.Nime
                                                              ,TU.Rif
                                                              ,TU.Lvl
                                                              ,(SELECT
                                                                     [Name]
                                                                 FROM TaSplevel
                                                                 WHERE LvL = TU.Lvl) AS LvelName
                                                              ,TU.IdMenu
                                                              ,(SELECT
                                                                     [Name]
                                                                 FROM TaSpModules
                                                                 WHERE [Key] = TU.IdMenu) AS Modulename
                                                          FROM TaSpUser TU
                                                          WHERE TU.Name = @sUser and Pswrd = @sPassword";
        /// <summary>
        /// TOP 1 without ORDER BY returns one of the matching users if a name occurs more than
        /// once.
        /// </summary>
        public static string TGetUserKey { get; } = @"SELECT top 1  UserKey,* FROM [TaSpUser] where name = @sUser";
        public static string GetNameNiv { get; } = @"select Name from TaSpLevel where LvL = @iLvl";
        /// <summary>
        /// Each row carries a constant Accion of 1. The left joins keep permissions without a
        /// module and leave Module or SubModule NULL, and rows are sorted by Module name.
        /// </summary>
        public static string GetPermisologyConf { get; } = @"SELECT 1 as Accion ,TPP.Key,TAP.Name Module,TAS.Name SubModule,TPP.* FROM TaSpPermission TPP left JOIN TaSpModules TAP ON TAP.Key= TPP.Menu left JOIN TaSpModules TAS ON TAS.Key= TPP.SubMenu order by Module";
        /// <summary>
        /// Lvl is the constant 0 in every row, not a value read from TaSpPermissionDetail.
        /// </summary>
        public static string GetPermisologyConfDetail { get; } = @"SELECT TPP.Id,TAP.Name,TAS.Name as SubMenu,0 as Lvl,Habilited FROM TaSpPermissionDetail TPP left JOIN TaSpModules TAP ON TAP.Key= TPP.Menu left JOIN TaSpModules TAS ON TAS.Key= TPP.SubMenu";
        public static string InsertPoliticsSp { get; } = @"  MERGE TaSpPermission T
                                                        USING 
                                                        (select @PKL, @iMenu, @iSubMenu, @iHabilited) AS S (LvL, IDMNU, IDSML, Habilited)             
                                                        ON T.Level = S.LvL  and T.Menu = S.IDMNU and T.SubMenu = S.IDSML

                                                        WHEN MATCHED THEN UPDATE SET T.Habilited = S.Habilited 
                                                        WHEN NOT MATCHED THEN INSERT  (  [Level]
                                                                                        ,Menu
                                                                                        ,SubMenu
                                                                                        ,[Habilited]) VALUES (  S.LvL
                                                                                                                , S.IDMNU
                                                                                                                , S.IDSML
                                                                                                                , S.Habilited) ";
        public static string GetPoliticasByUser { get; } = @"DECLARE @sUser  nvarchar(50);
                                                        select @sUser =Name from TaSpUser where UserKey = @UserKey;
                                                        BEGIN TRY DROP TABLE #Modulos END TRY BEGIN CATCH END CATCH
                                                        CREATE TABLE #Modulos (Menu int, SubMenu int)
                                                        INSERT INTO #Modulos SELECT DISTINCT(Menu), SubMenu
                                                        FROM [dbo].[TaSpPermission] where Level in (select Lvl from TaSpUser where Name = @sUser)
                                                        select SubMenu from #Modulos where Menu = 1";

        // Trace texts of UserPermissionDAL and the key of the "seller assigned on customer" politic.
        public static string Controller { get; } = "UserPermissionDAL";
        public static string FinControlle { get; } = "UserPermissionDAL: fin";
        public static string InicioCon { get; } = "Inicio consulta de permisos del usuario";
        public static string ConsultaNivel { get; } = "Consulta del nivel del usuario";
        public static string FinConsultaNivel { get; } = "Fin consulta del nivel del usuario";
        public static string InicioConsultaPermisos { get; } = "Inicio consulta de permisos";
        public static string FinConsultaPermisos { get; } = "Fin consulta de permisos";
        public static string InicioForPermiso { get; } = "Inicio recorrido de permisos";
        public static string FinForPermiso { get; } = "Fin recorrido de permisos";
        public static string InicioPolitica { get; } = "Inicio politicas";
        public static string FinPolitica { get; } = "Fin politicas";
        public static string idCustomer { get; } = "idCustomer";
    }
}
