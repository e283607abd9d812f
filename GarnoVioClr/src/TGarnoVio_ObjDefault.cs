/*
 * Installs and removes the SQL Server objects bound to the TAss_GarnoVio assembly, and exposes two
 * boolean flags kept in static members of GarnoVio. Each private string method returns a T-SQL
 * script that registers one CLR function or procedure only when OBJECT_ID finds it missing.
 * GarnoVio_ObjDefault runs those scripts in a fixed order through GarnoVio.TExecTran and stops at
 * the first step after which tExec.Error is non-zero. The getter and setter functions read and
 * write GarnoVio.ActiveTrace and GarnoVio.Log_SAPROD, which both stored procedures here also
 * overwrite. GarnoVio_DropALLObjects drops whatever the catalog links to the assembly.
 */
using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

public class TGarnoVio_ObjDefault
{

    private static String Get_ActiveTrace()
    {
        return @"
             IF OBJECT_ID(N'[dbo].[fnGarnoVio_Get_ActiveTrace]',N'FS') IS NULL
             BEGIN
                DECLARE @SQL AS NVARCHAR(MAX)
	            SET @SQL ='	
	                 CREATE FUNCTION [dbo].[fnGarnoVio_Get_ActiveTrace]()
		             RETURNS BIT WITH EXECUTE AS CALLER
		             AS
		             EXTERNAL NAME TAss_GarnoVio.TGarnoVio_ObjDefault.GarnoVio_Get_ActiveTrace;	
	            ' 
	            EXEC(@SQL)
             END
        ";
    }

    /// <summary>
    /// Writes the static GarnoVio.ActiveTrace and returns true, or false only if the assignment
    /// throws. GarnoVio_ObjDefault and GarnoVio_DropALLObjects set this flag to true on entry and
    /// false on exit, so a value set here does not survive either of them.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction(DataAccess= DataAccessKind.Read)] 
    public static bool GarnoVio_Set_ActiveTrace(bool InIsActiveTrace)
    {
        bool tOut = true;
        try
        {
            GarnoVio.ActiveTrace = InIsActiveTrace;
        }
        catch (Exception) { tOut = false; }

        return tOut;
    }

    /// <summary>
    /// Same create-if-missing pattern; the BIT parameter maps to the bool argument of
    /// GarnoVio_Set_ActiveTrace.
    /// </summary>
    private static String Set_ActiveTrace()
    {
        return @"
             IF OBJECT_ID(N'[dbo].[fnGarnoVio_Set_ActiveTrace]',N'FS') IS NULL
             BEGIN
                DECLARE @SQL AS NVARCHAR(MAX)
	            SET @SQL ='	
	                 CREATE FUNCTION [dbo].[fnGarnoVio_Set_ActiveTrace](@InIsActiveTrace AS BIT)
		             RETURNS BIT WITH EXECUTE AS CALLER
		             AS
		             EXTERNAL NAME TAss_GarnoVio.TGarnoVio_ObjDefault.GarnoVio_Set_ActiveTrace;	
	            ' 
	            EXEC(@SQL)
             END
        ";
    }

    /// <summary>
    /// Returns the current flag, or false if reading it throws, so a false result cannot tell "off"
    /// apart from a failed read.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction(DataAccess= DataAccessKind.Read )] 
    public static bool GarnoVio_Get_ActiveTrace()
    {
        try
        {
            return GarnoVio.ActiveTrace;
        }
        catch (Exception) { return false; }
    }

    /// <summary>
    /// Create-if-missing script for the parameterless getter of the Log_SAPROD flag.
    /// </summary>
    private static String Get_Log_SAPROD()
    {
        return @"
             IF OBJECT_ID(N'[dbo].[fnGarnoVio_Get_Log_SAPROD]',N'FS') IS NULL
             BEGIN
                DECLARE @SQL AS NVARCHAR(MAX)
	            SET @SQL ='	
	                 CREATE FUNCTION [dbo].[fnGarnoVio_Get_Log_SAPROD]()
		             RETURNS BIT WITH EXECUTE AS CALLER
		             AS
		             EXTERNAL NAME TAss_GarnoVio.TGarnoVio_ObjDefault.GarnoVio_Get_Log_SAPROD;	
	            ' 
	            EXEC(@SQL)
             END
        ";
    }

    /// <summary>
    /// Sets GarnoVio.Log_SAPROD; true on success, false if the assignment throws.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction(DataAccess= DataAccessKind.Read)] 
    public static bool GarnoVio_Set_Log_SAPROD(bool InIsActiveLog)
    {
        bool tOut = true;
        try
        {
            GarnoVio.Log_SAPROD = InIsActiveLog;
        }
        catch (Exception) { tOut = false; }

        return tOut;
    }

    /// <summary>
    /// Registers the setter; its BIT parameter is passed straight through as InIsActiveLog.
    /// </summary>
    private static String Set_Log_SAPROD()
    {
        return @"
             IF OBJECT_ID(N'[dbo].[fnGarnoVio_Set_Log_SAPROD]',N'FS') IS NULL
             BEGIN
                DECLARE @SQL AS NVARCHAR(MAX)
	            SET @SQL ='	
	                 CREATE FUNCTION [dbo].[fnGarnoVio_Set_Log_SAPROD](@InIsLog_SAPROD AS BIT)
		             RETURNS BIT WITH EXECUTE AS CALLER
		             AS
		             EXTERNAL NAME TAss_GarnoVio.TGarnoVio_ObjDefault.GarnoVio_Set_Log_SAPROD;	
	            ' 
	            EXEC(@SQL)
             END
        ";
    }

    /// <summary>
    /// Reads GarnoVio.Log_SAPROD, falling back to false on any exception.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction(DataAccess= DataAccessKind.Read )] 
    public static bool GarnoVio_Get_Log_SAPROD()
    {
        try
        {
            return GarnoVio.Log_SAPROD;
        }
        catch (Exception) { return false; }
    } 

    /// <summary>
    /// Installer procedure: runs the six registration scripts in order, from the ActiveTrace pair
    /// through to spGarnoVio_DropALLObjects, each nested under a check that tExec.Error is still 0.
    /// If step three fails, for example, steps four to six never run and the failure is left on
    /// tExec.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlProcedure]
    public static void GarnoVio_ObjDefault ()
    {
        int       tInRes      = -1;
        GarnoVio  tExec       = new GarnoVio();
        // Tracing is forced on for the whole run whatever the flag held before; the finally block
        // turns it off rather than restoring the earlier value.
        GarnoVio.ActiveTrace  = true;

        try
        {

            tExec.OnTrace("Iniciando GarnoVio_ObjDefault");

            tExec.OnTrace("Iniciando Get_ActiveTrace");
            tInRes = tExec.TExecTran(Get_ActiveTrace());
            tExec.OnTrace("Fin Get_ActiveTrace");

            // Each later step is gated on Error alone; tInRes is overwritten by every call and no
            // branch reads it.
            if (tExec.Error == 0) 
            {
                    tExec.OnTrace("Iniciando Set_ActiveTrace");
                    tInRes = tExec.TExecTran(Set_ActiveTrace());
                    tExec.OnTrace("Fin Set_ActiveTrace");

                    if (tExec.Error == 0) 
                    {
                        tExec.OnTrace("Iniciando Get_Log_SAPROD");
                        tInRes = tExec.TExecTran(Get_Log_SAPROD());
                        tExec.OnTrace("Fin Get_Log_SAPROD");

                        if (tExec.Error == 0) 
                        {
                            tExec.OnTrace("Iniciando Set_Log_SAPROD");
                            tInRes = tExec.TExecTran(Set_Log_SAPROD());
                            tExec.OnTrace("Fin Set_Log_SAPROD");

                            if (tExec.Error == 0) 
                            {
                                tExec.OnTrace("Iniciando Get_GarnoVio_Fn_Test");
                                tInRes = tExec.TExecTran(Get_GarnoVio_Fn_Test());
                                tExec.OnTrace("Fin Get_GarnoVio_Fn_Test");
                                if (tExec.Error == 0) 
                                {
                                    tExec.OnTrace("Iniciando Get_GarnoVio_Fn_Version");
                                    tInRes = tExec.TExecTran(Get_GarnoVio_Fn_Version());
                                    tExec.OnTrace("Fin Get_GarnoVio_Fn_Version");

                                    if (tExec.Error == 0)
                                    {
                                        tExec.OnTrace("Iniciando Get_GarnoVio_DropObjects");
                                        // Registered last, so spGarnoVio_DropALLObjects exists
                                        // only after every earlier script finished with Error at
                                        // 0.
                                        tInRes = tExec.TExecTran(Get_GarnoVio_DropObjects());
                                        tExec.OnTrace("Fin Get_GarnoVio_DropObjects");
                                    } //-> Fin IF Get_GarnoVio_Fn_Version()

                                } //-> Fin IF Get_GarnoVio_Fn_Test()

                            } //-> Fin IF Set_Log_SAPROD()

                        } //-> Fin IF Get_Log_SAPROD()

                    } //-> Fin IF Set_ActiveTrace()

            } //-> Fin IF Get_ActiveTrace()

        }
        catch (Exception e) { tExec.SetError(e); } 
        finally 
        { 
            tExec.OnTrace("Fin GarnoVio_ObjDefault"); 
            // Runs on success and on exception alike, leaving ActiveTrace false after every call
            // of this procedure.
            GarnoVio.ActiveTrace = false;
            tExec = null; 
        }
    } 

    /// <summary>
    /// Registers fnGarnoVio_Test with an NVARCHAR(500) argument and result, matching the string in
    /// and out of GarnoVio_Fn_Test.
    /// </summary>
    private static String Get_GarnoVio_Fn_Test()
    {
        return @"
             IF OBJECT_ID(N'[dbo].[fnGarnoVio_Test]',N'FS') IS NULL
             BEGIN
                DECLARE @SQL AS NVARCHAR(4000)
	            SET @SQL ='	
	                 CREATE FUNCTION [dbo].[fnGarnoVio_Test](@InValor AS NVARCHAR(500))
		             RETURNS NVARCHAR(500) WITH EXECUTE AS CALLER
		             AS
		             EXTERNAL NAME TAss_GarnoVio.TGarnoVio_ObjDefault.GarnoVio_Fn_Test;	
	            ' 
	            EXEC(@SQL)
             END
        ";
    }

    /// <summary>
    /// Create-if-missing script for the parameterless version function.
    /// </summary>
    private static String Get_GarnoVio_Fn_Version()
    {
        // The NVARCHAR(10) result must stay long enough for the string GarnoVio_Fn_Version returns.
        return @"
             IF OBJECT_ID(N'[dbo].[fnGarnoVio_Version]',N'FS') IS NULL
             BEGIN
                DECLARE @SQL AS NVARCHAR(4000)
	            SET @SQL ='	
	                 CREATE FUNCTION [dbo].[fnGarnoVio_Version]()
		             RETURNS NVARCHAR(10) WITH EXECUTE AS CALLER
		             AS
		             EXTERNAL NAME TAss_GarnoVio.TGarnoVio_ObjDefault.GarnoVio_Fn_Version;	
	            ' 
	            EXEC(@SQL)
             END
        ";
    }

    /// <summary>
    /// Returns InValor as given, so SELECT dbo.fnGarnoVio_Test(N'abc') yields N'abc'; a SQL NULL
    /// arrives as a null string and comes back as NULL.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction(DataAccess= DataAccessKind.Read)] 
    public static string GarnoVio_Fn_Test(string InValor)
    {
        try
        {
        }
        catch (Exception e) { InValor = e.Message; }

        return InValor;
    }

    /// <summary>
    /// The value comes back through fnGarnoVio_Version as NVARCHAR(10).
    /// </summary>
    [Microsoft.SqlServer.Server.SqlFunction(DataAccess= DataAccessKind.Read)] 
    public static string GarnoVio_Fn_Version()
    {
        return "14";
    } 

    /// <summary>
    /// Registers the cleanup procedure ('PC' is a CLR stored procedure) so it can be called as
    /// spGarnoVio_DropALLObjects.
    /// </summary>
    private static String Get_GarnoVio_DropObjects()
    {
        return @"
             IF OBJECT_ID(N'[dbo].[spGarnoVio_DropALLObjects]',N'PC') IS NULL
             BEGIN
                 DECLARE @SQL AS NVARCHAR(4000)
	             SET @SQL ='	
						     CREATE PROCEDURE [dbo].[spGarnoVio_DropALLObjects]
						     AS
						     EXTERNAL NAME TAss_GarnoVio.TGarnoVio_ObjDefault.GarnoVio_DropALLObjects;	
	                      ' 
	              EXEC(@SQL)
              END
        ";
    }

    private static String Get_DropFuncion_Assemblies()
    {
        return @"
             IF OBJECT_ID(N'[dbo].[@Object]',N'FS') IS NOT NULL
             BEGIN
                 DROP FUNCTION @Object
             END
        ";
    }

    /// <summary>
    /// Same template for CLR stored procedures, type 'PC'.
    /// </summary>
    private static String Get_DropSp_Assemblies()
    {
        return @"
             IF OBJECT_ID(N'[dbo].[@Object]',N'PC') IS NOT NULL
             BEGIN
                 DROP PROCEDURE @Object
             END
        ";
    }

    /// <summary>
    /// Same template for CLR triggers, type 'TA'.
    /// </summary>
    private static String Get_DropTgr_Assemblies()
    {
        return @"
             IF OBJECT_ID(N'[dbo].[@Object]',N'TA') IS NOT NULL
             BEGIN
                 DROP TRIGGER @Object
             END
        ";
    }

    private static String DropFuncion_Assemblies(String sObject)
    {
        return Get_DropFuncion_Assemblies().Replace("@Object", sObject);
    } 

    private static String DropSp_Assemblies(String sObject)
    {
        return Get_DropSp_Assemblies().Replace("@Object", sObject);
    } 

    private static String DropTgr_Assemblies(String sObject)
    {
        return Get_DropTgr_Assemblies().Replace("@Object", sObject);
    }

    /// <summary>
    /// Drops every trigger, procedure and function that sys.assembly_modules links to TAss_GarnoVio,
    /// including this procedure itself.
    /// </summary>
    [Microsoft.SqlServer.Server.SqlProcedure]
    public static void GarnoVio_DropALLObjects ()
    {
        int       tInRes       = -1;
        GarnoVio  tExec        = new GarnoVio();
        GarnoVio.ActiveTrace   = true;
        // Holds the whole cleanup batch, which is sent as one script.
        String    tMsg         = "";

        try
        {

            tExec.OnTrace("Iniciando GarnoVio_DropALLObjects");

            // The cursor reads every module that sys.assembly_modules ties to TAss_GarnoVio. ORDER
            // BY o.type DESC yields 'TA', then 'PC', then 'FS', so triggers are dropped before
            // procedures and functions. Types outside those three get an empty ExecSql through
            // ISNULL and are skipped by the LEN check. Each DROP sits in its own TRY/CATCH, so one
            // failure only prints its message and the loop moves to the next row.
            tMsg = @"

            DECLARE @Name      AS VARCHAR(100)  = ''
			       ,@Type      AS VARCHAR(100)  = ''
				   ,@Type_DESC AS VARCHAR(100)  = ''
				   ,@ExecSql   AS NVARCHAR(MAX) = ''

		    DECLARE ObjCursor CURSOR LOCAL FAST_FORWARD READ_ONLY FOR

			SELECT  
		   --     am.object_id
			  --, am.assembly_id
			  --, am.assembly_class
			  --, am.assembly_method
			    o. name
			  , o.type
			  , o.type_desc
			  , ExecSql = ISNULL(CASE WHEN o.type = 'TA' THEN
									   'DROP TRIGGER ' + o. name
									   WHEN o.type = 'PC' THEN
									   'DROP PROCEDURE ' + o. name
									   WHEN o.type = 'FS' THEN
									   'DROP FUNCTION ' + o. name
									  END,'')
		FROM sys.assembly_modules AS am
  INNER JOIN sys.assemblies       AS ass ON am.assembly_id = ass.assembly_id
  INNER JOIN sys.objects          AS o   ON am.object_id = o.object_id
	   WHERE ass.name = 'TAss_GarnoVio'
    ORDER BY o.type DESC

	       OPEN ObjCursor FETCH NEXT FROM ObjCursor
                                  INTO @Name     
									  ,@Type     
									  ,@Type_DESC
									  ,@ExecSql


		   WHILE @@FETCH_STATUS = 0
		   BEGIN
		       
			   IF LEN(@ExecSql) > 0
			   BEGIN
			       BEGIN TRY
				        EXEC(@ExecSql)
				   END TRY
			       BEGIN CATCH
				       PRINT ERROR_MESSAGE()
				   END CATCH
			   END

		       FETCH NEXT FROM ObjCursor
                                  INTO @Name     
									  ,@Type     
									  ,@Type_DESC
									  ,@ExecSql
		   END
		   CLOSE ObjCursor;
		   DEALLOCATE ObjCursor;

            ";
            // The complete cursor script goes to a single TExecTran call; exceptions raised on the
            // C# side land in tExec.SetError.
            tInRes = tExec.TExecTran(tMsg);
        }
        catch (Exception e) { tExec.SetError(e); } 
        finally 
        { 
            tExec.OnTrace("Fin GarnoVio_DropALLObjects"); 
            GarnoVio.ActiveTrace = false;
            tExec = null; 
        }
    }
};
