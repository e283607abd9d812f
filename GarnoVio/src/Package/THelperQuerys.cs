/*
 * Builds T-SQL text for the WebApi's database work from fixed query templates held in static
 * string properties. Each builder method checks its input with THelperValidate.TIsNullOrEmpty and
 * reports a missing value through THelperInfoEstatus.ArgumentNull. It then fills the matching
 * template's placeholder tokens with string.Replace. The params overloads fill one template per
 * name and join the copies with carriage returns into a single batch. Templates use several token
 * spellings ([xDynamicData], {xDynamicData}, {0}, [TOP], [xCampos], [xWhere], [SQL]), and each
 * builder replaces only the token its own calls name. Nothing here executes SQL, and no state is
 * kept between calls.
 */
using System;

namespace GarnoVio.Package
{
    /// <summary>
    /// Clase  THelperQuerys
    /// Clase que se encarga de centralizar todo lo referente a las consultas de BD (WebApi)
    /// </summary>
    public static class THelperQuerys
    {
        /// <summary>
        /// Informacion de la BD [xDynamicData]
        /// </summary>
        public static string InfoBD(string sBd)
        {
            // sBd becomes the database name in the USE line of GetInfoBD, so an empty value is
            // reported through THelperInfoEstatus rather than handled here.
            if (THelperValidate.TIsNullOrEmpty(sBd))
            {
                // The label names the method and parameter so the status report can point to where
                // the empty argument came from.
                THelperInfoEstatus.ArgumentNull("Query -> InfoBD -> sBd");
            }

            // The whole bracketed token is replaced, brackets included, so "Ventas" yields "USE
            // Ventas". Every later DB_NAME() in the batch then refers to that database. The caller
            // must supply any brackets or quoting the name needs.
            return GetInfoBD.Replace("[xDynamicData]", sBd);
        }

        /// <summary>
        /// Informacion de la Tabla [xDynamicData]
        /// </summary>
        public static string InfoTable(string sTable)
        {
            // sTable is inserted into several table and object references inside GetInfoTable, so
            // it is checked before any substitution.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            // The token searched for is the value of THelperConstantesCore.sDynamicData, not a
            // literal here. GetInfoTable writes the token both as [xDynamicData] (in its USE line)
            // and as {xDynamicData} (in its table filters), so only the spelling equal to that
            // constant is filled in.
            return GetInfoTable.Replace(THelperConstantesCore.sDynamicData, sTable);
        }

        /// <summary>
        /// Obtener lista de todas las Bases de Datos
        /// </summary>
        public static string GetListBasicInfoBD
        {
            // Takes no input and needs no substitution, so the text is returned as is and runs in
            // whatever database the connection is using.
            get
            {
                // Returns one row per database on the server from the sys.databases catalog, with
                // columns renamed to the Id, Name, CreateDate, Level, Collation and UserAccess
                // aliases so callers can map them by those names.
                return @"
                            SELECT  
                                    [database_id] AS [Id]
                                    ,[name] AS [Name]
                                    ,[create_date] AS [CreateDate]
                                    ,[compatibility_level] AS [Level]
                                    ,[collation_name] AS [Collation]
                                    ,[user_access_desc] AS [UserAccess]
                            FROM    sys.databases 
                            ;
                    ";
            }
        }

        /// <summary>
        /// Obtener lista de todas las Bases de Datos
        /// </summary>
        public static string GetListInfoBD
        {
            // A shorter form of GetListBasicInfoBD for callers that only need the id, the name and
            // the access mode.
            get
            {
                // Reads the same sys.databases rows as GetListBasicInfoBD but returns only id,
                // name and user access description.
                return @"
                            SELECT  
                                    [database_id] AS [Id]
                                    ,[name] AS [Name]
                                    ,[user_access_desc] AS [UserAccess]
                            FROM    sys.databases 
                            ;
                    ";
            }
        }

        /// <summary>
        /// Informacion de las Bases de Datos
        /// </summary>
        public static string GetInfoBD
        {
            // Only the [xDynamicData] token in the USE line is meant to be filled, which InfoBD
            // does. The other statements work on the current database through DB_NAME().
            get
            {
                // One batch that returns many result sets. After USE changes context, each SELECT
                // gives a label in [Strings] and a value in [Names], and some add further
                // [Strings]/[Names] columns. Sizes in sys.database_files and sys.master_files are
                // counts of 8 KB pages, so SUM(size) / 128.0 is megabytes: 2560 pages gives 20.00.
                // In sys.master_files, type 1 rows are log files and type 0 rows are data files.
                // In msdb.dbo.backupset, type 'I', 'D' and 'L' select differential, full and log
                // backups.
                return @"USE [xDynamicData]
	                        SELECT  
		                        'Nombre de la Base de datos:' AS [Strings]
		                        ,[name] AS [Names]
	                        FROM    sys.databases 
		                    WHERE   [name] NOT IN ('master','model','msdb','tempdb')
	                        SELECT  
		                        'Colation De La Base De Datos:' AS [Strings]
		                        ,DATABASEPROPERTYEX(DB_NAME(), 'Collation') AS [Names]
	                        SELECT
		                        'Owner De La Base De Datos:' AS [Strings]
		                        ,SUSER_NAME(owner_sid) AS [Names]
	                        FROM sys.databases WHERE name= DB_NAME()
	                        SELECT
		                        'Tamaño Actual De La Base De Datos' AS [Strings]
		                        ,CAST (SUM(size) / 128.0 AS DECIMAL (12,2)) AS [Names]
                                ,( ' MB Data, ' + CAST (CAST (SUM(size) / 1280.0 AS DECIMAL (12,2)) AS VARCHAR (20)) + ' MB Log') AS [Strings]
                                ,''  AS [Names]
                                ,(' Tamaño Actual De Log En MB : ' + CAST (CAST (SUM(size) / 1280.0 AS DECIMAL (12,2)) AS VARCHAR (20)))  AS [Strings]
	                        FROM sys.database_files
	                        SELECT
		                        'Tamaño del Log de la Base De Datos:'  AS [Strings]
		                        ,CAST (SUM(size) / 128.0 AS DECIMAL (12,2)) AS [Names]
	                        FROM
		                        sys.master_files
	                        WHERE
		                        1 = 1
		                        AND DB_NAME(database_id)= DB_NAME()
		                        AND [type] = 1
	                        SELECT
		                        'Tamaño del Datafile de la Base De Datos:' AS [Strings]
		                        ,CAST (SUM(size) / 128.0 AS DECIMAL (12,2)) AS [Names]
	                        FROM
		                        sys.master_files
	                        WHERE
		                        1 = 1
		                        AND DB_NAME(database_id)= DB_NAME()
		                        AND [type] = 0
	                        SELECT
		                        'Fecha Creacion de la Base De Datos:' AS [Strings]
		                        ,CONVERT(VARCHAR(20), create_date, 103) AS [Names]
	                        FROM  
		                        sys.databases
		                        WHERE   name = DB_NAME()
                            SELECT 
		                        'Versión del SQL Server:' AS [Strings]
		                        ,SERVERPROPERTY( 'productversion') AS [Names]
		                        ,SERVERPROPERTY ('productlevel') AS [Strings]
		                        ,''  AS [Names]
		                        ,SERVERPROPERTY ('edition')AS [Strings]
		                        ,''  AS [Names]
		                        ,SERVERPROPERTY('productversion') AS [Strings]
                            SELECT
		                        'Versión del SQL Server Compatibility:'  AS [Strings]
		                        ,CONVERT(VARCHAR(10),compatibility_level) AS [Names]
	                        FROM  
		                        sys.databases
		                        WHERE   name = DB_NAME()
	                        SELECT 
		                        'Comprobacion de uso de Data files mirroring.' AS [Strings]
		                        ,COUNT(FILEGROUP_NAME([data_space_id]))  AS Names
                                ,'Recomentado valor mayor a 1'  AS [Strings]
	                        FROM sys.indexes WITH (NOLOCK)
	                        WHERE index_id IN ( 0, 1 )
	                        AND ([type] = 0 OR [type] = 5)
	                        AND FILEGROUP_NAME([data_space_id])!= N'PRIMARY'
	                        SELECT  
		                        'Diferencial desde el respaldo FULL mas reciente y su última fecha de backup.' AS [Strings]
		                        ,last_db_backup_time AS [Names]
	                        FROM sys.dm_db_file_space_usage
	                        SELECT  
		                        'Tiempo de ultimo Diferencial Backup desde la creacion de la base de datos.' AS [Strings]
		                        ,backup_time AS [Names]
	                        FROM msdb.dbo.backupset a INNER JOIN msdb.dbo.backupmediafamily  b ON a.media_set_id = b.media_set_id
	                        WHERE database_name = DB_NAME(DB_ID()) AND [type] = 'I'
	                        SELECT  
		                        'Tiempo de ultimo  Full Backup desde la creacion de la base de datos.' AS [Strings]
		                        ,backup_time AS [Names]
	                        FROM msdb.dbo.backupset a INNER JOIN msdb.dbo.backupmediafamily  b ON a.media_set_id = b.media_set_id
	                        WHERE database_name = DB_NAME(DB_ID()) AND [type] = 'D'
	                        SELECT  
		                        'Tiempo de ultimo  Backup Log Transaccion desde la creacion de la base de datos.' AS [Strings]
		                        ,backup_time AS [Names]
	                        FROM msdb.dbo.backupset a INNER JOIN msdb.dbo.backupmediafamily  b ON a.media_set_id = b.media_set_id
	                        WHERE database_name = DB_NAME(DB_ID()) AND [type] = 'L'
                ";
            }
        }

        /// <summary>
        /// Obtener lista de Tablas Datos
        /// </summary>
        public static string GetListInfoTable
        {
            // Contains no token, so no builder in this class fills it; it is returned as a fixed
            // query.
            get
            {
                // Reads the application's own [Table] registry rather than a system catalog,
                // returning each entry's id, name, server, new flag and database type.
                return @"
                            SELECT  
                                    [Id]
                                    ,[Name]
                                    ,[Server]
                                    ,[IsNew]
                                    ,[TypeDB]
                            FROM    [Table] 
                            ;
                    ";
            }
        }
    
        /// <summary>
        /// Informacion de la Tabla de Datos
        /// </summary>
        public static string GetInfoTable
        {
            // InfoTable fills this template. Its first statement switches database with USE, so
            // the statements that follow read catalog views of that database.
            get
            {
                // Many result sets, each a label in [Strings] with a value in [Names]. The disk
                // usage block reads sys.dm_db_partition_stats only for index_id 1, the clustered
                // index. There, reserved_page_count * 8 is kilobytes and the integer / 1024
                // truncates to whole megabytes: 300 pages gives 2400 KB and then 2. Dividing by
                // 128.0 keeps decimals, so the same 300 pages give 2.34. The last query matches
                // [Schema].[Model] columns to INFORMATION_SCHEMA.COLUMNS by column name to list
                // each field's type, default, nullability and length.
                return @"
                            USE [xDynamicData]
                            SELECT  
                                'DB Tabla De Datos : ' AS [Strings],  DB_NAME() As [Names]
                            SELECT  
                                'Nombre Tabla De Datos : ' AS [Strings],  [Name] As [Names]
                            FROM [Schema]
                            SELECT TOP 1  
                                'Número de registro : ' AS [Strings],  CAST([RowsCount] AS varchar(10)) As [Names]
                            FROM [TABLE].[STATICTICS]
                            SELECT TOP 1
                                'Fecha última actualización : ' AS [Strings],  CONVERT(VARCHAR(20), CreateDate, 103)  As [Names]
                            FROM [TABLE].[STATICTICS]
                            SELECT TOP 1
                                'Tamaño Registro Interno : ' AS [Strings], CAST(ROUND([Columns_Length],2) AS varchar(20))  As [Names], 'bytes' As [Strings]
                            FROM [TABLE].[STATICTICS]
                            SELECT TOP 1
                                'Tamaño Reservado : ' AS [Strings], RH.RESERVE_VALOR As [Names], RH.RESERVE_FORMAT As [Strings]
                            FROM [TABLE].[STATICTICS]
                            CROSS APPLY (SELECT CAST(ROUND(Columns_Length/1024,2) AS varchar(20))  As RESERVE_VALOR, 'Kb' As RESERVE_FORMAT )  AS RH
                            SELECT   
                                'Número de Registro : ' AS [Strings],  COUNT(*) As [Names]
                            FROM [{xDynamicData}]   
                            SELECT 
                            'Uso del disco : ' AS [Strings],  BI.USED_SPACE As [Names], BI.USED_FORMAT As [Strings]
                            , ' , reservado para [ID] Índice Agrupado en ''PK_{xDynamicData}''' As [Strings]
                            , BI.RESERVADO_ID  As [Names], ' Kb' As [Strings], ', usados : ' As [Strings], BI.USADO_ID As [Names], ' Kb,' As [Strings]
                            , ' no usados : ' As [Strings], BI.NO_APROVECHADO_ID As [Names], ' Kb.' As [Strings],  ' filas totales : ' As [Strings], BI.FILAS As [Names], ' filas.' As [Strings]
                            From
                            (
                            SELECT  
                            (SUM(reserved_page_count) * 8) / 1024  AS USED_SPACE
                             , ROUND(CONVERT(NUMERIC(18,2),(SUM(reserved_page_count) / 128.0)),2)  AS RESERVADO_ID
                             , ROUND(CONVERT(NUMERIC(18,2),(SUM(CASE WHEN (index_id IN (0, 1)) THEN used_page_count ELSE 0 END) / 128.0)),2) AS USADO_ID
                             ,ROUND(CONVERT(NUMERIC(18,2),SUM(CASE WHEN (index_id NOT IN (0, 1)) THEN used_page_count ELSE 0 END) / 128.0),2)   AS NO_APROVECHADO_ID
                             ,SUM(row_count) AS FILAS 
                                FROM sys.dm_db_partition_stats
                                 WHERE
                                 [object_id] =  OBJECT_ID('[{xDynamicData}]')  
                                 AND [index_id] = 1   
                            ) As BI CROSS APPLY (SELECT CAST(ROUND(USED_SPACE/1024,2) AS NUMERIC (18,2)) As USED_FORMAT) AS B
                            SELECT   
                                'Número de Columnas : ' AS [Strings],  COUNT([Schema].[Model].[Td]) As [Names]
                            FROM  [Schema].[Model] 
                            WHERE [Td] = '{xDynamicData}'
                            SELECT  
                                [Table].[Name] AS [Tabla],  Td As [Campo], [Control] As [Tipo],[COLUMN_DEFAULT] As [Defecto],CL.Is_Null  As [Nulo],CL.[CHARACTER_MAXIMUM_LENGTH] As [Longitud]
                            FROM [Schema].[Model] CA INNER JOIN [Table] ON [Schema].[Model].[IdSchema] = [Schema].[Id]  
                            JOIN  INFORMATION_SCHEMA.COLUMNS CL ON CA.[Td] = CL.[COLUMN_NAME] 
                            AND Table_name = '{xDynamicData}'
                            WHERE  [Table].[Name] = '{xDynamicData}' 
                
                ";
            }
        }

        /// <summary>
        /// Eliminar (Tran) DELETE
        /// </summary>
        public static string Tran_Delete(string sTable)
        {
            // sTable is placed straight after FROM with no quoting, so it must already be a valid
            // table reference.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                // Reports the empty table name; this method does not stop on its own, so what
                // follows depends on what ArgumentNull does.
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }
            
            // Fills the THelperConstantesCore.sDynamicData token in TranDelete, whose text spells
            // its placeholder {xDynamicData}.
            return TranDelete.Replace(THelperConstantesCore.sDynamicData, sTable);
        }

        /// <summary>
        /// Eliminar (Tran) DELETE
        /// </summary>
        public static string Tran_Delete(params string[] sTables)
        {
            // The check applies to the array as a whole, null or with no elements; each element is
            // then used as given.
            if (THelperValidate.TIsNullOrEmpty(sTables))
            {
                // The same report label is used by the other table-list overloads in this class.
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Tables");
            }
            
            // Starts empty so the loop can append one filled template per table name.
            string sResult = "";

            // Names are processed in argument order, so the statements run in that order within
            // the batch.
            foreach (string sTable in sTables)
            {
                // Each copy is followed by a carriage return (char 13), so ("A", "B") yields the
                // SELECT/DELETE pair for A followed by the pair for B. Each += builds a new
                // string, which is fine for short lists.
                sResult += TranDelete.Replace(THelperConstantesCore.sDynamicData, sTable) + ((char)13);
            }

            // An empty array that gets past the check produces an empty string, because the loop
            // body never runs.
            return sResult;
        }

        /// <summary>
        /// Eliminar (Tran) DELETE:
        /// SELECT * FROM {0}
        /// DELETE FROM {0}
        /// </summary>
        public static string TranDelete
        {
            // TranDelete holds no input of its own; Tran_Delete fills it once per table.
            get
            {
                // The SELECT returns the table's rows as a result set before the DELETE runs. The
                // DELETE has no WHERE clause, so it removes every row of the table.
                return @"
                            SELECT * 
	                        FROM {xDynamicData}
                            DELETE 
	                        FROM {xDynamicData};
                    ";
            }
        }

        /// <summary>
        /// Eliminar Function
        /// </summary>
        public static string Tran_DropFunction(string sFunction)
        {
            // sFunction is written both inside a quoted name comparison and after DROP FUNCTION,
            // so an empty value would leave both incomplete.
            if (THelperValidate.TIsNullOrEmpty(sFunction))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sFunction");
            }

            // "{0}" is a literal token here, not a string.Format slot. Replace fills every
            // occurrence, so "fnTotal" gives name = 'fnTotal' and DROP FUNCTION fnTotal.
            return TranDropFunction.Replace("{0}", sFunction);
        }

        /// <summary>
        /// Eliminar Function
        /// </summary>
        public static string Tran_DropFunction(params string[] sFunctions)
        {
            // Checks the array itself; individual names are not checked one by one.
            if (THelperValidate.TIsNullOrEmpty(sFunctions))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sFunctions");
            }
            
            // Accumulates one guarded DROP block per function name.
            string sResult = "";

            foreach (string sFunction in sFunctions)
            {
                // Each block is followed by a carriage return, so the functions are dropped in
                // argument order within one batch.
                sResult += TranDropFunction.Replace("{0}", sFunction) + ((char)13);
            }

            // Returns the joined blocks as one script string.
            return sResult;
        }

        /// <summary>
        /// Eliminar Function if is scalar
        /// </summary>
        public static string Tran_DropFunctionScalarIfExist(string sFunction)
        {
            // The name fills both the OBJECT_ID argument and the DROP target of
            // TranDropFunctionScalarIfExist.
            if (THelperValidate.TIsNullOrEmpty(sFunction))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sFunction");
            }

            // Replaces every literal "{0}", so both the existence test and the DROP statement name
            // the same object.
            return TranDropFunctionScalarIfExist.Replace("{0}", sFunction);
        }

        /// <summary>
        /// Eliminar Function if is scalar
        /// </summary>
        public static string Tran_DropFunctionScalarIfExist(params string[] sFunctions)
        {
            // Checks the array itself; individual names are not checked one by one.
            if (THelperValidate.TIsNullOrEmpty(sFunctions))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sFunctions");
            }

            // Accumulates one guarded DROP block per function name.
            string sResult = "";

            foreach (string sFunction in sFunctions)
            {
                // Each block is followed by a carriage return, giving one existence check and drop
                // per name, in argument order.
                sResult += TranDropFunctionScalarIfExist.Replace("{0}", sFunction) + ((char)13);
            }

            // Returns the joined blocks as one script string.
            return sResult;
        }

        /// <summary>
        /// Eliminar (Tran) Function - Script Dinamico
        /// </summary>
        public static string TranDropFunction
        {
            // Filled by both Tran_DropFunction overloads through the literal "{0}" token.
            get
            {
                // The sys.objects type codes FN, IF, TF, FS and FT cover scalar, inline
                // table-valued, multi-statement table-valued, CLR scalar and CLR table-valued
                // functions. The IF EXISTS guard lets the script run without error when no such
                // function exists.
                return @"
                            IF EXISTS (SELECT * FROM sys.objects WHERE type IN (N'FN',N'IF',N'TF',N'FS',N'FT')
                                       AND name = '{0}')
                               DROP FUNCTION {0}
		                ";
            }
        }

        /// <summary>
        /// Eliminar (Tran) Function if is Scalar - Script Dinamico
        /// </summary>
        public static string TranDropFunctionScalarIfExist
        {
            // Filled by both Tran_DropFunctionScalarIfExist overloads through the literal "{0}"
            // token.
            get
            {
                // OBJECT_ID returns non-null for any object with that name, so this guard tests
                // existence only, not the object's type. The name may be schema-qualified because
                // OBJECT_ID accepts that form.
                return @"
                            IF object_id(N'{0}') IS NOT NULL
                               DROP FUNCTION {0}
                ";
            }
        }

        /// <summary>
        /// Eliminar Procedure
        /// </summary>
        public static string Tran_DropProcedure(string sProcedure)
        {
            // sProcedure fills both the quoted name test and the DROP PROCEDURE target.
            if (THelperValidate.TIsNullOrEmpty(sProcedure))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sProcedure");
            }

            // The bracketed token is replaced whole, so "spClientes" gives NAME = 'spClientes' and
            // DROP PROCEDURE spClientes.
            return TranDropProcedure.Replace("[xDynamicData]", sProcedure);
        }

        /// <summary>
        /// Eliminar Procedure
        /// </summary>
        public static string Tran_DropProcedure(params string[] sProcedures)
        {
            // Checks the array itself; individual names are not checked one by one.
            if (THelperValidate.TIsNullOrEmpty(sProcedures))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sProcedures");
            }

            // Accumulates one guarded DROP PROCEDURE block per name.
            string sResult = "";

            foreach (string sProcedure in sProcedures)
            {
                // Each block is followed by a carriage return, so the drops run in argument order
                // within one batch.
                sResult += TranDropProcedure.Replace("[xDynamicData]", sProcedure) + ((char)13);
            }

            // Returns the joined blocks as one script string.
            return sResult;
        }

        /// <summary>
        /// Eliminar Procedure
        /// </summary>
        public static string Tran_DropProcedureIfExist(string sProcedure)
        {
            // sProcedure fills the SPECIFIC_NAME comparison and the DROP target of
            // TranDropProcedureIfExist.
            if (THelperValidate.TIsNullOrEmpty(sProcedure))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sProcedure");
            }

            // Every [xDynamicData] in the template is replaced, brackets included, so the name
            // appears unquoted in DROP PROCEDURE.
            return TranDropProcedureIfExist.Replace("[xDynamicData]", sProcedure);
        }

        /// <summary>
        /// Eliminar Procedure
        /// </summary>
        public static string Tran_DropProcedureIfExist(params string[] sProcedures)
        {
            // Checks the array itself; individual names are not checked one by one.
            if (THelperValidate.TIsNullOrEmpty(sProcedures))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sProcedures");
            }

            // Accumulates one guarded BEGIN/END drop block per procedure name.
            string sResult = "";

            foreach (string sProcedure in sProcedures)
            {
                // Each block is followed by a carriage return, giving one check and drop per name
                // in argument order.
                sResult += TranDropProcedureIfExist.Replace("[xDynamicData]", sProcedure) + ((char)13);
            }

            // Returns the joined blocks as one script string.
            return sResult;
        }

        /// <summary>
        /// Eliminar (Tran) Procedure - Script Dinamico
        /// </summary>
        public static string TranDropProcedure
        {
            // Filled by both Tran_DropProcedure overloads through the [xDynamicData] token.
            get
            {
                // Checks sys.procedures for type 'P', which are SQL stored procedures.
                // WITH(NOLOCK) reads the catalog without taking shared locks.
                return @"
                             IF EXISTS (SELECT type_desc, type
                                        FROM sys.procedures WITH(NOLOCK)
                                        WHERE NAME = '[xDynamicData]'
                                            AND type = 'P')
                             DROP PROCEDURE [xDynamicData]
		                ";
            }
        }

        /// <summary>
        /// Eliminar (Tran) Procedure - Script Dinamico
        /// </summary>
        public static string TranDropProcedureIfExist
        {
            // Filled by both Tran_DropProcedureIfExist overloads through the [xDynamicData] token.
            get
            {
                // Looks the name up in INFORMATION_SCHEMA.ROUTINES, limited to the dbo schema, and
                // drops only when a match is found. That view lists functions as well as
                // procedures.
                return @"
                            IF EXISTS (
                                      SELECT * 
                                      FROM   INFORMATION_SCHEMA.ROUTINES 
                                      WHERE  SPECIFIC_SCHEMA = 'dbo'
                                      AND    SPECIFIC_NAME = '[xDynamicData]' 
                                    )
                            BEGIN 
                              DROP PROCEDURE [xDynamicData]
                            END 
                    ";
            }
        }

        /// <summary>
        /// Eliminar Tabla y Registros
        /// </summary>
        public static string Tran_DropTable(string sTable)
        {
            // sTable fills the OBJECT_ID test, the SELECT and the DROP TABLE of TranDropTable.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            // The bracketed token is replaced whole, so "Clientes" yields OBJECT_ID('Clientes')
            // and DROP TABLE Clientes.
            return TranDropTable.Replace("[xDynamicData]", sTable);
        }

        /// <summary>
        /// Eliminar Tabla
        /// </summary>
        public static string Tran_DropTable(params string[] sTables)
        {
            // Checks the array itself; individual names are not checked one by one.
            if (THelperValidate.TIsNullOrEmpty(sTables))
            {
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Tables");
            }
            
            // Accumulates one guarded select-and-drop block per table.
            string sResult = "";

            foreach (string sTable in sTables)
            {
                // Each block is followed by a carriage return, so tables are read and dropped in
                // argument order within one batch.
                sResult += TranDropTable.Replace("[xDynamicData]", sTable) + ((char)13);
            }

            // Returns the joined blocks as one script string.
            return sResult;
        }

        /// <summary>
        /// Eliminar Tabla si existe
        /// </summary>
        public static string Tran_DropTableIfExist(string sTable)
        {
            // sTable fills the existence test and the DROP TABLE of TranDropTableIfExist.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            // The bracketed token is replaced whole, so the caller supplies any brackets or schema
            // prefix the name needs.
            return TranDropTableIfExist.Replace("[xDynamicData]", sTable);
        }

        /// <summary>
        /// Eliminar Tabla
        /// </summary>
        public static string Tran_DropTableIfExist(params string[] sTables)
        {
            // Checks the array itself; individual names are not checked one by one.
            if (THelperValidate.TIsNullOrEmpty(sTables))
            {
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Tables");
            }
            
            // Accumulates one guarded DROP TABLE block per table.
            string sResult = "";

            foreach (string sTable in sTables)
            {
                // Each block is followed by a carriage return, so the drops run in argument order.
                sResult += TranDropTableIfExist.Replace("[xDynamicData]", sTable) + ((char)13);
            }

            // Returns the joined blocks as one script string.
            return sResult;
        }

        /// <summary>
        /// Eliminar (Tran) Tabla y Registros - Script Dinamico
        /// </summary>
        public static string TranDropTable
        {
            // Filled by both Tran_DropTable overloads through the [xDynamicData] token.
            get
            {
                // When OBJECT_ID finds the table, its rows are returned as a result set before
                // DROP TABLE removes both the structure and the data. A missing table makes the
                // block do nothing.
                return @"
                            IF OBJECT_ID('[xDynamicData]') IS NOT NULL    
                            Begin
                                SELECT * FROM [xDynamicData]  
		                        DROP TABLE [xDynamicData]
                            END
		                ";
            }
        }

        /// <summary>
        /// Eliminar (Tran) Tabla solo la estructura - Script Dinamico
        /// </summary>
        public static string TranDropTableIfExist
        {
            // Filled by both Tran_DropTableIfExist overloads through the [xDynamicData] token.
            get
            {
                // Uses the same OBJECT_ID guard as TranDropTable but drops without reading the
                // rows first.
                return @"
                            IF OBJECT_ID('[xDynamicData]') IS NOT NULL    
                            Begin
                                DROP TABLE [xDynamicData]
                            END
		                ";
            }
        }

        
        /// <summary>
        /// Sentencia EXECUTE SQL + SSQL
        /// Para utilizar en Stored Procedure
        /// </summary>
        public static string Tran_ExecSQL(string sSql)
        {
            // sSql is inserted verbatim, so an empty value is reported before substitution.
            if (THelperValidate.TIsNullOrEmpty(sSql))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sSql");
            }

            // The literal "[SQL]" is replaced as a whole, so sSql follows "EXECUTE SQL" exactly as
            // given.
            return TranExecSQL.Replace("[SQL]", sSql);
        }

        /// <summary>
        /// Sentencia EXECUTE SQL + SSQL
        /// Para utilizar en Stored Procedure
        /// </summary>
        public static string Tran_ExecuteSQL(string sSql)
        {
            // sSql is inserted verbatim into TranExecuteSQL.
            if (THelperValidate.TIsNullOrEmpty(sSql))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sSql");
            }

            // TranExecuteSQL holds the same text as TranExecSQL, so both builders return the same
            // string for the same input.
            return TranExecuteSQL.Replace("[SQL]", sSql);
        }

        /// <summary>
        /// Sentencia EXECUTE SQL Dinamico
        /// Para utilizar en Stored Procedure, dependiendo de como quieres utilizar se le pone declare como nombre de  el variable o el cursos
        /// </summary>
        public static string TranExecSQL
        {
            // Holds a single [SQL] token that Tran_ExecSQL fills.
            get
            {
                return @"
                            EXECUTE SQL [SQL]
                    ";
            }
        }

        /// <summary>
        /// Sentencia EXECUTE SQL Dinamico
        /// Para utilizar en Stored Procedure, dependiendo de como quieres utilizar se le pone declare como nombre de  el variable o el cursos
        /// </summary>
        public static string TranExecuteSQL
        {
            // Holds a single [SQL] token that Tran_ExecuteSQL fills.
            get
            {
                return @"
                            EXECUTE SQL [SQL]
                    ";
            }
        }

        /// <summary>
        /// SELECT * FROM {0}
        /// </summary>
        public static string SelectAll(string sTable)
        {
            // sTable becomes the FROM target of GetSelectAll.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            // The bracketed token is consumed by the replacement, so "Clientes" gives SELECT *
            // FROM Clientes.
            return GetSelectAll.Replace("[xDynamicData]", sTable);
        }

        /// <summary>
        /// SELECT TOP *+nTop|""TOP = 1"" FROM {0}
        /// </summary>
        public static string TopSelectAll(string sTable, int nTop=1)
        {
            // Only the table name is checked; nTop has no range check.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            // The table is filled first, then [TOP] gets nTop as text. With "Clientes" and the
            // default nTop of 1 the result is SELECT TOP 1 * FROM Clientes. A value of 0 gives TOP
            // 0, which returns the columns but no rows.
            return GetSelectTopAll.Replace("[xDynamicData]", sTable).Replace("[TOP]", nTop.ToString());
        }
        
        /// <summary>
        /// SELECT sCampos FROM {0}
        /// </summary>
        public static string SelectDynamic(string sTable, params string[] sCampos)
        {
            // Both the table and the field list must be present, because the template needs text
            // between SELECT and FROM as well as after FROM.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            // Applies to the whole params array; an empty array is reported as well as null.
            if (THelperValidate.TIsNullOrEmpty(sCampos))
            {
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Camps-SelectTableDynamicData");
            }

            // Strings are immutable, so the Replace calls below return new strings and leave the
            // template property unchanged.
            string sResult = GetSelectDynamic;

            // Each Replace scans the whole string built so far, so text inserted by an earlier
            // step is still searched by later token replacements.
            sResult = sResult.Replace("[xDynamicData]", sTable);
            // The field list is whatever THelper.TJoin builds from sCampos with "," as its
            // separator argument, placed between SELECT and FROM.
            sResult = sResult.Replace("[xCampos]", THelper.TJoin(",", sCampos));

            return sResult;
        }

        /// <summary>
        /// SELECT TOP @nTop sCampos FROM {0}
        /// </summary>
        public static string TopSelectDynamic(string sTable, int nTop, params string[] sCampos)
        {
            // The table name is checked first, then the field list; nTop is used without a range
            // check.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            // Applies to the whole params array; an empty array is reported as well as null.
            if (THelperValidate.TIsNullOrEmpty(sCampos))
            {
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Camps-SelectTableDynamicData");
            }

            // Starts from the TOP template, which has three tokens to fill.
            string sResult = GetSelectTopDynamic;

            // Replaces the bracketed table token with sTable.
            sResult = sResult.Replace("[xDynamicData]", sTable);
            // The count is written as text in place of [TOP], so 10 gives SELECT TOP 10.
            sResult = sResult.Replace("[TOP]", nTop.ToString());
            // Fills [xCampos] with the joined field list.
            sResult = sResult.Replace("[xCampos]", THelper.TJoin(",", sCampos));

            // Returns the completed SELECT TOP statement.
            return sResult;
        }

        /// <summary>
        /// SELECT * FROM {0}
        /// </summary>
        public static string GetSelectAll
        {
            // Holds only the [xDynamicData] token that SelectAll fills.
            get
            {
                return @"
                            SELECT * FROM [xDynamicData]
                    ";
            }
        }

        /// <summary>
        /// SELECT TOP @nTop * FROM {0}
        /// </summary>
        public static string GetSelectTopAll
        {
            // Holds [TOP] and [xDynamicData], both filled by TopSelectAll.
            get
            {
                return @"
                            SELECT TOP [TOP] * FROM [xDynamicData]
                    ";
            }
        }

        /// <summary>
        /// SELECT sCampos FROM {0}
        /// </summary>
        public static string GetSelectDynamic
        {
            // Holds [xCampos] and [xDynamicData], both filled by SelectDynamic.
            get
            {
                return @"
                            SELECT [xCampos] FROM [xDynamicData]
                    ";
            }
        }


        /// <summary>
        /// SELECT TOP @nTop sCampos FROM {0}
        /// </summary>
        public static string GetSelectTopDynamic
        {
            // Holds [TOP], [xCampos] and [xDynamicData], all filled by TopSelectDynamic.
            get
            {
                return @"
                            SELECT TOP [TOP] [xCampos] FROM [xDynamicData]
                    ";
            }
        }
        
        /// <summary>
        /// Truncate Table {0}
        /// </summary>
        public static string Tran_Truncate(string sTable)
        {
            // sTable becomes the target of TRUNCATE TABLE.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            // Fills the THelperConstantesCore.sDynamicData token in TranTruncate, whose text
            // spells its placeholder {xDynamicData}.
            return TranTruncate.Replace(THelperConstantesCore.sDynamicData, sTable);
        }

        /// <summary>
        /// Truncate Table {0}
        /// </summary>
        public static string Tran_Truncate(params string[] sTables)
        {
            // Checks the array itself; individual names are not checked one by one.
            if (THelperValidate.TIsNullOrEmpty(sTables))
            {
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Tables");
            }
            
            // Accumulates one TRUNCATE statement per table.
            string sResult = "";

            foreach (string sTable in sTables)
            {
                // TranTruncate has no surrounding line breaks, so the carriage return appended
                // after each copy is what separates the statements: ("A", "B") gives two TRUNCATE
                // lines.
                sResult += TranTruncate.Replace(THelperConstantesCore.sDynamicData, sTable) + ((char)13);
            }

            // Returns the joined statements as one script string.
            return sResult;
        }

        /// <summary>
        /// Truncate Table {0}
        /// </summary>
        public static string TranTruncate
        {
            get
            {
                // TRUNCATE removes every row without a WHERE clause and fails on tables referenced
                // by a foreign key, unlike the DELETE in TranDelete.
                return @"Truncate Table {xDynamicData}";
            }
        }

        /// <summary>
        /// SELECT * FROM {0} WHERE {0}
        /// </summary>
        public static string SelectAllWhere(string sTable, string sWhere)
        {
            // sTable becomes the FROM target of GetSelectAllWhere.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            // sWhere is required here because the template always writes WHERE, and an empty
            // condition would leave the keyword with nothing after it.
            if (THelperValidate.TIsNullOrEmpty(sWhere))
            {
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Where-SelectAllWhere");
            }

            // Starts from the template holding [xDynamicData] and [xWhere].
            string sResult = GetSelectAllWhere;

            sResult = sResult.Replace("[xDynamicData]", sTable);
            // sWhere is inserted verbatim after WHERE and must be a complete condition, so "Id =
            // 5" with "Clientes" gives SELECT * FROM Clientes WHERE Id = 5.
            sResult = sResult.Replace("[xWhere]", sWhere);
            
            return sResult;
        }
        
        /// <summary>
        /// SELECT TOP nTOP * FROM {0} WHERE {0}
        /// </summary>
        public static string SelectTopAllWhere(string sTable, int nTop, string sWhere)
        {
            // Table and condition are both checked; nTop is used without a range check.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            if (THelperValidate.TIsNullOrEmpty(sWhere))
            {
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Where-SelectAllWhere");
            }

            // Starts from the TOP template holding three tokens.
            string sResult = GetSelectTopAllWhere;

            sResult = sResult.Replace("[xDynamicData]", sTable);
            // The count is written as text in place of [TOP].
            sResult = sResult.Replace("[TOP]", nTop.ToString());
            // Inserts the condition verbatim after WHERE.
            sResult = sResult.Replace("[xWhere]", sWhere);
            
            return sResult;
        }

        /// <summary>
        /// SELECT sCampos FROM {0} WHERE {0}
        /// </summary>
        public static string SelectDynamicWhere(string sTable,string sWhere, params string[] sCampos)
        {
            // sTable becomes the FROM target; the next check covers the field list.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            if (THelperValidate.TIsNullOrEmpty(sCampos))
            {
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Camps-SelectTableDynamicData");
            }

            // Starts from the template holding [xCampos], [xDynamicData] and [xWhere].
            string sResult = GetSelectDynamicWhere;

            sResult = sResult.Replace("[xDynamicData]", sTable);
            // Fills [xCampos] with the text THelper.TJoin builds from sCampos and ",".
            sResult = sResult.Replace("[xCampos]", THelper.TJoin(",", sCampos));
            // sWhere is inserted verbatim after WHERE.
            sResult = sResult.Replace("[xWhere]", sWhere);

            return sResult;
        }

        /// <summary>
        /// SELECT TOP nTop sCampos FROM {0} WHERE {0}
        /// </summary>
        public static string SelectDynamicWhere(string sTable, int nTop, string sWhere, params string[] sCampos)
        {
            // This overload adds nTop and uses the TOP form of the template.
            if (THelperValidate.TIsNullOrEmpty(sTable))
            {
                THelperInfoEstatus.ArgumentNull("Query -> sTable");
            }

            if (THelperValidate.TIsNullOrEmpty(sCampos))
            {
                THelperInfoEstatus.ArgumentNull("Query -> DynamicData-Camps-SelectTableDynamicData");
            }

            // Four tokens are filled in turn: table, count, fields, then condition.
            string sResult = GetSelectTopDynamicWhere;

            sResult = sResult.Replace("[xDynamicData]", sTable);
            // The count is written as text in place of [TOP].
            sResult = sResult.Replace("[TOP]", nTop.ToString());
            // Fills [xCampos] with the joined field list.
            sResult = sResult.Replace("[xCampos]", THelper.TJoin(",", sCampos));
            // Inserts the condition verbatim after WHERE.
            sResult = sResult.Replace("[xWhere]", sWhere);

            return sResult;
        }
        
        /// <summary>
        /// SELECT * FROM {0} WHERE {1}
        /// </summary>
        public static string GetSelectAllWhere
        {
            get
            {
                // Holds [xDynamicData] and [xWhere], filled by SelectAllWhere.
                return @"
                            SELECT * FROM [xDynamicData]
                           WHERE [xWhere]
                    ";
            }
        }

        /// <summary>
        /// SELECT TOP nTOP * FROM {0} WHERE {1}
        /// </summary>
        public static string GetSelectTopAllWhere
        {
            get
            {
                // Holds [TOP], [xDynamicData] and [xWhere], filled by SelectTopAllWhere.
                return @"
                            SELECT TOP [TOP] * FROM [xDynamicData]
                           WHERE [xWhere]
                    ";
            }
        }
        

        /// <summary>
        /// SELECT sCampos FROM {0} WHERE {1}
        /// </summary>
        public static string GetSelectDynamicWhere
        {
            get
            {
                // Holds [xCampos], [xDynamicData] and [xWhere], filled by the three-argument
                // SelectDynamicWhere.
                return @"
                            SELECT [xCampos] FROM [xDynamicData]
                           WHERE [xWhere]
                    ";
            }
        }

        /// <summary>
        /// SELECT TOP nTop sCampos FROM {0} WHERE {1}
        /// </summary>
        public static string GetSelectTopDynamicWhere
        {
            get
            {
                // Holds all four tokens, filled by the SelectDynamicWhere overload that takes
                // nTop.
                return @"
                            SELECT TOP [TOP] [xCampos] FROM [xDynamicData]
                           WHERE [xWhere]
                    ";
            }
        }
    }
}
