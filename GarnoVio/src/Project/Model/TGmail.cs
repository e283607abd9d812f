/*
 * Checks a Gmail mailbox through the Gmail API for a message that matches a given sender, amount
 * and code, and writes an encoded credential file. ValidateZelle and ValidateGmail each load
 * client secrets from a folder under the application base directory, authorize read-only access
 * with a token store in that folder, list up to 15 messages under one label and fetch each in
 * turn. ResolveInPackage keeps caller-supplied file names inside that folder.
 * TFormatInternalGmailDateTime turns a Date header into a DateTime for the time window check.
 * Base64Decode produces the literal strings used throughout, and results return as tuples carrying
 * a status message instead of thrown exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;
using System.IO;
using System.Threading;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Google.Apis.Auth.OAuth2;
using System.Management;
using GarnoVio.Package;
using GarnoVio;	

namespace GarnoVio.Project.Model
{
	public class TGmail
	{
		private String UTIL_GMAIL_INIT;
		/// <summary>
		/// Captured once in the constructor; the package folder and every resolved credential or
		/// token path derive from it.
		/// </summary>
		private readonly String UTIL_GMAIL_BASE_DIR;
		/// <summary>
		/// Read-only scope passed to every authorization, so the stored token only permits listing
		/// and reading messages.
		/// </summary>
		private String[] UTIL_GMAIL_SCOPES;
		private String UTIL_GMAIL_APP_NAME;

		public TGmail()
		{
			UTIL_GMAIL_INIT = "C" + Base64Decode("OnJWMHd4MVBGNVJvSg");
			UTIL_GMAIL_BASE_DIR = AppDomain.CurrentDomain.BaseDirectory;
			UTIL_GMAIL_SCOPES = new[] { GmailService.Scope.GmailReadonly };
			UTIL_GMAIL_APP_NAME = Base64Decode("VXRpbGVyaWFfR21haWxfalNwXw");
		}

		/// <summary>
		/// Recomputed on each access by plain string concatenation with a decoded suffix; no
		/// separator is inserted, so the suffix alone decides how the folder name joins the base
		/// directory.
		/// </summary>
		private String UTIL_GMAIL_PATH_PCK { get { return UTIL_GMAIL_BASE_DIR + Base64Decode("VXRpbGVyaWFfR21haWx3"); } }

		/// <summary>
		/// Guards the credential and token names that callers pass in, so relative segments cannot
		/// point outside the package folder.
		/// </summary>
		private String ResolveInPackage(String sName)
		{
			String sBase = Path.GetFullPath(this.UTIL_GMAIL_PATH_PCK);
			String sFull = Path.GetFullPath(this.UTIL_GMAIL_PATH_PCK + sName);
			// Both paths are normalized first, so a name such as "..\x.json" collapses to a path
			// above the base, fails this prefix test and throws.
			if (!sFull.StartsWith(sBase, StringComparison.Ordinal))
			{
				throw new ArgumentException("Nombre de archivo fuera de la carpeta de credenciales");
			}
			return sFull;
		}

		//Metodo para Formatear los formatos internos de Gmail
		//Ejemplo Mon, 3 Apr 2017 18:24:16
		public DateTime? TFormatInternalGmailDateTime(String sValue)
		{
			// Stays null unless parsing succeeds; any exception, including a null sValue, also
			// yields null.
			DateTime? id_return = null;
			List<String> id_formats = new List<String>()
			{
				Base64Decode("JWENCVoRT1TW3c"),
				Base64Decode("JWa3twUJRVREdYrtjVWA")
			};

			try
			{
				String[] lst_Datas;

				// The value is split on the character code of whichever marker is present first;
				// without either marker the array has one element and the method returns null.
				if (sValue.Contains(Base64Decode("bw")))
				{
					lst_Datas = sValue.Split(Convert.ToChar(111));
				}
				else if (sValue.Contains(Base64Decode("UA")))
				{
					lst_Datas = sValue.Split(Convert.ToChar(80));
				}
				else
				{
					lst_Datas = new[] { sValue };
				}

				if (lst_Datas != null && lst_Datas.Length > 1)
				{
					// Changes the culture of the calling thread, and the change persists after
					// return, affecting later culture-sensitive formatting on that thread.
					Thread.CurrentThread.CurrentCulture = new CultureInfo(Base64Decode("ZUVmYQ"));
					// Only the segment before the first marker is parsed, under the culture set
					// above.
					id_return = Convert.ToDateTime(lst_Datas[0]);
				}
			}
			catch (Exception)
			{
				//Nothing
			}


			return id_return;
		}

		//Metodo para Validar Zelle en Buzon de Gmail
		public (Int32 iResult, String sMessage, Boolean bResult) ValidateZelle(String sCredentialJson, String sTokenJson, DateTime dtDate, String sFrom, String sAmount, String sCode)
		{
			Int32 id_result = 0;
			String id_message = "";
			Boolean id_valid = false;

			try
			{
				UserCredential id_credential;
				// The token folder name is lowercased before resolving, so differently cased names
				// map to the same store.
				sTokenJson = sTokenJson.ToLower();

				if (!System.IO.Directory.Exists(this.UTIL_GMAIL_PATH_PCK))
				{
					DirectoryInfo id_dirInto = System.IO.Directory.CreateDirectory(this.UTIL_GMAIL_PATH_PCK);
				}

				var validJson = sTokenJson.ToLower();
				var input = ResolveInPackage(validJson + Base64Decode("dg"));
				// If a directory with this derived name already exists, the method returns its
				// message without authorizing or reading mail.
				if (System.IO.Directory.Exists(input))
				{
					id_message = Base64Decode("TmlucNWnIGFyY2hpdm8gZGVzY3NZnRv");
				}
				else
				{
					sCredentialJson = ResolveInPackage(sCredentialJson);
					sTokenJson = ResolveInPackage(sTokenJson);
					using (FileStream id_stream = new FileStream(sCredentialJson, FileMode.Open, FileAccess.Read))
					{
						// Blocks on the async authorization; FileDataStore with fullPath true
						// keeps the token at exactly the resolved path, and a missing token can
						// start an interactive browser consent.
						id_credential = GoogleWebAuthorizationBroker.AuthorizeAsync(GoogleClientSecrets.FromStream(id_stream).Secrets, UTIL_GMAIL_SCOPES, Base64Decode("dXNlcg"), CancellationToken.None, new FileDataStore(sTokenJson, true)).Result;
					}

					if (id_credential != null)
					{
						var id_serviceGmail = new GmailService(new BaseClientService.Initializer
						{
							HttpClientInitializer = id_credential,
							ApplicationName = UTIL_GMAIL_APP_NAME
						});

						if (id_serviceGmail != null)
						{
							UsersResource.MessagesResource.ListRequest id_req = id_serviceGmail.Users.Messages.List(Base64Decode("bWU"));

							if (id_req != null)
							{
								id_req.LabelIds = Base64Decode("SU5CT1g");
								id_req.IncludeSpamTrash = false;
								// Only the first 15 listed messages under the decoded label are
								// examined, so a match further down is never seen.
								id_req.MaxResults = 15;

								IList<Message> id_lstMsj = id_req.Execute().Messages;
								if (id_lstMsj == null || id_lstMsj.Count == 0)
								{
									id_message =
									Base64Decode("Tm8gc2UgZW5jb250cmFyb24gbWVuc2FqZXMuLi4");
								}
								else
								{

									foreach (Message id_current in id_lstMsj)
									{
										// Reset per message, so the returned message describes the
										// last message examined unless a break ends the loop
										// earlier.
										id_message = "";
										Message id_getMsg = id_serviceGmail.Users.Messages.Get(Base64Decode("bWU"), id_current.Id).Execute();
										if (id_getMsg != null)
										{
											var sSnippet = id_getMsg.Snippet.ToLower();
											try
											{
												// When the payload has more than one part, the
												// decoded body of the second part replaces the
												// snippet; any failure here leaves the lowercased
												// snippet in place.
												if (id_getMsg.Payload.Parts?.Count > 1)
												{
													sSnippet = THelperBase64.TBase64DecodeOrDefault(id_getMsg.Payload.Parts[1].Body.Data).ToLower();
												}
											}
											catch
											{

											}
											// A null snippet makes this lifted comparison false,
											// so only empty or whitespace text takes this branch.
											if (sSnippet?.Trim().Length <= 0)
											{
												id_message =
												Base64Decode("RWwgY29udGVuaWRvIGRlbCBtZW5zYWplIGVzdGEgdmFjaW8");
											}
											else
											{
												IList<MessagePartHeader> miHeader = id_getMsg.Payload.Headers;
												if (miHeader == null || miHeader.Count == 0)
												{
													id_message =
													Base64Decode("TG9zIGVuY2FiZXphZG9zIGRlbCBtZW5zYWplIGVzdGFuIHZhY2lvcw");
												}
												else
												{
													String sDate = miHeader
																			.Where(p => p.Name.ToLower() == Base64Decode("ZGF0ZQ"))
																			.Select(a => a.Value).FirstOrDefault();
													// A missing Date header gives null here, the
													// comparison is false, and parsing then returns
													// null, which lands in the time window rejection
													// below.
													if (sDate?.Trim().Length <= 0)
													{
														id_message =
														Base64Decode("RmVjaGEgZGVsIE1lbnNhamUgSW52YWxpZGE");
													}
													else
													{
														var sRecibeDate = TFormatInternalGmailDateTime(sDate);

														/// Si la diferencia es < 30 minutos se valida el correo
														/// Si la diferencia es mayor descartamos este correo
														if (sRecibeDate != null && Math.Abs((sRecibeDate - dtDate).Value.TotalMinutes) < 30)
														{
															// The header name matches case-insensitively, but
															// sFrom must appear in the header value with exact
															// casing.
															Boolean IsFrom = miHeader.Any(Header => String.Equals(Header.Name, "From", StringComparison.OrdinalIgnoreCase) && Header.Value.Contains(sFrom));
															if (IsFrom)
															{
																// The text is already lowercased, and sAmount is
																// matched as given, so it must appear verbatim.
																if (sSnippet.Contains(sAmount))
																{
																	if (sCode.Length > 0)
																	{
																		// Both sides are lowercased, so the code matches
																		// regardless of case; a miss leaves the message
																		// empty and moves on to the next mail.
																		if (sSnippet.ToLower().Contains(sCode.ToLower()))
																		{
																			id_valid = true;
																			// A match stops the scan, so id_valid reports
																			// whether any listed message matched.
																			break;
																		}
																	}
																	else
																	{
																		id_message = "Código del cliente vacío";
																		break;
																	}
																}
																else
																{
																	id_message =
																	Base64Decode("RWwgc25pcHBldCAoe3NTbmlwcGV0fSkgbm8gY29udGllbmUgZWwgbW9udG8gKHtzQW1vdW50fSk");
																}
															}
															else
															{
																id_message =
																Base64Decode("RWwgTWloZWFkZXIge21pSGVhZGVyLldoZXJlKHAgPT4gcC5OYW1lLlRvTG93ZXIoKSA9PSAiZnJvbSIpfSBubyBjb250aWVuZSBlbCBjb3JyZW8gZGUgemVsbGUge3NGcm9tfQ");
															}
														}
														else
														{
															id_message =
															Base64Decode("RmVjaGEgY29uIG1hcyBkZSAzMCBtaW51dG9z");
														}
													}
												}
											}
										}
										else
										{
											id_message =
											Base64Decode("RWwgTWVuc2FqZSBlc3RhIHZhY2lvLi4u");
										}
									}
								}
							}
							else
							{
								id_message =
								Base64Decode("UHJvYmxlbWFzIGRlIENvbmV4aW9uLi4u");
							}
						}
						else
						{
							id_message =
							Base64Decode("R21haWwgU2VydmljZSBlcyBudWxvLi4u");
						}
					}
					else
					{
						id_message =
						Base64Decode("TGFzIENyZWRlbmNpYWxlcyBkZSBHbWFpbCBzb24gaW52w6FsaWRhcy4uLg");
					}
				}

			}
			catch (Exception ex)
			{
				// Any failure, including authorization or network errors, becomes the returned
				// message with the validity flag still false.
				id_message = ex.Message;
			}

			return (id_result, id_message, id_valid);
		}

		//Metodo para Validar el Buzon de Gmail
		public (Int32 iResult, String sMessage) ValidateGmail(String sCredentialJson, String sTokenJson, String sFrom, String sSearch)
		{
			Int32 id_result = 0;
			String id_message = "";

			try
			{
				// Lowercased for the same reason as in ValidateZelle, so both methods share one
				// token store per name.
				sTokenJson = sTokenJson.ToLower();

				if (!System.IO.Directory.Exists(this.UTIL_GMAIL_PATH_PCK))
				{
					DirectoryInfo id_dirInto = System.IO.Directory.CreateDirectory(this.UTIL_GMAIL_PATH_PCK);
				}

				sCredentialJson = ResolveInPackage(sCredentialJson);
				sTokenJson = ResolveInPackage(sTokenJson);

				UserCredential id_credential;
				using (FileStream id_stream = new FileStream(sCredentialJson, FileMode.Open, FileAccess.Read))
				{
					id_credential = GoogleWebAuthorizationBroker.AuthorizeAsync(GoogleClientSecrets.FromStream(id_stream).Secrets, UTIL_GMAIL_SCOPES, Base64Decode("dXNlcg"), CancellationToken.None, new FileDataStore(sTokenJson, true)).Result;
				}

				if (id_credential != null)
				{
					var id_serviceGmail = new GmailService(new BaseClientService.Initializer
					{
						HttpClientInitializer = id_credential,
						ApplicationName = UTIL_GMAIL_APP_NAME
					});

					if (id_serviceGmail != null)
					{
						UsersResource.MessagesResource.ListRequest id_req = id_serviceGmail.Users.Messages.List(Base64Decode("bWU"));
						id_req.LabelIds = Base64Decode("SU5CT1g");
						id_req.IncludeSpamTrash = false;
						id_req.MaxResults = 15;

						if (id_req != null)
						{
							IList<Message> id_lstMsj = id_req.Execute().Messages;
							if (id_lstMsj == null || id_lstMsj.Count == 0)
							{
								id_message =
								Base64Decode("Tm8gc2UgZW5jb250cmFyb24gbWVuc2FqZXMuLi4");
							}
							else
							{
								// id_message is not reset per message here, so a text from an
								// earlier message can remain when later ones match.
								foreach (Message id_current in id_lstMsj)
								{
									Message id_getMsg = id_serviceGmail.Users.Messages.Get(Base64Decode("bWU"), id_current.Id).Execute();
									if (id_getMsg != null)
									{
										var sSnippet = id_getMsg.Snippet;

										if (sSnippet?.Trim().Length <= 0)
										{
											id_message =
											Base64Decode("RWwgY29udGVuaWRvIGRlbCBtZW5zYWplIGVzdGEgdmFjaW8");
										}
										else
										{
											// Unlike ValidateZelle, the raw snippet is searched
											// case-sensitively and no date window applies.
											if (sSnippet.Contains(sSearch))
											{
												IList<MessagePartHeader> miHeader = id_getMsg.Payload.Headers;
												if (miHeader == null || miHeader.Count == 0)
												{
													id_message =
													Base64Decode("TG9zIGVuY2FiZXphZG9zIGRlbCBtZW5zYWplIGVzdGFuIHZhY2lvcw");
												}
												else
												{
													Boolean IsFrom = miHeader.Any(Header => Header.Value.Contains(sFrom));
												}
											}
										}
									}
									else
									{
										id_message =
										Base64Decode("RWwgTWVuc2FqZSBlc3RhIHZhY2lvLi4u");
									}
								}
							}
						}
						else
						{
							id_message =
							Base64Decode("UHJvYmxlbWFzIGRlIENvbmV4aW9uLi4u");
						}
					}
					else
					{
						id_message =
						Base64Decode("R21haWwgU2VydmljZSBlcyBudWxvLi4u");
					}
				}
				else
				{
					id_message =
					Base64Decode("TGFzIENyZWRlbmNpYWxlcyBkZSBHbWFpbCBzb24gaW52w6FsaWRhcy4uLg");
				}
			}
			catch (Exception ex)
			{
				id_message = ex.Message;
			}

			return (id_result, id_message);
		}

		public (Int32 iResult, String sMessage) CreateCredential(String[] sTokenJson)
		{
			Int32 id_result = 0;
			String id_message = "";

			try
			{
                // Builds its path directly rather than through ResolveInPackage and never creates
                // the folder, so a missing folder throws and the error text is returned.
                var sPath = AppDomain.CurrentDomain.BaseDirectory + Base64Decode("VXRpbGVyaWFfR21haWw");
                // File.Create overwrites any existing file at this fixed name.
                using (FileStream fs = File.Create(sPath + Base64Decode("XGNsaWVudGVAc2VjcmV0XzY2NzYzNS5qc29u")))
                {
                    // The array is serialized to JSON, then Base64-encoded, then written as UTF-8
                    // without a byte order mark.
                    var data = new UTF8Encoding(false).GetBytes(THelperBase64.TBase64EncodeOrDefault(THelperJson.TSerializeObjectOrDefault(sTokenJson, Base64Decode("RU5DT0RJRyA9IFVURjg"))));
                    fs.Write(data, 0, data.Length);
                }
			}
			catch (Exception ex)
			{
				id_message = ex.Message;
			}

			return (id_result, id_message);
		}

		~TGmail()
		{
		}

		private static String Base64Decode(String sValue)
		{
			// Converts URL-safe Base64 to the standard alphabet, then pads with '=' to a multiple
			// of four; a 6-character input gains two '=' to reach 8.
			String id_value = sValue.Replace('-', '+').Replace('_', '/');
			while (id_value.Length % 4 != 0)
			{
				id_value += "=";
			}
			return Encoding.UTF8.GetString(Convert.FromBase64String(id_value));
		}
	}
}
