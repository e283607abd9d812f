/*
 * Routes a non-fiscal ticket to a printer driver chosen by manufacturer and country, and returns a
 * TInfoEstatus_DTO. Both PrintNoFiscal overloads check the ticket, split it into rows on ParamSub
 * markers, load the given configuration into this.Config, call Get_Config, and then pick a driver
 * from Config.Fabricante and, for manufacturer 0, from Config.Pais. Each driver is disposed after
 * use. Its Error, Mensaje and StatusCode become the result, and its trace is passed to Log_Delete.
 * TCortCta and TCortCtaV2 check an account-cut object, format it into ticket text, and print it
 * through the PrintNoFiscal overload that takes only that text.
 */
using System;
using System.Net;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.Spooler
{
	/// <summary>
	/// Clase de métodos generales.
	/// </summary>
	public partial class TPublic : TBase_ExecScript_DAL
	{
		/// <summary>
		/// Función para imprimir un ticket no fiscal en la impresora fiscal
		/// </summary>
		/// <param name="sTicket">Cadena XML (RQuest) con todos los datos a imprimir.</param>
		/// <returns>Estatus de la operación (TInfoEstatus_DTO).</returns>
		public TInfoEstatus_DTO PrintNoFiscal(PrintJson objP, string sTicket)
		{
			// A null or empty ticket returns at once with error code 1 and HTTP 204 NoContent,
			// before the configuration is touched.
			if (THelperValidate.TIsNullOrEmpty(sTicket))
				return new TInfoEstatus_DTO(1, "Sin datos para imprimir !", System.Net.HttpStatusCode.NoContent, TTypeError.Warning);

			// Each ParamSub marker piece becomes a row boundary, so "A</ParamSub>B" gives the rows
			// "A" and "B". Markers next to each other leave empty strings, because
			// StringSplitOptions.None keeps them.
			var sSeparador = new string[] { @"</ParamSub>", @"<ParamSub sep=", @" />" };
			string[] sRows = sTicket.Split(sSeparador, StringSplitOptions.None);
			var estatus = new TInfoEstatus_DTO();
			try
			{
				// The status starts as OK, so a manufacturer 0 configuration whose Pais is not VE,
				// DO or PA returns this OK status without printing anything.
				estatus.OK();


				// Config is replaced before Get_Config runs, and the drivers below are built from
				// this.Pais and this.Config after that call.
				this.Config = objP.Config;
				this.Get_Config();
 

                switch (this.Config.Fabricante)
                {
                    // For manufacturer 0 the driver is chosen by the country string, which is
                    // matched exactly and case-sensitively.
                    case 0:
						switch (this.Config.Pais)
                        {
                    		case "VE":
                                //Impresoras Venezuela
                                using (var objVE = new Spooler.VE.TheFactory(this.Pais, this.Config))
                                {
									 // Any value FactNoFiscal returns is ignored. The result comes
									 // from the driver's Error, Mensaje and StatusCode properties
									 // and is always typed as a Warning.
									 objVE.FactNoFiscal(sRows);
									estatus = new TInfoEstatus_DTO(objVE.Error, objVE.Mensaje, objVE.StatusCode, TTypeError.Warning);
									// The trace is read inside the using block, so it is taken
									// before the driver is disposed.
									this.Log_Delete("PrintNoFiscal - Traza", objVE.Leer_Traza());
								}
								break;
							case "DO":
                                //Impresoras República Dominicana
                                using (var objDO = new Spooler.DO.TheFactory(this.Pais, this.Config))
                                {
									 objDO.FactNoFiscal(sRows);
									estatus = new TInfoEstatus_DTO(objDO.Error, objDO.Mensaje, objDO.StatusCode, TTypeError.Warning);
									this.Log_Delete("PrintNoFiscal - Traza", objDO.Leer_Traza());
								}
								break;
							case "PA":
                                // Impresoras Panamá
                                using (var objPA = new Spooler.PA.TheFactory(this.Pais, this.Config))
                                {
									 objPA.FactNoFiscal(sRows);
									estatus = new TInfoEstatus_DTO(objPA.Error, objPA.Mensaje, objPA.StatusCode, TTypeError.Warning);
									this.Log_Delete("PrintNoFiscal - Traza", objPA.Leer_Traza());
								}
								break;
                        }
        				break;
                    // Manufacturer 1 passes the whole unsplit sTicket to TBemaTECH, so sRows is
                    // not used here. The int it returns is not used for the status, which comes
                    // from the driver's properties.
                    case 1:
						using (var objBemaTECH = new TBemaTECH(this.Pais, this.Config))
                                {
									 int error = objBemaTECH.PrintNoFiscal(sTicket);
									estatus = new TInfoEstatus_DTO(objBemaTECH.Error, objBemaTECH.Mensaje, objBemaTECH.StatusCode, TTypeError.Warning);
									this.Log_Delete("PrintNoFiscal - Traza", objBemaTECH.Leer_Traza());
								}
						break;
					// Any manufacturer value other than 0 or 1 ends as an internal server error
					// typed as a Warning.
					default:
      					estatus.InternalServerError("No se permite impresora por defecto !", "PrintNoFiscal ...", TTypeError.Warning);
						break;
					
				}


			}
			catch (Exception ex)
			{
				// Exceptions from Get_Config or a driver become an error status instead of
				// propagating. InternalServerError is set on whichever status object estatus holds
				// at that moment.
				estatus.InternalServerError(ex, "PrintNoFiscal ...");
			}
			return estatus;
		}
	

		/// <summary>
		/// Función para imprimir un ticket no fiscal en la impresora fiscal
		/// </summary>
		/// <param name="oConfig">Objeto con la configuración de la impresora.</param>
		/// <param name="sTicket">Cadena XML (RQuest) con todos los datos a imprimir.</param>
		/// <returns>Estatus de la operación (TInfoEstatus_DTO).</returns>
		public TInfoEstatus_DTO PrintNoFiscal(TConf oConfig, string sTicket)
		{
			// Works like the PrintJson overload, but the configuration is passed directly as a
			// TConf.
			if (THelperValidate.TIsNullOrEmpty(sTicket))
				return new TInfoEstatus_DTO(1, "Sin datos para imprimir !", System.Net.HttpStatusCode.NoContent, TTypeError.Warning);

			var sSeparador = new string[] { @"</ParamSub>", @"<ParamSub sep=", @" />" };
			string[] sRows = sTicket.Split(sSeparador, StringSplitOptions.None);
			var estatus = new TInfoEstatus_DTO();
			try
			{
				estatus.OK();

				this.Config = oConfig;
				this.Get_Config();

                switch (this.Config.Fabricante)
                {
                    case 0:
						switch (this.Config.Pais)
                        {
                    		case "VE":
                                //Impresoras Venezuela
                                using (var objVE = new Spooler.VE.TheFactory(this.Pais, this.Config))
                                {
									 objVE.FactNoFiscal(sRows);
									estatus = new TInfoEstatus_DTO(objVE.Error, objVE.Mensaje, objVE.StatusCode, TTypeError.Warning);
									this.Log_Delete("PrintNoFiscal - Traza", objVE.Leer_Traza());
								}
								break;
							case "DO":
                                //Impresoras República Dominicana
                                using (var objDO = new Spooler.DO.TheFactory(this.Pais, this.Config))
                                {
									 objDO.FactNoFiscal(sRows);
									estatus = new TInfoEstatus_DTO(objDO.Error, objDO.Mensaje, objDO.StatusCode, TTypeError.Warning);
									this.Log_Delete("PrintNoFiscal - Traza", objDO.Leer_Traza());
								}
								break;
							case "PA":
                                // Impresoras Panamá
                                using (var objPA = new Spooler.PA.TheFactory(this.Pais, this.Config))
                                {
									 objPA.FactNoFiscal(sRows);
									estatus = new TInfoEstatus_DTO(objPA.Error, objPA.Mensaje, objPA.StatusCode, TTypeError.Warning);
									this.Log_Delete("PrintNoFiscal - Traza", objPA.Leer_Traza());
								}
								break;
                        }
        				break;
                    case 1:
						using (var objBemaTECH = new TBemaTECH(this.Pais, this.Config))
                                {
									 int error = objBemaTECH.PrintNoFiscal(sTicket);
									estatus = new TInfoEstatus_DTO(objBemaTECH.Error, objBemaTECH.Mensaje, objBemaTECH.StatusCode, TTypeError.Warning);
									this.Log_Delete("PrintNoFiscal - Traza", objBemaTECH.Leer_Traza());
								}
						break;
					default:
      					estatus.InternalServerError("No se permite impresora por defecto !", "PrintNoFiscal ...", TTypeError.Warning);
						break;
					
				}
			}
			catch (Exception ex)
			{
				estatus.InternalServerError(ex, "PrintNoFiscal ...");
			}
			return estatus;
		}

		/// <summary>
		/// Returns a Warning-typed internal server error, without printing, when obj is null or its
		/// item collection is null or empty. Otherwise it prints the text from FormatCortCta.
		/// </summary>
		public TInfoEstatus_DTO TCortCta(GarnoVio.Spooler.DTO.TCortCta obj){

			TInfoEstatus_DTO info = new TInfoEstatus_DTO();		
			
			if (THelperValidate.TIsNull(obj))
			{
				info.InternalServerError("Error al generar ficha de corte de cuenta", TTypeError.Warning);
				return info;
			}else if (THelperValidate.TIsNullOrEmpty(obj.item))
			{
				info.InternalServerError("Esta mesa no tiene pedidos, no se puede imprimir la ficha", TTypeError.Warning);
				return info;
			}

			string dataPrint = FormatCortCta(obj);

			// The print result is returned to the caller unchanged.
			info = this.PrintNoFiscal(dataPrint);

			return info;
		}


		/// <summary>
		/// Makes the same null and empty checks as TCortCta, but its errors are built without a
		/// TTypeError argument. name, isRest and codServ (defaults "FICHA", false and "") are
		/// passed on only to FormatCortCtaV2.
		/// </summary>
		public TInfoEstatus_DTO TCortCtaV2(TCortCtaV2 obj, string name = "FICHA", bool isRest = false, string codServ = "")
		{
			TInfoEstatus_DTO info = new TInfoEstatus_DTO();		
			
			if (THelperValidate.TIsNull(obj))
			{
				info.InternalServerError("Error al generar ficha de corte de cuenta");
				return info;
			}else if (THelperValidate.TIsNullOrEmpty(obj.item))
			{
				info.InternalServerError("Esta mesa no tiene pedidos, no se puede imprimir la ficha");
				return info;
			}

			string dataPrint = FormatCortCtaV2(obj, name, isRest, codServ);

			info = this.PrintNoFiscal(dataPrint);

			return info;
		}

	}
}
