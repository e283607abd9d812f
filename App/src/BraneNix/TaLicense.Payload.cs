/*
 * Reports station details and the app version to a remote service, builds and reads back a
 * digit-mapped license string, and starts license posting for TaLicense. The two send methods
 * follow one path: record an empty error entry, fill a DTO, PUT it through ApiClient with
 * AccessToken as a header, then record the outcome through SetError. Any exception becomes an
 * error entry instead of leaving the method. BuildSignedPayload appends digits mapped by MapDigit
 * to a prefix, and DecodePayload maps digits with MapDigitReverse. The PostLicense methods act
 * only when AllowOffline is set, and they call ValidateLicense only while ErrorCount is zero.
 */
using System;
using System.Collections.Generic;
using App.Data;

namespace BraneNix
{
	public partial class TaLicense
	{
		/// <summary>
		/// Sends the list together with Licencia and AppId in a TRegStationDetail_DTO. It returns
		/// nothing, so callers read the result from the error state that SetError leaves.
		/// </summary>
		private void SendStationDetails(List<TStationDetail_DTO> stationDetail)
		{
			try
			{
				// Records an entry with empty messages before the request; each branch below then
				// records the final outcome.
				this.SetError(PayloadReader.ReadInt(940), string.Empty, PayloadReader.ReadInt(944) != 0, "");
				GarnoVio.Web.TotalCoin.DTO.TRegStationDetail_DTO DtoP = new GarnoVio.Web.TotalCoin.DTO.TRegStationDetail_DTO();
				DtoP.License = Licencia;
				DtoP.StationDetail = stationDetail;
				DtoP.IdApp = AppId;

				using (ApiClient obj = new ApiClient())
				{
					// The content format is a stored integer cast to ContentType.
					obj.Format = (ContentType)PayloadReader.ReadInt(948);
					// AccessToken goes out as a custom header, so it must be set before this
					// method runs.
					obj.CustomHeader = this.AccessToken;
					// The target is ServiceUrl joined with a stored path, and both boolean options
					// of PutInfo come from stored values.
					BraneNix.DTO.TInfoEstatus_DTO resp = obj.PutInfo(DtoP, string.Concat(this.ServiceUrl, StringResources.ReadString(12291)), PayloadReader.ReadInt(952) != 0, PayloadReader.ReadInt(956) != 0);
					// IsFailed separates a transport failure from a reply, and resp is read only
					// when the call did not fail.
					if (obj.IsFailed == false)
					{
						// A reply Error of zero is passed on unchanged with the server message.
						// Any other code is replaced by a stored code, and the server message
						// fills both message fields.
						if (resp.Error == 0)
						{
							this.SetError(resp.Error, resp.Mensaje, PayloadReader.ReadInt(960) != 0, "");
						}
						else
						{
							this.SetError(PayloadReader.ReadInt(964), resp.Mensaje, PayloadReader.ReadInt(968) != 0, resp.Mensaje);
						}
					}
					else
					{

						// On a transport failure the client's ErrorMessage fills both the message
						// and the detail.
						this.SetError(PayloadReader.ReadInt(972), obj.ErrorMessage, PayloadReader.ReadInt(976) != 0, obj.ErrorMessage);
					}
					obj.Dispose();
				}
			}
			catch (System.Exception e)
			{
				// The visible message is a fixed text. The detail joins that text, a separator and
				// e.Message, so the exception text stays available.
				string Msgexterno = StringResources.ReadString(11479);
				this.SetError(PayloadReader.ReadInt(980), Msgexterno, PayloadReader.ReadInt(984) != 0, string.Concat(Msgexterno, StringResources.ReadString(11646), e.Message));
			}
		}

		
		
		/// <summary>
		///     Asigna APPVersion en GarnoVio.
		/// </summary>
		private void SendAppVersion(string version)
		{
			// Uses the same flow as SendStationDetails but with StoreCode, version and AppId. On
			// success it records a stored code and message. On a server error it keeps the
			// server's own code and message and leaves the detail empty.
			try
			{
				this.SetError(PayloadReader.ReadInt(988), string.Empty, PayloadReader.ReadInt(992) != 0, "");
				BraneNix.DTO.TAppVers_DTO DtoP = new BraneNix.DTO.TAppVers_DTO();
				DtoP.TaLicense = StoreCode;
				DtoP.Vers = version;
				DtoP.IdApp = AppId;
                
				using (ApiClient obj = new ApiClient())
				{
					obj.Format = (ContentType)PayloadReader.ReadInt(996);
					obj.CustomHeader = this.AccessToken;
					BraneNix.DTO.TInfoEstatus_DTO resp = obj.PutInfo(DtoP, string.Concat(this.ServiceUrl, StringResources.ReadString(12348)), PayloadReader.ReadInt(1000) != 0, PayloadReader.ReadInt(1004) != 0);
					if (obj.IsFailed == false)
					{
						if (resp.Error == 0)
						{
							this.SetError(PayloadReader.ReadInt(1008), StringResources.ReadString(12393), PayloadReader.ReadInt(1012) != 0, "");
						}
						else
						{
							this.SetError(resp.Error, resp.Mensaje, PayloadReader.ReadInt(1016) != 0, "");
						}
					}
					else
					{

						this.SetError(PayloadReader.ReadInt(1020), obj.ErrorMessage, PayloadReader.ReadInt(1024) != 0, obj.ErrorMessage);
					}
					obj.Dispose();
				}
			}
			catch (System.Exception e)
			{
				string Msgexterno = StringResources.ReadString(11479);
				this.SetError(PayloadReader.ReadInt(1028), Msgexterno, PayloadReader.ReadInt(1032) != 0, string.Concat(Msgexterno, StringResources.ReadString(11646), e.Message));
			}
		}
		
		
        
		
		
		/// <summary>
		/// Maps one digit, 0 to 9, to a stored value. An ind of 0 selects the first table, and any
		/// other ind selects the second.
		/// </summary>
		private int MapDigit(int co, int ind)
		{
			// This default is returned when co lies outside 0 to 9, for example a negative value
			// or 10.
			int ret = PayloadReader.ReadInt(1036);
			if (ind == 0)
			{
				switch (co)
				{
					case 0:
						ret = PayloadReader.ReadInt(1040);
						break;
					case 1:
						ret = PayloadReader.ReadInt(1044);
						break;
					case 2:
						ret = PayloadReader.ReadInt(1048);
						break;
					case 3:
						ret = PayloadReader.ReadInt(1052);
						break;
					case 4:
						ret = PayloadReader.ReadInt(1056);
						break;
					case 5:
						ret = PayloadReader.ReadInt(1060);
						break;
					case 6:
						ret = PayloadReader.ReadInt(1064);
						break;
					case 7:
						ret = PayloadReader.ReadInt(1068);
						break;
					case 8:
						ret = PayloadReader.ReadInt(1072);
						break;
					case 9:
						ret = PayloadReader.ReadInt(1076);
						break;
				}
                }
			else
			{
				switch (co)
				{
					case 0:
						ret = PayloadReader.ReadInt(1080);
						break;
					case 1:
						ret = PayloadReader.ReadInt(1084);
						break;
					case 2:
						ret = PayloadReader.ReadInt(1088);
						break;
					case 3:
						ret = PayloadReader.ReadInt(1092);
						break;
					case 4:
						ret = PayloadReader.ReadInt(1096);
						break;
					case 5:
						ret = PayloadReader.ReadInt(1100);
						break;
					case 6:
						ret = PayloadReader.ReadInt(1104);
						break;
					case 7:
						ret = PayloadReader.ReadInt(1108);
						break;
					case 8:
						ret = PayloadReader.ReadInt(1112);
						break;
					case 9:
						ret = PayloadReader.ReadInt(1116);
						break;
				}
            }
			return ret;
            }
            
		
		/// <summary>
		/// Has the same shape as MapDigit but uses its own two tables. DecodePayload chooses the
		/// table from the position of each chunk.
		/// </summary>
		private int MapDigitReverse(int co, int ind)
		{
			int ret = PayloadReader.ReadInt(1120);
			if (ind == 0)
			{
				switch (co)
				{
					case 0:
						ret = PayloadReader.ReadInt(1124);
						break;
					case 1:
						ret = PayloadReader.ReadInt(1128);
						break;
					case 2:
						ret = PayloadReader.ReadInt(1132);
						break;
					case 3:
						ret = PayloadReader.ReadInt(1136);
						break;
					case 4:
						ret = PayloadReader.ReadInt(1140);
						break;
					case 5:
						ret = PayloadReader.ReadInt(1144);
						break;
					case 6:
						ret = PayloadReader.ReadInt(1148);
						break;
					case 7:
						ret = PayloadReader.ReadInt(1152);
						break;
					case 8:
						ret = PayloadReader.ReadInt(1156);
						break;
					case 9:
						ret = PayloadReader.ReadInt(1160);
						break;
				}
            }
			
			else
			{
				
				switch (co)
				{
					case 0:
						ret = PayloadReader.ReadInt(1164);
						break;
					case 1:
						ret = PayloadReader.ReadInt(1168);
						break;
					case 2:
						ret = PayloadReader.ReadInt(1172);
						break;
					case 3:
						ret = PayloadReader.ReadInt(1176);
						break;
					case 4:
						ret = PayloadReader.ReadInt(1180);
						break;
					case 5:
						ret = PayloadReader.ReadInt(1184);
						break;
					case 6:
						ret = PayloadReader.ReadInt(1188);
						break;
					case 7:
						ret = PayloadReader.ReadInt(1192);
						break;
					case 8:
						ret = PayloadReader.ReadInt(1196);
						break;
					case 9:
						ret = PayloadReader.ReadInt(1200);
						break;
				}
            }
			return ret;
            }
            
		
		/// <summary>
		/// Joins the trimmed, upper-cased inv and em with DatabaseGuid and DatabaseName, separated
		/// by a stored string. It hashes the result, pads it and cuts it. Because of the trimming
		/// and upper-casing, " abc" and "ABC" give the same result. A null inv or em throws on
		/// Trim.
		/// </summary>
		private string ComputeLicenseHash(string inv, string em)
		{
			string separador = StringResources.ReadString(12432);
			// Slot positions are stored values. A slot that is never assigned stays null, and
			// string.Concat treats it as empty.
			string[] partes = new string[PayloadReader.ReadInt(1204)];
			partes[PayloadReader.ReadInt(1208)] = inv.Trim().ToUpper();
			partes[PayloadReader.ReadInt(1212)] = separador;
			partes[PayloadReader.ReadInt(1216)] = em.Trim().ToUpper();
			partes[PayloadReader.ReadInt(1220)] = separador;
			partes[PayloadReader.ReadInt(1224)] = this.DatabaseGuid.Trim().ToUpper();
			partes[PayloadReader.ReadInt(1228)] = separador;
			partes[PayloadReader.ReadInt(1232)] = this.DatabaseName.Trim().ToUpper();
			// The padding comes before Substring, so the cut works on a string of known length
			// rather than on the raw hash length.
			string Strcli = MiscExtensions.PadToLength(StringParsing.HashToString(string.Concat(partes)), StringResources.ReadString(12435), PayloadReader.ReadInt(1236), PayloadReader.ReadInt(1240) != 0).Substring(PayloadReader.ReadInt(1244), PayloadReader.ReadInt(1248));
			return Strcli;
            
        }
        
		
		/// <summary>
		/// Starts from a leading part of NumContSeg. It builds cli from the rest of NumContSeg,
		/// inv, NitCliF, a stored text and cont. It builds fechas from the current time, fecGt, the
		/// approval flag and inv1. Then it appends mapped digit chunks taken from those two strings
		/// in turn.
		/// </summary>
		private string BuildSignedPayload(string NumContSeg, int inv, System.DateTime fecGt, string NitCliF, bool IsApro, string cont, int inv1)
		{
			string fecz = "", Strcli = "", cli = "", fecfin1 = "", fecfin2 = "", resto = "", fechas = "";
			int IieenTeXto, comprimeX;
			// DateTime.Now is read separately for each format, so the two parts can differ if the
			// clock moves between the calls.
			fecfin1 = System.DateTime.Now.ToString(StringResources.ReadString(12438));
			fecfin2 = System.DateTime.Now.ToString(StringResources.ReadString(12459));
			fecz = fecGt.ToString(StringResources.ReadString(12459));
			Strcli = NumContSeg.Substring(PayloadReader.ReadInt(1252), PayloadReader.ReadInt(1256));
			resto = NumContSeg.Substring(PayloadReader.ReadInt(1260));
			// Convert.ToInt32 on a bool gives 1 for true and 0 for false, so the status is a
			// single digit.
			string estatus = Convert.ToInt32(IsApro).ToString();
			string h3 = inv1.ToString(StringResources.ReadString(12476));
			string[] partesCli = new string[PayloadReader.ReadInt(1264)];
			partesCli[PayloadReader.ReadInt(1268)] = resto;
			partesCli[PayloadReader.ReadInt(1272)] = inv.ToString();
			partesCli[PayloadReader.ReadInt(1276)] = NitCliF.ToString();
			partesCli[PayloadReader.ReadInt(1280)] = StringResources.ReadString(932);
			partesCli[PayloadReader.ReadInt(1284)] = cont;
			cli = string.Concat(partesCli);
			string[] partesFechas = new string[PayloadReader.ReadInt(1288)];
			partesFechas[PayloadReader.ReadInt(1292)] = fecfin1;
			partesFechas[PayloadReader.ReadInt(1296)] = fecfin2;
			partesFechas[PayloadReader.ReadInt(1300)] = fecz;
			partesFechas[PayloadReader.ReadInt(1304)] = estatus;
			partesFechas[PayloadReader.ReadInt(1308)] = h3;
			fechas = string.Concat(partesFechas);
			var ret = Strcli;
			IieenTeXto = PayloadReader.ReadInt(1312);
			comprimeX = PayloadReader.ReadInt(1316);
			// The loop bound is the combined length of both sources. Separate cursors, IieenTeXto
			// for cli and comprimeX for fechas, advance independently.
			var f = cli.Length + fechas.Length;
			for (var r = PayloadReader.ReadInt(1320); r <= f - PayloadReader.ReadInt(1356); r += PayloadReader.ReadInt(1352))
			{
				// The remainder of r decides which source supplies the next chunk, which
				// interleaves cli and fechas.
				if ((r % PayloadReader.ReadInt(1324)) == 0)
				{
					// Convert.ToInt32 throws FormatException on a chunk that is not numeric.
					// Substring throws if the cursor passes the end, so both sources must be digit
					// strings of matching length.
					ret = ret + this.MapDigit(Convert.ToInt32(cli.Substring(IieenTeXto, PayloadReader.ReadInt(1328))), PayloadReader.ReadInt(1332)).ToString();
					IieenTeXto = IieenTeXto + PayloadReader.ReadInt(1336);
				}
				else
				{
					ret = ret + this.MapDigit(Convert.ToInt32(fechas.Substring(comprimeX, PayloadReader.ReadInt(1340))), PayloadReader.ReadInt(1344)).ToString();
					comprimeX = comprimeX + PayloadReader.ReadInt(1348);
				}
            }
			return ret;
        }
		
		/// <summary>
		/// Keeps a leading part of strNormal and walks the rest in steps. Each chunk is converted
		/// to an int and passed through MapDigitReverse, with the table chosen by g modulo a stored
		/// value. A chunk that is not numeric throws FormatException.
		/// </summary>
		private string DecodePayload(string strNormal)
		{
			string spl = strNormal.Substring(PayloadReader.ReadInt(1360), PayloadReader.ReadInt(1364));
			string valB = strNormal.Substring(PayloadReader.ReadInt(1368));
			int f = valB.Length;
			for (int g = PayloadReader.ReadInt(1372); g <= f - PayloadReader.ReadInt(1388); g += PayloadReader.ReadInt(1384))
			{
				spl = spl + MapDigitReverse(System.Convert.ToInt32(valB.Substring(g, PayloadReader.ReadInt(1376))), g % PayloadReader.ReadInt(1380)).ToString();
			}
			return spl;
        }
        
		/// <summary>
		/// When AllowOffline is false, this method only records a stored error message. Otherwise
		/// it sets the holder name, runs ValidateLicense2 and sets LicenseStatus.
		/// </summary>
		public void PostLicense(string codigoAliadoComercial)
		{
			if (this.AllowOffline)
			{
				this.SetError(PayloadReader.ReadInt(1392), string.Empty, PayloadReader.ReadInt(1396) != 0, "");
				this.SetHolderName(codigoAliadoComercial);
				this.ValidateLicense2();
				this.LicenseStatus = PayloadReader.ReadInt(1400);
				// The check follows SetHolderName and ValidateLicense2, so any error they record
				// skips ValidateLicense.
				if (this.ErrorCount == 0)
				{
					this.ValidateLicense();
				}
			}
			else
			{
				this.SetError(PayloadReader.ReadInt(1404), StringResources.ReadString(12487), PayloadReader.ReadInt(1408) != 0, "");
			}
		}
		
		/// <summary>
		/// Stores the serial, passes idEmpresa to SetVersion and razonSocial to SetOwner alongside
		/// the holder name. Unlike the single-argument overload, it does not call ValidateLicense2.
		/// </summary>
		public void PostLicense(string codigoAliadoComercial, string serial, string idEmpresa, string razonSocial)
		{
			if (this.AllowOffline)
			{
				this.SetError(PayloadReader.ReadInt(1412), string.Empty, PayloadReader.ReadInt(1416) != 0, "");
				this.SetHolderName(codigoAliadoComercial);
				this.SetSerial(serial);
				this.SetVersion(idEmpresa);
				this.SetOwner(razonSocial);
				this.LicenseStatus = PayloadReader.ReadInt(1420);
				if (this.ErrorCount == 0)
				{
					this.ValidateLicense();
				}
			}
			else
			{
				this.SetError(PayloadReader.ReadInt(1424), StringResources.ReadString(12487), PayloadReader.ReadInt(1428) != 0, "");
			}
		}
		/// <summary>
		/// Stores only the holder name and sets LicenseStatus before the ErrorCount check. It skips
		/// ValidateLicense2 and the extra setters.
		/// </summary>
		public void PostLicenseTa(string codigoAliadoComercial)
		{
			if (this.AllowOffline)
			{
				this.SetError(PayloadReader.ReadInt(1432), "", PayloadReader.ReadInt(1436) != 0, "");
				this.SetHolderName(codigoAliadoComercial);
				this.LicenseStatus = PayloadReader.ReadInt(1440);
				if (this.ErrorCount == 0)
				{
					this.ValidateLicense();
                    
				}
			}
			else
			{
				this.SetError(PayloadReader.ReadInt(1444), StringResources.ReadString(12487), PayloadReader.ReadInt(1448) != 0, "");
			}
		}
	}
}
