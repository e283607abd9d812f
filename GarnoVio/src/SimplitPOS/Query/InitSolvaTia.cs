/*
 * Holds SQL Server script templates for the TA_SOLVATIA table: one reloads its rows from a
 * database whose name matches SimpliSql, one deactivates every row, plus a CREATE TABLE, a
 * single-row insert and update, a select of all rows, and a method that fills the insert template.
 * Callers substitute the brace tokens with string.Replace before running a script; {pCreateTabla}
 * must hold a statement that creates the table and {pDataBase} the database name used by the ALTER
 * DATABASE statements. Values go into the text as given, so string values must already carry their
 * SQL quotes.
 */
using System;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.Query
{
    public static class InitSolvaTia
    {
        #region Tran Solvatia
        public static string TranInitSolvaTia
        {
            get
            {
                // Rows are buffered in the table variable before the DELETE, which keeps the last
                // branch working when the source is the table being emptied. REPLACE with char(39)
                // doubles each apostrophe in TITULAR. SINGLE_USER WITH ROLLBACK IMMEDIATE
                // disconnects other sessions and rolls back their open work before the
                // transaction. Inside it the two foreign keys are disabled so the delete and
                // reinsert are not rejected, then re-enabled with CHECK CONSTRAINT, which checks
                // later rows but does not revalidate existing ones. MULTI_USER restores shared
                // access afterwards.
                return @"
            DECLARE @sDBMaster VARCHAR(100)

            SELECT @sDBMaster = name
            FROM sysdatabases
            WHERE name like 'SimpliSql%'

            IF OBJECT_ID('TA_SOLVATIA') IS NULL
            BEGIN
               {pCreateTabla};
            END;
            
            DECLARE @ListOfClie TABLE
            (
            BCO_SOLVATIA			VARCHAR(200),
            CO_NUM_CTA		        VARCHAR(20),
            CODIGO_MERCHANT         VARCHAR(50),
            CLAVE_ENCRIPTACION      VARCHAR(50),
            MODO_TEST               SMALLINT,
            USERNAME                VARCHAR(50),
            PASSWORD                VARCHAR(50),
            TITULAR                 VARCHAR(50),
            ACTIVO                  SMALLINT
            )


            IF @sDBMaster = 'SimpliSql'
            BEGIN
                INSERT INTO @ListOfClie
                exec(
                    'select [BCO_SOLVATIA],
                            [CO_NUM_CTA],
                            [CODIGO_MERCHANT],
                            [CLAVE_ENCRIPTACION],
                            [MODO_TEST],
                            [USERNAME],
                            [PASSWORD],
                            REPLACE([TITULAR],char(39),char(39)+char(39)) as TITULAR,
                            [ACTIVO]
                                    from [SimpliSql].[dbo].TA_SOLVATIA '
                )
            END

            if @sDBMaster = 'SimpliSql1'
            BEGIN
                INSERT INTO @ListOfClie
                exec(
                    'select [BCO_SOLVATIA],
                            [CO_NUM_CTA],
                            [CODIGO_MERCHANT],
                            [CLAVE_ENCRIPTACION],
                            [MODO_TEST],
                            [USERNAME],
                            [PASSWORD],
                            REPLACE([TITULAR],char(39),char(39)+char(39)) as TITULAR,
                            [ACTIVO]
                                    from [SimpliSql1].[dbo].TA_SOLVATIA '
                )
            END

            if @sDBMaster = 'SimpliSql2'
            BEGIN
                INSERT INTO @ListOfClie
                exec(
                    'select [BCO_SOLVATIA],
                            [CO_NUM_CTA],
                            [CODIGO_MERCHANT],
                            [CLAVE_ENCRIPTACION],
                            [MODO_TEST],
                            [USERNAME],
                            [PASSWORD],
                            REPLACE([TITULAR],char(39),char(39)+char(39)) as TITULAR,
                            [ACTIVO]
                                    from [SimpliSql2].[dbo].TA_SOLVATIA '
                )
            END

            if @sDBMaster IS NULL OR @sDBMaster NOT IN ('SimpliSql', 'SimpliSql1', 'SimpliSql2')
            BEGIN
                INSERT INTO @ListOfClie
                exec(
                    'select [BCO_SOLVATIA],
                            [CO_NUM_CTA],
                            [CODIGO_MERCHANT],
                            [CLAVE_ENCRIPTACION],
                            [MODO_TEST],
                            [USERNAME],
                            [PASSWORD],
                            REPLACE([TITULAR],char(39),char(39)+char(39)) as TITULAR,
                            [ACTIVO]
                                    from TA_SOLVATIA'
                )
            END

            ALTER DATABASE "+ "{pDataBase}" + @" SET SINGLE_USER WITH ROLLBACK IMMEDIATE;
        
            BEGIN TRANSACTION	
            -------------------------

                ALTER TABLE TA_SOLVATIA_BKP NOCHECK CONSTRAINT FK_TA_SOLVATIA_BKP_TA_EMPRESA;
                ALTER TABLE TA_CUENTAS_POR_COBRAR NOCHECK CONSTRAINT FK_TA_CUENTAS_POR_COBRAR_TA_SOLVATIA;
            
                DELETE FROM TA_SOLVATIA;
			
                INSERT INTO TA_SOLVATIA (BCO_SOLVATIA, CO_NUM_CTA, CODIGO_MERCHANT, CLAVE_ENCRIPTACION, MODO_TEST, USERNAME, PASSWORD, TITULAR, ACTIVO)
                SELECT BCO_SOLVATIA,CO_NUM_CTA, CODIGO_MERCHANT, CLAVE_ENCRIPTACION, MODO_TEST, USERNAME, PASSWORD, TITULAR, ACTIVO FROM @ListOfClie;
                    
                ALTER TABLE TA_SOLVATIA_BKP CHECK CONSTRAINT FK_TA_SOLVATIA_BKP_TA_EMPRESA;
                ALTER TABLE TA_CUENTAS_POR_COBRAR CHECK CONSTRAINT FK_TA_CUENTAS_POR_COBRAR_TA_SOLVATIA;
            
            -------------------------
            COMMIT TRANSACTION
            
            ALTER DATABASE " + "{pDataBase}" + @" SET MULTI_USER
";
            }
        }

        /// <summary>
        /// Uses the same create-if-missing step as TranInitSolvaTia, then sets ACTIVO to 0 on every
        /// row of TA_SOLVATIA inside a transaction while the database is in single-user mode.
        /// </summary>
        public static string TranDesactiveInstapafoTarj
        {
            get
            {
                // {pDataBase} occurs twice, and string.Replace swaps both, so the switch to
                // single-user mode and the restore name the same database.
                return @"
            DECLARE @sDBMaster VARCHAR(100)

            SELECT @sDBMaster = name
            FROM sysdatabases
            WHERE name like 'SimpliSql%'

            IF OBJECT_ID('TA_SOLVATIA') IS NULL
            BEGIN
               {pCreateTabla};
            END;
            
            ALTER DATABASE " + "{pDataBase}" + @" SET SINGLE_USER WITH ROLLBACK IMMEDIATE;
        
            BEGIN TRANSACTION	
            -------------------------
                
                UPDATE TA_SOLVATIA
                SET ACTIVO = 0
            
            -------------------------
            COMMIT TRANSACTION
            
            ALTER DATABASE " + "{pDataBase}" + @" SET MULTI_USER
";
            }
        }
        #endregion

        /// <summary>
        /// Every column allows NULL, and a unique constraint is declared on BCO_SOLVATIA, the
        /// column TranUpdateSolvaTia uses to address a row. SQL Server's UNIQUE admits a single
        /// NULL, so at most one row can lack a bank name.
        /// </summary>
        public static string TranCreateTableSolvaTia
        {
            get
            {
                return @"
            CREATE TABLE TA_SOLVATIA(
                BCO_SOLVATIA 		NVARCHAR (200) NULL,
                CO_NUM_CTA		        VARCHAR(20) NULL,
                CODIGO_MERCHANT         VARCHAR (50) NULL,
                CLAVE_ENCRIPTACION      VARCHAR(50) NULL,
                MODO_TEST               SMALLINT NULL,
                USERNAME                VARCHAR(50),
                PASSWORD                VARCHAR(50),
                TITULAR                 VARCHAR(50),
                ACTIVO                  SMALLINT NULL
                CONSTRAINT UQ_TA_SOLVATIA UNIQUE (BCO_SOLVATIA)
            )
";
            }
        }

        #region Insert and Update Solvatia
        /// <summary>
        /// Single-row insert in which each brace token supplies one column's SQL literal, with
        /// {pEstadoPago} feeding MODO_TEST; the tokens sit unquoted, so text values need their own
        /// quotes.
        /// </summary>
        public static string TranInsertSolvaTia
        {
            get
            {
                return @"
                    INSERT INTO [dbo].[TA_SOLVATIA]
                       ([BCO_SOLVATIA]
                       ,[CO_NUM_CTA]
                       ,[CODIGO_MERCHANT]
                       ,[CLAVE_ENCRIPTACION]
                       ,[MODO_TEST]
                       ,[USERNAME]
                       ,[PASSWORD]
                       ,[TITULAR]
                       ,[ACTIVO])
                 VALUES
                       ({pBanco}
                       ,{pNumerDeCuent}
                       ,{pCodigoMerchant}
                       ,{pClaveEncri}
                       ,{pEstadoPago}
                       ,{pUserName}
                       ,{pPassword}
                       ,{pTitular}
                       ,{pActivo})
        ";
            }
        }

        public static string TranUpdateSolvaTia
        {
            get
            {
                // {pSBanco} picks the row by its current bank name while {pBanco} sets the new
                // one, so one call can rename a row; under the unique constraint at most one row
                // matches, and no match updates nothing.
                return @"
        UPDATE [dbo].[TA_SOLVATIA]
           SET [BCO_SOLVATIA] = {pBanco}

              ,[CO_NUM_CTA] = {pNumerDeCuent}
              ,[CODIGO_MERCHANT] = {pCodigoMerchant}
              ,[CLAVE_ENCRIPTACION] = {pClaveEncri}
              ,[MODO_TEST] = {pEstadoPago}
              ,[USERNAME] = {pUserName}
              ,[PASSWORD] = {pPassword}
              ,[TITULAR] = {pTitular}
              ,[ACTIVO] = {pActivo}
         WHERE [BCO_SOLVATIA] = {pSBanco}
        ";
            }
        }
        #endregion

        /// <summary>
        /// Returns every row whether active or not; ACTIVO is selected so callers can filter.
        /// </summary>
        public static string GetSolvaTia
        {
            get
            {
                return @"
                    SELECT 
                    BCO_SOLVATIA,
                    CO_NUM_CTA,
                    CODIGO_MERCHANT,
                    CLAVE_ENCRIPTACION,
                    MODO_TEST,
                    USERNAME,
                    PASSWORD,
                    TITULAR,
                    ACTIVO
                    FROM TA_SOLVATIA

                ";
            }
        }
        /// <summary>
        /// Starts from TranInsertSolvaTia and swaps each named token with string.Replace, which
        /// changes every occurrence and leaves the text as it is when a token does not occur. Null
        /// or empty strings become empty text, and numbers and flags are written through ToString,
        /// without added quotes.
        /// </summary>
        public static string GetInsertSolvaTia(int nStatus, string sNumeroD, string sTipoFact, string sCodSucu, int nFunction, string sUniqueSpId, string sStationId, string sCodClie, string sCliente, string sID3, bool bIssuccess, string smessage , string sidIP, string scode , string sreference, string svoucher, string sordernumber, string ssequence, string sapproval, string slote, string sresponsecode, bool bIsdeferred, string sdatetime, decimal damount, string sauthid, string sidmerchant , string sterminal, string sbank, string sdatablock, string sJson)
        {
            string sQuery = TranInsertSolvaTia;

            sQuery = sQuery.Replace("{pNumero}", nStatus.ToString());
            sQuery = sQuery.Replace("{pNDocumento}", !THelperValidate.TIsNullOrEmpty(sNumeroD) ? sNumeroD : "");
            sQuery = sQuery.Replace("{pTipoFact}", THelperValidate.TIsNullOrEmpty(sTipoFact) ? "" : sTipoFact);
            sQuery = sQuery.Replace("{pCodSucur}", THelperValidate.TIsNullOrEmpty(sCodSucu) ? "" : sCodSucu);
            sQuery = sQuery.Replace("{pnFunction}", nFunction.ToString());
            sQuery = sQuery.Replace("{pQspa}", THelperValidate.TIsNullOrEmpty(sUniqueSpId) ? "" : sUniqueSpId);
            sQuery = sQuery.Replace("{pPosId}", THelperValidate.TIsNullOrEmpty(sStationId) ? "" : sStationId);
            sQuery = sQuery.Replace("{pCodClient}", THelperValidate.TIsNullOrEmpty(sCodClie) ? "" : sCodClie);
            sQuery = sQuery.Replace("{pCliente}", THelperValidate.TIsNullOrEmpty(sCliente) ? "" : sCliente);
            sQuery = sQuery.Replace("{pId3}", THelperValidate.TIsNullOrEmpty(sID3) ? "" : sID3);
            // True writes 1 and false writes 0.
            sQuery = sQuery.Replace("{pIsSuccess}", (bIssuccess == false ? 0 : 1).ToString());
            sQuery = sQuery.Replace("{pMessage}", THelperValidate.TIsNullOrEmpty(smessage) ? "" : smessage);
            sQuery = sQuery.Replace("{pIpAddress}", THelperValidate.TIsNullOrEmpty(sidIP) ? "" : sidIP);
            sQuery = sQuery.Replace("{pCode}", THelperValidate.TIsNullOrEmpty(scode) ? "" : scode);
            sQuery = sQuery.Replace("{pReference}", THelperValidate.TIsNullOrEmpty(sreference) ? "" : sreference);
            sQuery = sQuery.Replace("{pVoucher}", THelperValidate.TIsNullOrEmpty(svoucher) ? "" : svoucher);
            sQuery = sQuery.Replace("{pOrder}", THelperValidate.TIsNullOrEmpty(sordernumber) ? "" : sordernumber);
            sQuery = sQuery.Replace("{pSequence}", THelperValidate.TIsNullOrEmpty(ssequence) ? "" : ssequence);
            sQuery = sQuery.Replace("{pApproval}", THelperValidate.TIsNullOrEmpty(sapproval) ? "" : sapproval);
            sQuery = sQuery.Replace("{pBatch}", THelperValidate.TIsNullOrEmpty(slote) ? "" : slote);
            sQuery = sQuery.Replace("{pResponse}", THelperValidate.TIsNullOrEmpty(sresponsecode) ? "" : sresponsecode);
            sQuery = sQuery.Replace("{pIsDeferred}", (bIsdeferred == false ? 1 : 0).ToString());
            sQuery = sQuery.Replace("{pDateTime}", THelperValidate.TIsNullOrEmpty(sdatetime) ? "" : sdatetime);
            // decimal.ToString follows the current culture, so 12.5 is written as "12,5" under a
            // culture that uses a comma as its decimal separator.
            sQuery = sQuery.Replace("{pAmount}", damount.ToString());
            sQuery = sQuery.Replace("{pAuthId}", THelperValidate.TIsNullOrEmpty(sauthid) ? "" : sauthid);
            sQuery = sQuery.Replace("{pMerchantId}", THelperValidate.TIsNullOrEmpty(sidmerchant) ? "" : sidmerchant);
            sQuery = sQuery.Replace("{pTerminal}", THelperValidate.TIsNullOrEmpty(sterminal) ? "" : sterminal);
            sQuery = sQuery.Replace("{pBank}", THelperValidate.TIsNullOrEmpty(sbank) ? "" : sbank);
            sQuery = sQuery.Replace("{pDataBlock}", THelperValidate.TIsNullOrEmpty(sdatablock) ? "" : sdatablock);
            sQuery = sQuery.Replace("{pTrans}", THelperValidate.TIsNullOrEmpty(sJson) ? "" : sJson);

            return sQuery;
        }
    }
}
