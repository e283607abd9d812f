/*
 * Fills SQL script templates from AuxSPQuery by replacing their #_@…_# placeholders with values
 * from AuxSpModel records or an id, then runs each script through the inherited
 * Tran_Exec_SqlServer. After the run, the inherited IsOK, Error and Mensaje decide whether the
 * returned TInfoEstatus_DTO reports success with code 1 or a server error. Text values pass
 * through SqlValue first, and numbers go in through ToString. An exception becomes a server error
 * with code 0 and the exception message, so the caller gets a status object instead of a throw.
 */
using System;
using System.Data.SqlClient;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;

namespace GarnoVio.SimplitPOS.Controllers
{
    public class AuxSPDAL : TBase_ExecScript_DAL
    {
        #region Constructor
        public AuxSPDAL() : base()
        {
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b. A null value gives null, and string.Replace with a null replacement
        /// removes the placeholder from the script.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Inserts one row from oDto. Tran_Exec_SqlServer gets true as its third argument here, but
        /// false in the list overload and in the update.
        /// </summary>
        public TInfoEstatus_DTO Post_TaspItemFac(TDatosConex_DTO oBd, AuxSpModel oDto)
        {
            TInfoEstatus_DTO oInfoEstatus = new TInfoEstatus_DTO();

            try
            {
                // Replace returns a new string, so the shared template keeps its placeholders for
                // the next call.
                var auxSpString = AuxSPQuery.TranInsert_TaSpItemFac;
                auxSpString = auxSpString.Replace("#_@owner_Table_#", SqlValue(oDto.bOffice));
                auxSpString = auxSpString.Replace("#_@demodoc_#", SqlValue(oDto.docType));
                auxSpString = auxSpString.Replace("#_@numeroD_#", SqlValue(oDto.docId));
                auxSpString = auxSpString.Replace("#_@num_linea_#", oDto.numLine.ToString());
                auxSpString = auxSpString.Replace("#_@num_linea_c_#", oDto.numLineC.ToString());
                auxSpString = auxSpString.Replace("#_@cod_articulo_#", SqlValue(oDto.item));
                auxSpString = auxSpString.Replace("#_@serial_#", SqlValue(oDto.serial));
                // The invariant culture keeps a dot as the decimal separator whatever the server
                // culture, so a quantity of 2.5 is written 2.5, not 2,5.
                auxSpString = auxSpString.Replace("#_@cantidad_#", oDto.qty.ToString(System.Globalization.CultureInfo.InvariantCulture));
                auxSpString = auxSpString.Replace("#_@is_devol_#", oDto.isDevol.ToString());

                // Success is judged from the inherited IsOK after this call, not from the row
                // count.
                int rowsAffected= Tran_Exec_SqlServer(
                    oBd,
                    auxSpString, true);

                // On failure, the base class's Error and Mensaje become the code and text of the
                // server error.
                if (!IsOK)
                {
                    oInfoEstatus.InternalServerError(Error, Mensaje, TTypeError.Error, "");
                    return oInfoEstatus;
                }

                oInfoEstatus.OK(1, "");
                return oInfoEstatus;

            }
            catch (Exception ex)
            {

                oInfoEstatus.InternalServerError(0, ex.Message, TTypeError.Error, "");
                return oInfoEstatus;
            }
        }

        /// <summary>
        /// Builds and runs one insert per record in auxSps, with the same substitutions as the
        /// single-record overload.
        /// </summary>
        public TInfoEstatus_DTO Post_TaspItemFac(TDatosConex_DTO oBd, System.Collections.Generic.List<AuxSpModel> auxSps)
        {
            TInfoEstatus_DTO oInfoEstatus = new TInfoEstatus_DTO();

            try
            {
                // Each iteration starts again from the template, so one record's values never
                // carry into the next script.
                THelperLinq.TForEach(auxSps, auxSp =>
                {
                    var auxSpString = AuxSPQuery.TranInsert_TaSpItemFac;
                    auxSpString = auxSpString.Replace("#_@owner_Table_#", SqlValue(auxSp.bOffice));
                    auxSpString = auxSpString.Replace("#_@demodoc_#", SqlValue(auxSp.docType));
                    auxSpString = auxSpString.Replace("#_@numeroD_#", SqlValue(auxSp.docId));
                    auxSpString = auxSpString.Replace("#_@num_linea_#", auxSp.numLine.ToString());
                    auxSpString = auxSpString.Replace("#_@num_linea_c_#", auxSp.numLineC.ToString());
                    auxSpString = auxSpString.Replace("#_@cod_articulo_#", SqlValue(auxSp.item));
                    auxSpString = auxSpString.Replace("#_@serial_#", SqlValue(auxSp.serial));
                    auxSpString = auxSpString.Replace("#_@cantidad_#", auxSp.qty.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    auxSpString = auxSpString.Replace("#_@is_devol_#", auxSp.isDevol.ToString());

                    int rowsAffected = Tran_Exec_SqlServer(
                       oBd,
                       auxSpString, false);
                });

                // IsOK is checked once, after the loop, so the status reflects what the base class
                // holds after the last execution.
                if (!IsOK)
                {
                    oInfoEstatus.InternalServerError(Error, Mensaje, TTypeError.Error, "");
                    return oInfoEstatus;
                }

                oInfoEstatus.OK(1, "");
                return oInfoEstatus;

            }
            catch (Exception ex)
            {

                oInfoEstatus.InternalServerError(0, ex.Message, TTypeError.Error, "");
                return oInfoEstatus;
            }
        }

        /// <summary>
        /// Runs the NumeroD update script with id substituted for the owner-table placeholder, the
        /// only placeholder filled here.
        /// </summary>
        public TInfoEstatus_DTO Put_TaspItemfac_NumeroD(TDatosConex_DTO oBd, string id)
        {
            TInfoEstatus_DTO oInfoEstatus = new TInfoEstatus_DTO();

            try
            {
                var tranUpdateNumeroD_TaspItemFac = AuxSPQuery.TranUpdateNumeroD_TaspItemFac;
                tranUpdateNumeroD_TaspItemFac = tranUpdateNumeroD_TaspItemFac.Replace("#_@owner_Table_#", SqlValue(id));

                int rowsAffected = Tran_Exec_SqlServer(
                    oBd,
                    tranUpdateNumeroD_TaspItemFac, false);

                if (!IsOK)
                {
                    oInfoEstatus.InternalServerError(Error, Mensaje, TTypeError.Error, "");
                    return oInfoEstatus;
                }

                oInfoEstatus.OK(1, "");
                return oInfoEstatus;

            }
            catch (Exception ex)
            {

                oInfoEstatus.InternalServerError(0, ex.Message, TTypeError.Error, "");
                return oInfoEstatus;
            }
        }
    }
}
