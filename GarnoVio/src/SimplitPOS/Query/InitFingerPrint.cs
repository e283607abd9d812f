/*
 * Provides, as a static string, one T-SQL transaction that gives every MO_USUARI user who is not
 * yet present a row in the fingerprint tables, for the office bound to @Oficina.
 */
using System;

namespace GarnoVio.SimplitPOS.Query
{
    public static class InitFingerPrint
    {
        /// <summary>
        /// Each insert runs only if its table exists, and the NOT IN filter means a rerun adds only
        /// new users; TA_FINGERPRINT_USER rows start with Registros 1, Dedo 1 and the text 'Por
        /// Registrar'.
        /// </summary>
        public static string TranInitFingerPrint =>
            #region Script
            @"BEGIN TRAN
                IF EXISTS(SELECT object_id FROM sys.tables WHERE name = 'TA_FINGERPRINT_USER') BEGIN

                    INSERT INTO TA_FINGERPRINT_USER (CodigoUsuario, CodigoEmpresa, Registros, Byte, Dedo)
                    SELECT US.Codigo, @Oficina, 1, 'Por Registrar', 1 FROM MO_USUARI US WHERE US.codigo not in (SELECT CodigoUsuario FROM TA_FINGERPRINT_USER)

                END
                IF EXISTS(SELECT object_id FROM sys.tables WHERE name = 'TA_FINGERPRINT') BEGIN

                    INSERT INTO TA_FINGERPRINT (CodigoUsuario,CodigoEmpresa)
                    SELECT US.Codigo, @Oficina FROM MO_USUARI US WHERE US.codigo not in (SELECT CodigoUsuario FROM TA_FINGERPRINT)

                END
            COMMIT TRAN
            ";
            #endregion
    }
}
