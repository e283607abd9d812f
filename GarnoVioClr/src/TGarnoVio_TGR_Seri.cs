/*
 * Builds a T-SQL UPDATE that sets Tipo to 2 and refreshes FechaActSAINT for the GarnoVio_TGR_Seri
 * row matching product, location and serial number.
 */
using System;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;

public class TGarnoVio_TGR_Seri
{
    /// <summary>
    /// Each null argument becomes an empty string, and single quotes are doubled, so "X'1" matches
    /// the value X'1.
    /// </summary>
    private static String TUpdate(String sCod ,String sCodUbic ,String sNroSerial)
    {
        return @"

         UPDATE [dbo].[GarnoVio_TGR_Seri]
		    SET [Tipo]          = 2                   
			   ,[FechaActSAINT] = GETDATE()  
		  WHERE [CodProd]       = '@CodProd'
		    AND	[CodUbic]       = '@CodUbic'
            AND [NroSerial]     = '@NroSerial'
        ".Replace("@CodProd", (sCod ?? "").Replace("'", "''"))
         .Replace("@CodUbic", (sCodUbic ?? "").Replace("'", "''"))
         .Replace("@NroSerial", (sNroSerial ?? "").Replace("'", "''"))
        ;
    }

    public static void GarnoVio_TGR_Seri()
    {
    }
};
