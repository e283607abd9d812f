/*
 * Supplies SQL command text as string properties for the movement tables, the tgr_ tables, queries
 * against STAGECLIENT and the SSPARM/SSPARD table-service tables, and the SQLite storage and
 * station tables. It also holds helpers that maintain the _DBMasterSP and _DBStation SQLite files.
 * The properties only return text; callers bind every @-named parameter and run the text on the
 * matching connection. The SQLite helpers build statements, run them through TDBMSQLite or
 * THelperSQLite, and report an (Error, Message) tuple, using CS.iError with the exception text
 * when a call throws. The insert helpers delete the row with the same key first, so re-inserting a
 * key replaces its row, and the station helpers run the correo_fiscal column check before creating
 * or listing. A sales-book grouping extension and a station-version script builder sit alongside
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Project;
using GarnoVio.Package;
using GarnoVio.Project.Model;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.SQLite.DTO;

namespace GarnoVio.Project
{
    public static partial class THelperApp
    {
        #region Mantenimiento de las tablas de la API

        #region Querys de la tabla Movimientos

        /// <summary>
        /// Query de la tabla Movimientos
        /// </summary>
        public static string TranInsert_Movement { get { return "INSERT movement(Amount, DocumentId, EmployeeBussinesclientId, OriginSubClientId, ConceptId, SubConceptId, DestinationSubClientId, IgnoreMovement, IsPrePrinted, RegisteredUser, ApprovalUser) VALUES (@Amount, @DocumentId, @EmployeeBussinesclientId, @OriginSubClientId, @ConceptId, @SubConceptId, @DestinationSubClientId, @IgnoreMovement, @IsPrePrinted, @RegisteredUser, @ApprovalUser); SELECT LAST_INSERT_ID() id;"; } }

        /// <summary>
        /// Query de la tabla Movimientos
        /// </summary>
        public static string UpdateId { get { return "UPDATE movement SET " +
                                                     "UrlVoucher =@UrlVoucher, " +
                                                     "BalanceOriginSubClientBussinesId =@BalanceOriginSubClientBussinesId, " +
                                                     "BalanceDestinationSubClientBussinesId =@BalanceDestinationSubClientBussinesId, " +
                                                     "IgnoreMovement =@IgnoreMovement " +
                                                     "WHERE id =@id; "; } }


        public static string Get_Movement { get { return "SELECT  " +
                                                         "movement.id, " +
                                                         "movement.voucher, " +
                                                         "movement.voletid, " +
                                                         "movement.amount, " +
                                                         "concept.description, " +
                                                         "document.documenttypeid, " +
                                                         "document.documentdate, " +
                                                         "document.refnumber, " +
                                                         "movement.EmployeeBussinesclientId, " +
                                                         "movement.pin, " +
                                                         "movement.BalanceOriginSubClientBussinesId, " +
                                                         "movement.BalanceDestinationSubClientBussinesId, " +
                                                         "merchant.description commerceName, " +
                                                         "merchant.taxpayeridentification, " +
                                                         "merchant.telephone, " +
                                                         "merchant.address, " +
                                                         "merchant.logourl ," +
                                                         "0 as PreviousBalanceDestinationBussinesId, " +
                                                         "0 as PreviousBalanceOriginBussinesId " +
                                                         "FROM movement " +
                                                         "INNER JOIN document ON movement.documentid = document.id  " +
                                                         "INNER JOIN concept ON movement.conceptid = concept.id  " +
                                                         "INNER JOIN subconcept ON movement.subconceptid = subconcept.id  " +
                                                         "INNER JOIN employeebussinesclient ON movement.EmployeeBussinesclientId = employeebussinesclient.Id  " +
                                                         "INNER JOIN bussinesclient ON employeebussinesclient.BussinesClientId = bussinesclient.Id " +
                                                         "INNER JOIN person merchant ON bussinesclient.Personid = merchant.id  " +
                                                         "WHERE movement.id = @id" ; } }


        public static string Get_Movement_Date
        {
            get
            {
                // Temporary tables live for the session, so they are dropped first; without that,
                // a second run on a reused connection would fail on CREATE because the tables
                // already exist. Each temporary table keeps at most one row: the latest balance on
                // or before @DocumentDate for its sub client, with Balance.Id DESC breaking ties
                // on the same DateTransaction. Example: if balances fall at d1 < d2 <=
                // @DocumentDate < d3, the d2 row is kept, and if two rows share d2, the higher Id
                // wins. The final ifnull turns an empty temporary table into 0.
                return @"DROP TABLE IF EXISTS BalanceOrigin;
                         DROP TABLE IF EXISTS BalanceDestination; "+

                        "CREATE TEMPORARY TABLE BalanceOrigin " +
                        "SELECT balance.DateTransaction, balance.SubClientid, personsubclient.FirstName, balance.Amount FROM balance " +
                        "INNER JOIN subclientbussines ON balance.SubClientid = subclientbussines.Id " +
                        "INNER JOIN person personsubclient ON subclientbussines.PersonId = personsubclient.Id " +
                        "WHERE Balance.DateTransaction <= @DocumentDate AND Balance.SubClientId = @OriginSubClientId " +
                        "ORDER BY Balance.DateTransaction DESC, Balance.Id DESC LIMIT 1; " +

                        "CREATE TEMPORARY TABLE BalanceDestination " +
                        "SELECT balance.DateTransaction, balance.SubClientid, personsubclient.FirstName, balance.Amount FROM balance " +
                        "INNER JOIN subclientbussines ON balance.SubClientid = subclientbussines.Id " +
                        "INNER JOIN person personsubclient ON subclientbussines.PersonId = personsubclient.Id " +
                        "WHERE Balance.DateTransaction <= @DocumentDate AND Balance.SubClientId = @DestinationSubClientId " +
                        "ORDER BY Balance.DateTransaction DESC, Balance.Id DESC LIMIT 1;" +
                        
                        "SELECt movement.id, " +
                        "movement.voucher, " +
                        "movement.voletid, " +
                        "movement.amount, " +
                        "concept.description, " +
                        "document.documenttypeid, " +
                        "document.documentdate, " +
                        "document.refnumber, " +
                        "movement.EmployeeBussinesclientId, " +
                        "movement.pin, " +
                        "movement.BalanceOriginSubClientBussinesId, " +
                        "movement.BalanceDestinationSubClientBussinesId, " +
                        "merchant.description commerceName, " +
                        "merchant.taxpayeridentification, " +
                        "merchant.telephone, " +
                        "merchant.address, " +
                        "merchant.logourl, " +
                        "ifnull((SELECT Amount FROM BalanceDestination LIMIT 1), 0) PreviousBalanceDestinationBussinesId, " +
                        "ifnull((SELECT Amount FROM BalanceOrigin LIMIT 1), 0) PreviousBalanceOriginBussinesId " +
                        "FROM movement " +
                        "INNER JOIN document ON movement.documentid = document.id " +
                        "INNER JOIN concept ON movement.conceptid = concept.id " +
                        "INNER JOIN subconcept ON movement.subconceptid = subconcept.id " +
                        "INNER JOIN employeebussinesclient ON movement.EmployeeBussinesclientId = employeebussinesclient.Id " +
                        "INNER JOIN bussinesclient ON employeebussinesclient.BussinesClientId = bussinesclient.Id " +
                        "INNER JOIN person merchant ON bussinesclient.Personid = merchant.id " +
                        "WHERE movement.id = @id ";
            }
        }

        /// <summary>
        /// Query de la tabla Movimientos
        /// </summary>
        public static string Conffirm_Movement { get { return "UPDATE movement SET process = 1 WHERE id = @Id "; } }

        #endregion

        #region Mantenimiento master_sp

        /// <summary>
        /// Ensures the TMasterSP_Model table exists in the _DBMasterSP SQLite file by delegating to
        /// THelperSQLite.CreateTables. bIsDropAndCreate is passed through unchanged and defaults to
        /// false, which is how MasterSP_InsertSQLite calls it.
        /// </summary>
        public static (int Error, string Message) MasterSP_ValidAndCreateTablesSQLite(bool bIsDropAndCreate = false)
        {
            return THelperSQLite.CreateTables<TMasterSP_Model>(_DBMasterSP, CS.iYes, bIsDropAndCreate);
        }

        /// <summary>
        /// Writes one master_sp row as a replace by id: ensure the table, delete any row with
        /// obj.id, then insert. The delete must come after the table check, because a DELETE on a
        /// missing SQLite table fails. It must also come before the insert, so two calls with the
        /// same id leave one row, not two. Each step stops at the first CS.iError and returns that
        /// step's tuple unchanged.
        /// </summary>
        public static (int Error, string Message) MasterSP_InsertSQLite(TMasterSP_Model obj)
        {
            (int Error, string Message) vRes;

            // Creates the table only when it is missing, so rows from earlier inserts are kept.
            vRes = MasterSP_ValidAndCreateTablesSQLite();
            if (vRes.Error == CS.iError)
            {
                return vRes;
            }

            vRes = MasterSP_Delete(obj.id);
            if (vRes.Error == CS.iError)
            {
                return vRes;
            }

            // Reached only when neither earlier step reported CS.iError; the returned tuple is
            // whatever THelperSQLite.Insert reports.
            return THelperSQLite.Insert<TMasterSP_Model>(_DBMasterSP, obj, CS.iYes);
        }

        /// <summary>
        /// Deletes the TMasterSP rows whose id equals sId by building the statement text directly.
        /// It reports the wrapper's Error and Mensaje, or CS.iError with the exception text if
        /// ExecuteTran throws. Deleting an id that is not present removes nothing and is not an SQL
        /// error.
        /// </summary>
        public static (int Error, string Message) MasterSP_Delete(string sId)
        {
            (int Error, string Message) vRes = (CS.iError, "");
            TIDBMSQLite vDB = new TDBMSQLite();

            try
            {
                // TEscapeSql doubles single quotes so the value stays inside the quoted literal:
                // an id of a'b becomes 'a''b'. A null sId escapes to null, and concatenation turns
                // that into an empty literal, so the statement then targets id=''.
                var sDelete = "DELETE FROM TMasterSP WHERE id='" + TEscapeSql(sId) + "';";
                var vData = vDB.ExecuteTran(_DBMasterSP, sDelete, CS.iYes, ExtBDSqlite.tSqlite);

                // On the success path the result comes from the wrapper's own Error and Mensaje
                // fields, not from the value ExecuteTran returns.
                vRes.Error = vDB.Error;
                vRes.Message = vDB.Mensaje;
            }
            catch (Exception e)
            {
                vRes.Error = CS.iError;
                // Concatenating with an empty string keeps Message a non-null string even if the
                // exception text were null.
                vRes.Message = "" + e.Message;
            }
            finally
            {
                vDB = null;
            }

            return vRes;
        }

        #endregion

        #endregion


        #region Mantenimiento TGR

        /// <summary>
        /// Returned as-is; the spacing inside the literal is part of the value.
        /// </summary>
        public static string TemplateHeaderLight { get { return " TIENDA-DEMO      C.A.                                 Registro de Informacion Fiscal : J000000000 V.1";  } }

        /// <summary>
        /// TOP(2) caps the result at two client rows, the first two in claveins order. The aliases
        /// rename the columns, for example claveins to Codigo and rifc to RIF, so consumers see
        /// those names, not the table's.
        /// </summary>
        public static string GarnoVio_TGR_Clie { get { return "select top(2) " +
                                                              "claveins as Codigo, " +
                                                              "nombre as Descripcion, " +
                                                              "fiscal as Fiscal, " +
                                                              "rifc as RIF, " +
                                                              "di as Direccion, " +
                                                              "insc as Inscriptor, " +
                                                              "telf as Telefono, " +
                                                              "fva as FVA, " +
                                                              "pers as Persona, " +
                                                              "FechaBloqueo as FechaBloqueo, " +
                                                              "MotivoBloqueo as MotivoBloqueo, " +
                                                              "AccionBloqueo as AccionBloqueo, " +
                                                              "PeriodoSinVentaId as PeriodoSinVentaId, " +
                                                              "FechaAviso as FechaAviso, " +
                                                              "MotivoBloqueo1 as MotivoBloqueo1, " +
                                                              "MotivoBloqueo2 as MotivoBloqueo2, " +
                                                              "MotivoBloqueo3 as MotivoBloqueo3 " +
                                                              "from tgr_clie " +
                                                              "order by claveins "; } }

        /// <summary>
        /// Returns at most 1000 barcode rows. ORDER BY uses the alias Item, which is claveins, so
        /// the cap keeps the first 1000 by that key.
        /// </summary>
        public static string GarnoVio_TGR_CodBar { get { return "SELECT " +
                                                                "i.claveins AS Item, " +
                                                                "i.codigo AS Codigo," +
                                                                "i.desins AS Alterno" +
                                                                " FROM " +
                                                                " tgr_codbar i" +
                                                                " ORDER BY " +
                                                                "Item LIMIT 1000";}}

        /// <summary>
        /// Stock per item and deposit, sorted by deposit and then by item within each deposit. The
        /// INNER JOIN on tgr_depo drops stock rows whose clavedep matches no deposit.
        /// </summary>
        public static string GarnoVio_TGR_ExisXdepo { get { return "SELECT" +
                                                                   " i.claveins AS Item," +
                                                                   " d.claveins AS Deposito," +
                                                                   " i.actual AS Stock" +
                                                                   " FROM" +
                                                                   " tgr_existxdepo i" +
                                                                   " INNER JOIN tgr_depo d ON d.claveins = i.clavedep" +
                                                                   " ORDER BY" +
                                                                   " Deposito, Item";}}
        /// <summary>
        /// IFNULL maps NULL usrCmp1 and usrCmp2 to empty strings, so the liga and serial columns
        /// are never NULL. There is no ORDER BY, so row order is whatever the database returns.
        /// </summary>
        public static string GarnoVio_TGR_Item { get { return "select " +
                                                              "claveins as Item, " +
                                                              "costo as Costo, " +
                                                              "desins as Descripcion, " +
                                                              "precio1 as Precio1, " +
                                                              "precio2 as Precio2, " +
                                                              "precio3 as Precio3, " +
                                                              "precio4 as Precio4, " +
                                                              "precio5 as Precio5, " +
                                                              "precio6 as Precio6, " +
                                                              "IFNULL(usrCmp1, '') AS liga, " +
                                                              "IFNULL(usrCmp2, '') AS serial " +
                                                              "from tgr_item";}}

        public static string GarnoVio_TGR_Depo { get { return "select" +
                                                              " claveins as Numero, " +
                                                              " desins as Nombre" +
                                                              " from" +
                                                              " tgr_depo" +
                                                              " WHERE (desins ^'DA' or desins ^'DV' or desins ^'MM') and unidnegoId=@unidad" +
                                                              " ORDER BY cast(claveins as Integer)";}}

        /// <summary>
        /// Uses the same numeric ordering of claveins as the deposit query; there is no filter, so
        /// every tgr_tarj row is returned.
        /// </summary>
        public static string GarnoVio_TGR_Tarj { get { return "select" +
                                                              " claveins as Numero," +
                                                              " desins as Nombre" +
                                                              " from" +
                                                              " tgr_tarj" +
                                                              " ORDER BY cast(claveins as Integer)";}}

        /// <summary>
        /// Cashier list, with claveins renamed NumeroCajero and sorted as an integer rather than as
        /// text.
        /// </summary>
        public static string GarnoVio_TGR_Vend { get { return "SELECT" +
                                                              " claveins AS NumeroCajero," +
                                                              " desins AS Nombre" +
                                                              " FROM" +
                                                              " tgr_vend" +
                                                              " ORDER BY" +
                                                              " cast(claveins as Integer)"; }}

        /// <summary>
        /// Operator list, with the same integer ordering on claveins.
        /// </summary>
        public static string GarnoVio_TGR_Oper { get { return "SELECT " +
                                                              "claveins AS Numero," +
                                                              " desins AS Nombre" +
                                                              " FROM " +
                                                               "tgr_oper " +
                                                               "ORDER BY cast(claveins as Integer)";}}

        /// <summary>
        /// Reads tgr_insta key/value pairs, exposing claveins as Tabla and valins as Valores,
        /// sorted numerically by key.
        /// </summary>
        public static string GarnoVio_TGR_Insta { get { return "select" +
                                                               " claveins as Tabla," +
                                                               " valins as Valores" +
                                                               " from" +
                                                               " tgr_insta" +
                                                               " order by cast(claveins as Integer)";}}

        /// <summary>
        /// One row per tgr_meca machine, with montoultz, ceroultz and cmdultz renamed Monto, Ceros
        /// and Indicador. The CurrencyBillete columns are not aliased and keep their own names.
        /// Rows are sorted numerically by claveins.
        /// </summary>
        public static string GarnoVio_TGR_Meca { get { return "select" +
                                                              " claveins as NumeroDeMaquina," +
                                                              " nomins as Nombre, " +
                                                              "montoultz as Monto," +
                                                              " ceroultz as Ceros," +
                                                              " cmdultz as Indicador," +
                                                              " Secuencial as Secuencial," +
                                                              " FAFIntegration as FAF," +
                                                              " ControlIntegration as Control," +
                                                              " DocumentoEnded as Documento," +
                                                              "CurrencyBillete01," +
                                                              "CurrencyBillete05" +
                                                              ", CurrencyBillete10" +
                                                              ", CurrencyBillete20" +
                                                              ", CurrencyBillete50" +
                                                              ", CurrencyBillete100" +
                                                              ", CurrencyBillete200" +
                                                              ", CurrencyBillete500" +
                                                              " from" +
                                                              " tgr_meca" +
                                                              " order by cast(claveins as Integer)";}}

        /// <summary>
        /// Lots joined to their deposit; the INNER JOIN leaves out a lot whose claveDep matches no
        /// tgr_depo row. Rows are sorted by the Documento alias, which is the lot's claveins.
        /// </summary>
        public static string GarnoVio_TGR_Lot { get { return "SELECT" +
                                                              " l.claveins AS Documento," +
                                                              " l.lote AS Serie," +
                                                              " l.fechaXvenc AS Fechavenc," +
                                                              " d.claveins AS Deposito," +
                                                              " l.existencia AS Cantidad," +
                                                              " l.precompra AS Costo," +
                                                              " l.preciosugerido AS Precio" +
                                                              " FROM" +
                                                              " tgr_lote l" +
                                                              " INNER JOIN tgr_depo d ON d.claveins = l.claveDep" +
                                                              " ORDER BY Documento";}}

        public static string GarnoVio_TGR_Ofer { get { return "SELECT" +
                                                              " o.claveins AS Item," +
                                                              " o.DEP AS Deposito," +
                                                              " t.claveins AS TaxPrd," +
                                                              " o.CMC AS Cantidad," +
                                                              " o.PMC AS Porcentaje," +
                                                              " o.CBF AS CantidadBonifica," +
                                                              " o.DD AS DiasDesde," +
                                                              " o.DH AS DiasHasta," +
                                                              " o.FD AS FechaDesde," +
                                                              " o.FH AS FechaHasta," +
                                                              " o.HD AS HoraDesde," +
                                                              " o.HH AS HoraHasta" +
                                                              " FROM" +
                                                              " tgr_ofer o" +
                                                              " INNER JOIN tgr_taxprd t ON t.claveins = o.clavetaxprd" +
                                                              " WHERE (fechaD <= @FechaActual and fechaH >= @FechaActual) or (fechaD <= @FechaActual and diasHasta > @FechaActual) and horaD <= @HoraActual and @HoraActual <= horaH;";}}

        /// <summary>
        /// Reads every row of TGR_CONV, with no filter or ordering.
        /// </summary>
        public static string GarnoVio_TGR_Conv { get { return " select" +
                                                              " PrecioPrincipalId as PrecioPrincipalId," +
                                                              " tasa as Tasa," +
                                                              " TasaDivisionAutomatica as TasaDivisionAutomatica," +
                                                              " mda as mda," +
                                                              " monedaAlterna as MonedaAlterna," +
                                                              " MontoInclusoImpuestosPrecioPrincipal as MontoInclusoImpuestosPrecioPrincipal," +
                                                              " MontoInclusoImpuestosPrecioAlterno as MontoInclusoImpuestosPrecioAlterno," +
                                                              " MonedaUnica as MonedaUnica" +
                                                              " from" +
                                                              " TGR_CONV";}}

        /// <summary>
        /// Returns all tgr_part rows, ordered by item key.
        /// </summary>
        public static string GarnoVio_TGR_Part { get { return "SELECT" +
                                                              " claveins AS Item," +
                                                              " tipo AS Tipo," +
                                                              " codigo AS Codigo" +
                                                              " FROM" +
                                                              " tgr_part" +
                                                              " ORDER BY" +
                                                              " Item";}}

        /// <summary>
        /// Returns all serial rows from tgr_seri, unordered.
        /// </summary>
        public static string GarnoVio_TGR_Seri { get { return "SELECT" +
                                                              " claveD AS Documento," +
                                                              " clave AS Serie," +
                                                              " estado AS Estado" +
                                                              " FROM" +
                                                              " tgr_seri";}}

        /// <summary>
        /// Tax rates keyed by claveins, sorted numerically.
        /// </summary>
        public static string GarnoVio_TGR_TaxPrd { get { return "SELECT" +
                                                              " claveins AS Numero," +
                                                              " desins AS Descripcion," +
                                                              " valins AS Tasa" +
                                                              " FROM" +
                                                              " tgr_taxprd" +
                                                              " order by cast(claveins as Integer)";}}



        #endregion


        #region Mantenimiento ONLINE
        public static string GarnoVio_Online_Customer { get { return "select Coalesce(Person.Id, 0) PersonId " +
                                                                     "from Person with (nolock) " +
                                                                     "INNER JOIN STAGECLIENT .DBO.DOCMENT_TYPE ON DOCMENT_TYPE.Id = Person.DocumentTypeId and DOCMENT_TYPE.ClavINS = @code " +
                                                                     "where Person.DocumentNumber = @rif"; } }


        public static string TGetOnlineFormula { get { return "SELECT SubClienteId, TipoCalculo, Tasa, ValorMinimo, ValorMaximo, Activa  " +
                                                               "FROM formulasSubClientes as fsc " +
                                                               "WHERE (SubClienteId = " +
                                                               "(SELECT id FROM SubClientBussines " +
                                                               "INNER JOIN STAGECLIENT.DBO.Person p " +
                                                               "ON p.Id = SubClientBussines.PersonId " +
                                                               "INNER JOIN STAGECLIENT.DBO.DOCMENT_TYPE " +
                                                               "ON DOCMENT_TYPE.Id = p.DocumentTypeId " +
                                                               "WHERE p.DocumentNumber = @rif " +
                                                               "AND DOCMENT_TYPE.ClavINS = @code) " +
                                                               "OR (SubClienteId = 0)) " +
                                                               "ORDER BY fsc.SubClienteId DESC"; } }


        /// <summary>
        /// Items from STAGECLIENT, limited to ids present in precios, with their tax code, tax rate
        /// and clitem key. Because clitem is an INNER JOIN on itemid, an item with two clitem rows
        /// appears twice and an item with none is dropped.
        /// </summary>
        public static string GarnoVio_Online_Item { get { return "SELECT i.[Clavins] AS [Codigo] " +
                                                                 ",i.[Desins] AS [Descripcion] " +
                                                                 ",[Precio1] " +
                                                                 ",[Precio2] " +
                                                                 ",[Precio3] " +
                                                                 ",[Precio4] " +
                                                                 ",[Precio5] " +
                                                                 ",[Precio6] " +
                                                                 ",i.[TaxableItem] " +
                                                                 ",t.Clavins AS TaxPrd " +
                                                                 ",t.Valins AS ValorTax " +
                                                                 ",Alterno, " +
                                                                 "CodigoPrincipal " +
                                                                 ",[ImageUrl] " +
                                                                 ",c.Clavins as CLITEM " +
                                                                 "FROM[STAGECLIENT].[dbo].[Item] as i " +
                                                                 "INNER JOIN  [STAGECLIENT].[dbo].taxprd as t " +
                                                                 "on i.TaxPrdId = t.Id " +
                                                                 "INNER JOIN  [STAGECLIENT].[dbo].clitem as c " +
                                                                 "on i.id = c.itemid " +
                                                                 "WHERE i.id IN  (SELECT itemid FROM precios) "; } }

        public static string GarnoVio_OnlineItem_ExisXdepo { get { return "SELECT" +
                                                                          " Clavins AS Item" +
                                                                          " ,IDEPO AS Deposito" +
                                                                          " , Actual AS Stock" +
                                                                          " FROM" +
                                                                          " [STAGECLIENT].[dbo].[Item] as i" +
                                                                          " INNER JOIN [STAGECLIENT].[dbo].[ExisXdepo] as d ON i.id = d.ITEMid"+
                                                                          " INNER JOIN [STAGECLIENT].[dbo].depo as dp on d.Iname = dp.clavINS"+
                                                                          " IN(0); ";} }


        /// <summary>
        /// Reads taxprd from the connection's default database, unlike the neighbouring queries
        /// that name STAGECLIENT explicitly.
        /// </summary>
        public static string GarnoVio_Online_TaxPrd { get { return "SELECT Clavins AS Numero, Desins AS Nombre, Valins AS Tasa FROM taxprd;" ; } }

        /// <summary>
        /// Uses the same precios filter as GarnoVio_Online_Item but without the joins. Each item
        /// therefore appears once, and items lacking a tax or clitem row are still returned.
        /// </summary>
        public static string GarnoVio_Online_Item2 { get { return "SELECT" +
                                                                  " Clavins AS Item," +
                                                                  " Costo AS Costo," +
                                                                  " Desins AS Descripcion," +
                                                                  " Precio1 AS Precio1," +
                                                                  " Precio2 AS Precio2," +
                                                                  " Precio3 AS Precio3," +
                                                                  " Precio4 AS Precio4," +
                                                                  " Precio5 AS Precio5," +
                                                                  " Precio6 AS Precio6" +
                                                                  " FROM" +
                                                                  " [STAGECLIENT].[dbo].[Item] " +
                                                                  " WHERE id IN (SELECT itemid FROM precios)  " ;}}


        /// <summary>
        /// Part rows keyed by Clavins, with typpart and refpart renamed to match the Tipo and
        /// Codigo columns of GarnoVio_TGR_Part.
        /// </summary>
        public static string GarnoVio_Online_Part { get { return "SELECT" +
                                                                 " Clavins AS Item," +
                                                                 " typpart AS Tipo," +
                                                                 " refpart AS Codigo" +
                                                                 " FROM" +
                                                                 " [STAGECLIENT].[dbo].[partitem]" +
                                                                 " ORDER BY" +
                                                                 " Clavins ";} }


        /// <summary>
        /// Lot rows from STAGECLIENT aliased to the same column names as GarnoVio_TGR_Lot
        /// (Documento, Serie, Fechavenc, Deposito, Cantidad, Costo, Precio), with no join or
        /// ordering.
        /// </summary>
        public static string GarnoVio_Online_Lot { get { return "SELECT" +
                                                                " Clavned AS Documento," +
                                                                " NumeroSerie AS Serie," +
                                                                " FechaXVenc AS Fechavenc," +
                                                                " Iname AS Deposito," +
                                                                " Existencia AS Cantidad," +
                                                                " Precompra AS Costo," +
                                                                " PrecioSugerido AS Precio" +
                                                                " FROM" +
                                                                " [STAGECLIENT].[dbo].[Lote]"; } }


        
        /// <summary>
        /// Serial rows aliased like GarnoVio_TGR_Seri: Documento, Serie, Estado.
        /// </summary>
        public static string GarnoVio_Online_Seri { get { return "SELECT" +
                                                                " CLAVEC AS Documento," +
                                                                " Clave AS Serie," +
                                                                " Estado AS Estado" +
                                                                " FROM" +
                                                                " [STAGECLIENT].[dbo].[Seri]";}}

        public static string GarnoVioDoc_Online { get { return  "SELECT Id AS Numero FROM Person WHERE documentnumber = @rif; SELECT id FROM transactionUser WHERE Secret = @pin;"; } }

        #endregion


        public static string TranUpdateSSPARD { get { return "UPDATE SSPARD SET NROPED=@NUMERO WHERE ID=@ID_MESA AND CODIGO=@ID_PRODUCTO AND IDESTAD=@IDESTAD"; } }
        /// <summary>
        /// Sets the status column TIPOMESA on one SSPARM row; GetTableStatus reads the same column
        /// back.
        /// </summary>
        public static string TranUpdateSSPARM { get { return "UPDATE SSPARM SET TIPOMESA=@ESTADO WHERE ID=@ID_MESA "; } }
        public static string GetTableStatus { get { return "SELECT TIPOMESA FROM SSPARM WHERE ID = @ID_MESA"; } }
        /// <summary>
        /// SET dateformat dmy runs first in the same batch, so any date text in this session is
        /// read as day-month-year. The select then aliases the SSVEND columns.
        /// </summary>
        public static string GetWaiters { get { return "SET dateformat dmy; select clavINS as USUARIO, PINS as CLAVEACCESO, Nombre as NOMBRE, SINS as APELLIDO, DI as PUESTO from SSVEND"; } }
        public static string PostEnvironment { get { return "SELECT * FROM VIEW_AMBIENTE"; } }
        public static string PostTable { get { return "SELECT ID AS TABLEID,DESCRIP AS DESCRIP,TIPOSITMESA AS TYPEPOS,TIPO AS TIPO,TIPOMESA AS CURSTATUS FROM VIEW_MESA WHERE ID=@TABLEID"; } }
        /// <summary>
        /// Same column set as PostTable, but read from VIEW_DETALLES_MONITOR_MESAS; DISTINCT
        /// collapses repeated identical rows for the same ID.
        /// </summary>
        public static string AutomaticPostTable { get { return "Select distinct ID AS TABLEID,DESCRIP AS DESCRIP,TIPOSITMESA AS TYPEPOS,TIPO AS TIPO,TIPOMESA AS CURSTATUS from VIEW_DETALLES_MONITOR_MESAS WHERE ID=@TABLEID"; } }
        public static string PostCustomDescrip { get { return "SELECT DESINS FROM TGR_CLIE WHERE CLAVEINS= @ID_COSTUMER"; } }
        public static string PostTranTable { get { return "SELECT SECUENCIAL FROM SSPARU WHERE USUARIO=@ID_USUARIO"; } }
        public static string OpenTableAndLastOrder { get { return "SELECT * FROM VIEW_DETALLES_MONITOR_MESAS_CERRADAS where ID=@ID_MESA"; } }
        public static string CloseTable { get { return "UPDATE SSPARM SET CLAVINSCLI=@ID_COSTUMER,USUARIO=@ID_VEND,NOMBRE=@NAME_VEND,OPERADOR=@ID_WAITER WHERE ID=@ID_MESA"; } }
        public static string AddService { get { return "UPDATE SSPARM SET CARGOSERVICIO=@ADD_SERVICE WHERE ID=@ID_MESA"; } }
        public static string DisableTable { get { return "DELETE SSPARU WHERE USUARIO=@ID_USUARIO"; } }
        public static string AnullmentTable { get { return "DELETE SSPARD WHERE ID=@ID_MESA"; } }
        public static string FreeTable { get { return "DELETE SSPARM WHERE ID=@ID_MESA"; } }
        public static string Reactivate { get { return "UPDATE SSPARM SET NROPED=0 WHERE ID=@ID_MESA"; } }
        /// <summary>
        /// Returns only the VIEW_ERROR rows for the given table whose IDESTAD is 999.
        /// </summary>
        public static string freeTableAnullment { get { return "SELECT * FROM VIEW_ERROR WHERE ID=@ID_MESA AND IDESTAD=999"; } }
        public static string MergeTable { get { return "SELECT CUENTAAGRUPADA FROM SSPARM WHERE ID=@ID_MESA"; } }
        public static string TransferTable { get { return "SELECT ID,TIPO,TIPOMESA FROM SSPARM WHERE ID=@ID_MESA"; } }
        public static string TableHeader { get { return "UPDATE SSPARM SET RIF=@ID_COSTUMER,DESNA2 =@NAME_COSTUMER,USUARIO=@ID_VEND,NOMBRE=@NAME_VEND,AVISO=@PREVIA" +
                                                        ",AVISOIMPRESO=@IMPRESA,COMENT3=@ID_WAITER,OPERADOR=@PAGOHORARIO,COMENT1=@JUSTIFICACION,COMENT4=@NUM_PERS,NOMUNIDNEG=@NAME_WAITER,XINDESHABILITAR=@DISABLE WHERE ID=@ID_MESA"; }
        }
        public static string Table_Detail { get { return "SELECT * FROM VIEW_DETALLES_MONITOR_MESAS where ID=@ID_MESA"; } }
        public static string PostWaiter { get { return "SELECT ID,CLAVINS,NOMBRE,TIPO,PINS,DESINS,XIMPRIMIRCAJA,IMAGEN FROM VIEW_OPER"; } }
        /// <summary>
        /// Delegates the total to the scalar database function THELPER_APP_SUM_AMOUNT_TABLE with
        /// the table id and state; the value comes back in the column TOTALMESA.
        /// </summary>
        public static string CalculateAmountTable { get { return "SELECT DBO.THELPER_APP_SUM_AMOUNT_TABLE(@ID_MESA,@IDESTAD) AS TOTALMESA"; } }
        /// <summary>
        /// The derived table finds the latest DATETIMESTATION across all stations, and the join
        /// keeps the station rows at that instant; if several stations share it, all of them are
        /// returned.
        /// </summary>
        public static string DesactivateTables { get { return "SELECT A.STATION FROM STATION A INNER JOIN (SELECT MAX(DATETIMESTATION) AS MAXXSTATION FROM STATION) B ON A.DATETIMESTATION  = B.MAXXSTATION"; } }


        /// <summary>
        /// Assigns a running group number to each sales book row and copies only TipoFac, NumeroD,
        /// TipoCli and Grupo into new objects; the order of oList decides the groups. A row stays
        /// in the current group when its TipoCli equals the previous row's, is not 0, and its
        /// TipoFac is not "2"; otherwise the counter rises by 1.
        /// </summary>
        public static List<TSalesBook_Model> TPutTransaccionesLibroAgrupar(this IEnumerable<TSalesBook_Model> oList)
        {
            // Starts at 1, so the first row that opens a new group gets 2.
            var iGrupo = 1;
            // Holds the previous row's TipoCli. It is seeded with 3, so a first row with TipoCli 3
            // (and TipoFac not "2") adds CS.iCero to group 1 instead of opening a new group.
            var iContar = 3;
            var vData = new List<TSalesBook_Model>();

            foreach (var vItem in oList)
            {
                // Trace for TipoCli 1, 1, 0, 0, all with TipoFac "1". The first 1 differs from the
                // seed 3, so Grupo becomes 2. The second 1 matches and is non-zero, so it adds
                // CS.iCero rather than 1. The first 0 differs, so the counter rises. The second 0
                // matches but is 0, so it rises again. Every TipoCli 0 row and every TipoFac "2"
                // row therefore opens its own group.
                iGrupo += iContar == vItem.TipoCli && 0 != vItem.TipoCli && "2" != vItem.TipoFac ? CS.iCero : 1;

                vData.Add(new TSalesBook_Model
                {
                    TipoFac = vItem.TipoFac,
                    NumeroD = vItem.NumeroD,
                    TipoCli = vItem.TipoCli,
                    Grupo = iGrupo
                });

                // Must run after Grupo is computed, so the next iteration compares against this
                // row's TipoCli.
                iContar = vItem.TipoCli;
            }

            return vData;
        }
        #region Station Version
        /// <summary>
        /// Template holding the literal tokens IdStation and VersionContenido, which
        /// GetScriptStationVersion fills in. It sets STATIONVERSION only on the station's row with
        /// the latest DATETIMESTATION.
        /// </summary>
        public static string TStationVersion { get { return "UPDATE STATION " +
                                                            "SET STATIONVERSION = 'VersionContenido' " +
                                                            "WHERE STATION = 'IdStation' AND DATETIMESTATION =( " +
                                                            "SELECT MAX(A.DATETIMESTATION) AS LAST_DATETIMESTATION FROM STATION A " +
                                                            "WHERE A.STATION = 'IdStation') " ;}}

        /// <summary>
        /// String.Replace swaps every occurrence, so both IdStation tokens, in the outer WHERE and
        /// in the subquery, receive sStationId. Example: ("07", "2.1") yields SET STATIONVERSION =
        /// '2.1' WHERE STATION = '07' AND DATETIMESTATION = (SELECT MAX(...) ... WHERE A.STATION =
        /// '07'). The values are placed inside the existing quotes exactly as given.
        /// </summary>
        public static string GetScriptStationVersion(string sStationId, string sVersion)
        {
            return TStationVersion.Replace("IdStation", sStationId).Replace("VersionContenido", sVersion);
        }
        #endregion


        #region SQLITE

        /// <summary>
        /// Formats the creation time of the _DBStation file as dd/MM/yyyy. In a custom format
        /// string, '/' stands for the current culture's date separator, so the text can differ
        /// between machines with different cultures.
        /// </summary>
        public static string TGetDBStationCreation
        {
            get
            {
                // File.GetCreationTime returns local time for the file at _DBStation.
                var vFecha = System.IO.File.GetCreationTime(_DBStation);

                return vFecha.ToString("dd/MM/yyyy");
            }
        }

        /// <summary>
        /// Exact string comparison against TGetDBStationCreation, so the caller's text must use the
        /// same pattern, padding and separator. A null, or a date written as d/M instead of dd/MM,
        /// returns false.
        /// </summary>
        public static bool TValidDBStationCreation(this string sFecha)
        {
            return sFecha == TGetDBStationCreation;
        }
        #endregion

        #region SQLITE Station

        /// <summary>
        /// Runs the correo_fiscal column check before CreateTables and returns the check's error
        /// without creating anything if it fails.
        /// </summary>
        public static (int Error, string Message) Station_ValidAndCreateTablesSQLite(bool bIsDropAndCreate = false)
        {
            #region Validate if Table Station has the new column, else AlterTable

            var vRes = AddColumn_TStation_Model();

            if (vRes.Error == CS.iError)
            {
                return vRes;
            }
            #endregion

            // Reached only when the column check passes; bIsDropAndCreate passes straight through
            // to THelperSQLite.CreateTables.
            return THelperSQLite.CreateTables<TStation_Model>(_DBStation, CS.iYes, bIsDropAndCreate);
        }

        /// <summary>
        /// Replaces the station row for obj.license: any existing row with that license is deleted,
        /// then obj is inserted. The returned tuple is the insert's.
        /// </summary>
        public static (int Error, string Message) Station_InsertSQLite(TStation_Model obj)
        {
            (int Error, string Message) vRes;

            vRes = Station_Delete(obj.license);

            return THelperSQLite.Insert<TStation_Model>(_DBStation, obj, CS.iYes);
        }

        /// <summary>
        /// Returns every stored station row after the correo_fiscal check, so that column is
        /// present when the rows are read.
        /// </summary>
        public static (int Error, string Message, List<TStation_Model> Data) Station_GetListSQLite()
        {
            #region Validate if Table Station has the new column, else AlterTable

            var vRes = AddColumn_TStation_Model();

            if (vRes.Error == CS.iError)
            {
                // On a failed check it returns an empty list, never null, together with the
                // check's error.
                return (vRes.Error, vRes.Message, new List<TStation_Model>());
            }
            #endregion

            return THelperSQLite.GetList<TStation_Model>(_DBStation, CS.iYes);
        }

        /// <summary>
        /// Follows the same pattern as MasterSP_Delete, keyed on license in the station table of
        /// _DBStation. A null license escapes to an empty literal.
        /// </summary>
        public static (int Error, string Message) Station_Delete(string sLicense)
        {
            (int Error, string Message) vRes = (CS.iError, "");
            TIDBMSQLite vDB = new TDBMSQLite();

            try
            {
                var sDelete = "DELETE FROM station WHERE license='" + TEscapeSql(sLicense) + "';";
                var vData = vDB.ExecuteTran(_DBStation, sDelete, CS.iYes, ExtBDSqlite.tSqlite);

                vRes.Error = vDB.Error;
                vRes.Message = vDB.Mensaje;
            }
            catch (Exception e)
            {
                vRes.Error = CS.iError;
                vRes.Message = "" + e.Message;
            }
            finally
            {
                vDB = null;
            }

            return vRes;
        }

        /// <summary>
        /// Sets one column, named by sColumn, on the station rows that match both sStationId and
        /// sLicense.
        /// </summary>
        public static (int Error, string Message) Station_Update(string sStationId, string sLicense, string sColumn, string sValue)
        {
            (int Error, string Message) vRes = (CS.iError, "");
            TIDBMSQLite vDB = new TDBMSQLite();

            try
            {
                // The column name is placed inside double quotes as a SQLite identifier, with
                // embedded double quotes doubled; the values go inside single quotes via
                // TEscapeSql. Example: sColumn correo_fiscal and sValue a'b give SET
                // "correo_fiscal"='a''b'. A null sColumn becomes an empty quoted identifier.
                var pUpdate = "UPDATE station SET \"" + sColumn?.Replace("\"", "\"\"") + "\"='" + TEscapeSql(sValue) + "' WHERE station='" + TEscapeSql(sStationId) + "' and license='" + TEscapeSql(sLicense) + "';";
                int exec = vDB.ExecuteTran(_DBStation, pUpdate, CS.iYes, ExtBDSqlite.tSqlite);

                vRes.Error = vDB.Error;
                vRes.Message = vDB.Mensaje;
            }
            catch (Exception e)
            {
                vRes.Error = CS.iError;
                vRes.Message = "" + e.Message;
            }
            finally
            {
                vDB = null;
            }

            return vRes;
        }

        /// <summary>
        /// Fixed-column version of Station_Update for correo_fiscal, with every value escaped the
        /// same way. No row changes unless station and license both match.
        /// </summary>
        public static (int Error, string Message) Station_UpdateCorre(string sStationId, string sLicense, string sValue)
        {
            (int Error, string Message) vRes = (CS.iError, "");
            var vDB = new TDBMSQLite();

            try
            {
                var sUpdate = "UPDATE station SET correo_fiscal='" + TEscapeSql(sValue) + "' WHERE station='" + TEscapeSql(sStationId) + "' and license='" + TEscapeSql(sLicense) + "';";
                var exec = vDB.ExecuteTran(_DBStation, sUpdate, CS.iYes, ExtBDSqlite.tSqlite);

                vRes.Error = vDB.Error;
                vRes.Message = vDB.Mensaje;
            }
            catch (Exception e)
            {
                vRes.Error = CS.iError;
                vRes.Message = "" + e.Message;
            }
            finally
            {
                vDB = null;
            }

            return vRes;
        }

        /// <summary>
        /// Ensures the station table has a correo_fiscal column, adding it when missing. It starts
        /// from (0, ""), so a table that already has the column returns that tuple unchanged.
        /// </summary>
        public static (int Error, string Message) AddColumn_TStation_Model()
        {
            (int Error, string Message) vRes = (0, "");
            TIDBMSQLite vDB = new TDBMSQLite();

            try
            {
                var sPragma = "PRAGMA table_info(station);";
                var vCol = vDB.GetList<TableInfoSqlite>(_DBStation, sPragma, CS.iYes, ExtBDSqlite.tSqlite);

                if (vDB.Error == CS.iError)
                {
                    vRes.Error = vDB.Error;
                    vRes.Message = vDB.Mensaje;
                }
                else
                {
                    if (THelperValidate.TIsNullOrEmpty(vCol))
                    {
                        vRes.Error = CS.iError;
                        vRes.Message = sPragma;
                    }
                    else
                    {
                        #region Stations

                        // Column names are compared in lower case, so a column named Correo_Fiscal
                        // also counts as present and no ALTER runs.
                        if (!vCol.Any(c => c.name.ToLower() == "correo_fiscal"))
                        {
                            // ALTER TABLE ADD COLUMN leaves existing rows NULL in the new column;
                            // the follow-up UPDATE sets them to '' so old rows read back as an
                            // empty string. Both statements go to ExecuteTran as one text.
                            var ssAdd_correo_fiscal = "ALTER TABLE station ADD COLUMN correo_fiscal varchar(50);" +
                                                      "UPDATE station SET correo_fiscal = '';";
                            vDB.ExecuteTran(_DBStation, ssAdd_correo_fiscal, CS.iYes, ExtBDSqlite.tSqlite);
                            // Only a failure is recorded; on success vRes keeps its starting
                            // value.
                            if (vDB.Error == CS.iError)
                            {
                                vRes.Error = vDB.Error;
                                vRes.Message = vDB.Mensaje;
                            }
                        }

                        #endregion
                    }
                }
            }
            catch (Exception e)
            {
                vRes.Error = CS.iError;
                vRes.Message = "" + e.Message;
            }
            finally
            {
                vDB = null;
            }

            return vRes;
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a '...' SQL literal: a'b becomes
        /// a''b. It does not add the surrounding quotes, and null stays null.
        /// </summary>
        private static string TEscapeSql(string sValue)
        {
            return sValue?.Replace("'", "''");
        }

        /// <summary>
        /// routeFolderExport and routeFolderImport are written as empty strings whatever the caller
        /// binds; the other eight columns come from parameters.
        /// </summary>
        public static string InsertStorageSp { get { return "INSERT INTO storage (id, folder, storageTypeId, description, routeFolderExport, exportIsActive, daysToExport, folderReport, routeFolderImport, isLocked) " +
                                                            "VALUES (@id, @folder, @storageTypeId, @description, '', @exportIsActive, @daysToExport, @folderReport, '', @isLocked)"; } }

        /// <summary>
        /// SQLite has no TRUNCATE statement, so a DELETE without WHERE empties the storage table
        /// instead.
        /// </summary>
        public static string TruncateStorageSp { get { return "DELETE FROM storage"; } }


        /// <summary>
        /// Returns at most one unlocked storage row; with no ORDER BY, which unlocked row comes
        /// back is not fixed when several exist.
        /// </summary>
        public static string GetStorage { get { return "SELECT id, folder, storageTypeId, description, routeFolderExport, exportIsActive, daysToExport, folderReport, routeFolderImport, isLocked FROM storage WHERE isLocked = 0 LIMIT 1"; } }


        #endregion
    }
}
