/*
 * Builds a T-SQL UPDATE that sets Tipo to 2 and refreshes FechaActSAINT for the GarnoVio_TGR_Exis
 * row matching a product code and location.
 */
using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

public class TGarnoVio_TGR_Exis
{
    /// <summary>
    /// Null codes become empty strings, and quotes are doubled, so "A'B" is inserted as 'A''B'.
    /// </summary>
    private static String TUpdate(String sCod,String sCodUbic)
    {
        return @"

         UPDATE [dbo].[GarnoVio_TGR_Exis]
		    SET [Tipo]          = 2                   
			   ,[FechaActSAINT] = GETDATE()  
		  WHERE [Cod]           = '@CodProd'
		    AND	[CodUbic]       = '@CodUbic'
        ".Replace("@CodProd", (sCod ?? "").Replace("'", "''"))
         .Replace("@CodUbic", (sCodUbic ?? "").Replace("'", "''"))
        ;
    }

    public static void GarnoVio_TGR_Exis()
    {
    }
};
