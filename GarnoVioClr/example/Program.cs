using System;
using Microsoft.SqlServer.Server;

/// <summary>
/// Does SQL Server's part for GarnoVioSIP.dll: calls its functions, its installer procedure and one
/// trigger as the host would, printing each input and result. No SQL Server is here, so SqlContext
/// gives no pipe, context connection or trigger context, and the procedure and the trigger take
/// their own error paths.
/// </summary>
static class Program
{
    static void Main()
    {
        Console.WriteLine("GarnoVio_Set_ActiveTrace(true) -> " + TGarnoVio_ObjDefault.GarnoVio_Set_ActiveTrace(true));
        Console.WriteLine("GarnoVio_Get_ActiveTrace() -> " + TGarnoVio_ObjDefault.GarnoVio_Get_ActiveTrace());
        Console.WriteLine("GarnoVio_Set_Log_SAPROD(true) -> " + TGarnoVio_ObjDefault.GarnoVio_Set_Log_SAPROD(true));
        Console.WriteLine("GarnoVio_Get_Log_SAPROD() -> " + TGarnoVio_ObjDefault.GarnoVio_Get_Log_SAPROD());
        Console.WriteLine("GarnoVio_Fn_Test(\"hola\") -> " + TGarnoVio_ObjDefault.GarnoVio_Fn_Test("hola"));
        Console.WriteLine("GarnoVio_Fn_Version() -> " + TGarnoVio_ObjDefault.GarnoVio_Fn_Version());
        Console.WriteLine("SqlContext.IsAvailable -> " + SqlContext.IsAvailable);
        Run("GarnoVio_ObjDefault()", TGarnoVio_ObjDefault.GarnoVio_ObjDefault);
        Console.WriteLine("GarnoVio_Get_ActiveTrace() -> " + TGarnoVio_ObjDefault.GarnoVio_Get_ActiveTrace());
        Run("TGarnoVio_TGR_Prod.GarnoVio_TGR_Prod()", TGarnoVio_TGR_Prod.GarnoVio_TGR_Prod);
    }

    static void Run(string sCall, Action oCall)
    {
        try
        {
            oCall();
            Console.WriteLine(sCall + " -> returned");
        }
        catch (Exception ex) { Console.WriteLine(sCall + " -> " + ex.GetType().FullName + ": " + ex.Message); }
    }
}
