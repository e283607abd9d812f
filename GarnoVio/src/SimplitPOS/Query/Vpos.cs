namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Objects of the virtual POS (VPOS) card payments.</summary>
    public static class Vpos
    {
        /// <summary>The VPOS payment instrument (SATARJ) is created or activated.</summary>
        public static string TranCreateTaspVpos => @"IF NOT EXISTS (SELECT 1 FROM SATARJ WHERE CodTarj = 'VPOS')
    INSERT INTO SATARJ (CodTarj, Descrip, Activo) VALUES ('VPOS', 'TARJETA VPOS', 1);
ELSE
    UPDATE SATARJ SET Activo = 1 WHERE CodTarj = 'VPOS';
";
        public static string TranDesactiveVposTarj => @"UPDATE SATARJ SET Activo = 0 WHERE CodTarj = 'VPOS';";
        public static string TranCreateTableTaspVpos => @"IF OBJECT_ID('dbo.TaspVpos') IS NULL
    CREATE TABLE dbo.TaspVpos (idTransaccionPos BIGINT IDENTITY(1, 1) PRIMARY KEY, stationId VARCHAR(30) NULL, numeroLote VARCHAR(30) NULL, numeroAutorizacion VARCHAR(30) NULL,
        numeroReferencia VARCHAR(30) NULL, fechaTransaccion VARCHAR(20) NULL, horaTransaccion VARCHAR(20) NULL, monto DECIMAL(28, 4) NULL, codRespuesta VARCHAR(10) NULL,
        mensajeRespuesta NVARCHAR(500) NULL, numeroD VARCHAR(20) NULL, tipoFac VARCHAR(1) NULL, codSucu VARCHAR(5) NULL, estatus INT NOT NULL DEFAULT (0), FechaReg DATETIME NOT NULL DEFAULT (GETDATE()));
";
    }
}
