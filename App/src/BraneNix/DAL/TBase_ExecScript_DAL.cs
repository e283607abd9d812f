/*
 * Runs SQL through a CommandExecutor and records each outcome through status methods inherited
 * from TInfoEstatus_DTO (SetFailure, SetFromError, SetResult, IsOk). The core query methods follow
 * one path: reset the status, create an executor, set the connection text, call BeginTransaction,
 * open and run the command only when Error is zero, record any error, and dispose the executor in
 * a finally block. Overloads taking server, catalog, user and password build the connection text
 * with BuildTimestampedScript. Catalog overloads can wrap the SQL in a resource template first,
 * and the JSON variants call a query method and serialize its result with PackObject only when
 * IsOk holds.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using System.Data;

using App.Data;

using BraneNix.DTO;
using System.Runtime.Serialization;

namespace BraneNix.DAL
{
	/// <summary>
	/// Inherits its status members from TInfoEstatus_DTO, along with the PackObject serializer.
	/// Callers read IsOk and the recorded error after each call instead of catching exceptions from
	/// the query methods.
	/// </summary>
	[DataContract()]
	internal class TBase_ExecScript_DAL : TInfoEstatus_DTO
	{
		#region Constructor
		/// <summary>
		/// Adds no setup of its own; all per-call state lives in the inherited status members.
		/// </summary>
		public TBase_ExecScript_DAL()
			: base()
		{
		}
		#endregion

		#region NuevaConexion

		/// <summary>
		/// Fills a template joined from eight resource strings, replacing its placeholders with the
		/// server, catalog, user, password and an application label. Its result is used as the
		/// connection text by every server-based overload.
		/// </summary>
		public virtual string BuildTimestampedScript(string xServer, string xCatalog, string xUser, string xPassword)
		{
			if (TextChecks.IsEmpty(xServer)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21963)); }
			if (TextChecks.IsEmpty(xCatalog)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982)); }
			if (TextChecks.IsEmpty(xUser)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21989)); }
			if (TextChecks.IsEmpty(xPassword)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(22006)); }

			// The slot count and each index come from PayloadReader, so the order of the five
			// pieces is set by those values and not by the order of these lines.
			string[] xPropiedades = new string[PayloadReader.ReadInt(6922)];
			xPropiedades[PayloadReader.ReadInt(6926)] = xCatalog;
			xPropiedades[PayloadReader.ReadInt(6930)] = StringResources.ReadString(22019);
			// DateTime.Now is read on each call, so two calls made at different moments produce
			// different connection text even when all four arguments match.
			xPropiedades[PayloadReader.ReadInt(6934)] = DateTime.Now.ToString(StringResources.ReadString(22022));
			xPropiedades[PayloadReader.ReadInt(6938)] = StringResources.ReadString(22019);
			xPropiedades[PayloadReader.ReadInt(6942)] = AppPaths.GetApplicationName(PayloadReader.ReadInt(6946) != 0);

			// String.Concat joins the slots in array order. A slot left unassigned is null and
			// adds nothing to the result.
			string xAplicacion = String.Concat(xPropiedades);

			// The Replace calls run in sequence on the joined template. Whatever one call inserts
			// is scanned by the later calls, so a server name that contains a later placeholder's
			// text would itself be replaced.
			return (StringResources.ReadString(22051)
				+ StringResources.ReadString(22096)
				+ StringResources.ReadString(22137)
				+ StringResources.ReadString(22190)
				+ StringResources.ReadString(22225)
				+ StringResources.ReadString(22258)
				+ StringResources.ReadString(22307)
				+ StringResources.ReadString(22352))
				.Replace(StringResources.ReadString(22381), xServer)
				.Replace(StringResources.ReadString(22400), xCatalog)
				.Replace(StringResources.ReadString(22407), xUser)
				.Replace(StringResources.ReadString(22424), xPassword)
				.Replace(StringResources.ReadString(22437), xAplicacion);
		}

		/// <summary>
		/// Wraps the caller's SQL in a resource template together with the catalog name. The
		/// GetDataSet, GetSingleObject, GetObjectList, scalar and grouped overloads use this
		/// wrapper when effCambiarDB is true.
		/// </summary>
		public virtual string BuildStoredProcCall(string xCatalog, string xScript)
		{
			return StringResources.ReadString(22716)
				.Replace(StringResources.ReadString(25328), xCatalog)
				.Replace(StringResources.ReadString(25335), xScript);
		}

		/// <summary>
		/// Wraps SQL in the template used by GetScalarString before the command runs.
		/// </summary>
		public virtual string PrepareCommandText(string xScript)
		{
			return StringResources.ReadString(25348)
				.Replace(StringResources.ReadString(25335), xScript);
		}

		/// <summary>
		/// Same shape as PrepareCommandText but with a different template; GetScalarText uses this
		/// one.
		/// </summary>
		public virtual string PrepareQueryText(string xScript)
		{
			return StringResources.ReadString(26070)
				.Replace(StringResources.ReadString(25335), xScript);
		}

		/// <summary>
		/// The wrapper used by the ExecuteCommand overloads in place of BuildStoredProcCall. It
		/// substitutes the catalog, then the application name placed between two copies of one
		/// resource string, then the script.
		/// </summary>
		public virtual string BuildLogCommandText(string xCatalog, string xScript)
		{
			string xAplicacion = AppPaths.GetApplicationName(PayloadReader.ReadInt(6950) != 0);

			return StringResources.ReadString(26834)
				.Replace(StringResources.ReadString(25328), xCatalog)
				.Replace(StringResources.ReadString(30306), String.Concat(StringResources.ReadString(30331), xAplicacion, StringResources.ReadString(30331)))
				.Replace(StringResources.ReadString(25335), xScript);
		}
		#endregion

		#region ExecScript
		/// <summary>
		/// Sets the connection text and calls BeginTransaction, but never opens a connection or
		/// runs a command. The result reports only whether that step raised an error.
		/// </summary>
		public virtual bool ExecuteScript(string cadenaconexion)
		{
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }

			// SetFailure runs before any work, so the inherited status starts from the same point
			// on each call and is not carried over from the previous call.
			SetFailure();

			bool Resultado = PayloadReader.ReadInt(6954) != 0;
			// A new executor is created for each call and is never shared between methods or kept
			// in a field.
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(6958));

			try
			{
				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				// The executor reports failures through Error and Exception instead of throwing,
				// so this check is the main failure path. The catch below covers only exceptions
				// that escape the executor.
				if (acceso.Error != 0)
				{
					Resultado = PayloadReader.ReadInt(6962) != 0;
					SetFromError(acceso.Error, String.Concat(StringResources.ReadString(30343), acceso.Exception));
				}
			}
			catch (Exception ex)
			{
				Resultado = PayloadReader.ReadInt(6966) != 0;
				SetFromError(ex);
			}
			finally
			{
				// Dispose runs in finally, so the executor is released whether the steps above
				// succeed, record an error or throw.
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}

		/// <summary>
		/// Builds the connection text from its four parts and passes it to the single-text
		/// overload.
		/// </summary>
		public virtual bool ExecuteScript(string xServer, string xCatalog, string xUser, string xPassword)
		{
			return ExecuteScript(BuildTimestampedScript(xServer, xCatalog, xUser, xPassword));
		}
		#endregion

		#region Execute
		/// <summary>
		/// Returns the value from ExecuteNonQuery. If the executor fails before the command runs,
		/// the starting value read from PayloadReader is returned.
		/// </summary>
		public virtual int ExecuteCommand(string cadenaconexion, string SQL)
		{
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			int Resultado = PayloadReader.ReadInt(6970);
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(6974));

			try
			{
				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				// Open and ExecuteNonQuery are reached only when BeginTransaction left Error at
				// zero. Otherwise the else branch records the error, prefixing a resource string
				// to the executor's exception.
				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(6978));

					// This inner try records a failed command with SetFromError under a code from
					// PayloadReader and the exception message. It keeps that failure apart from
					// setup errors, which reach the outer catch and are passed to SetFromError as
					// the whole exception.
					try
					{
						Resultado = acceso.ExecuteNonQuery((CommandType)PayloadReader.ReadInt(6982), SQL);

						if (acceso.Error != 0) { SetFromError(acceso.Error, acceso.Exception); }
					}
					catch (Exception ex)
					{
						SetFromError(PayloadReader.ReadInt(6986), ex.Message);
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}

		/// <summary>
		/// When effCambiarDB is false the SQL runs exactly as given, and the catalog is only
		/// checked for emptiness.
		/// </summary>
		public virtual int ExecuteCommand(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true)
		{
			if (TextChecks.IsEmpty(xCatalog)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982)); }

			if (effCambiarDB) { SQL = BuildLogCommandText(xCatalog, SQL); }

			return ExecuteCommand(cadenaconexion, SQL);
		}

		/// <summary>
		/// Wraps the SQL with BuildLogCommandText when asked, then runs it against connection text
		/// built from the four parts.
		/// </summary>
		public virtual int ExecuteCommand(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true)
		{
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			if (effCambiarDB) { SQL = BuildLogCommandText(xCatalog, SQL); }

			return ExecuteCommand(BuildTimestampedScript(xServer, xCatalog, xUser, xPassword), SQL);
		}
		#endregion

		#region GetDataSet
		/// <summary>
		/// On success the DataSet comes from ExecuteDataSet. If the executor fails before the
		/// query, the empty DataSet created here is returned instead of null.
		/// </summary>
		public virtual DataSet GetDataSet(string cadenaconexion, string SQL, bool effLogErrores = true)
		{
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			DataSet Resultado = new DataSet();
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(6990));

			try
			{
				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				// Open and ExecuteDataSet run only when BeginTransaction reported no error.
				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(6994));

					Resultado = acceso.ExecuteDataSet((CommandType)PayloadReader.ReadInt(6998), SQL);

					// The checks run in order: an executor error first, then a DataSet without
					// tables, then, only when effLogErrores is true, an empty first table. So
					// effLogErrores controls only the empty-rows message; executor errors and
					// missing tables are recorded either way.
					if (acceso.Error != 0) { SetFromError(acceso.Error, acceso.Exception); }
					else if (TextChecks.HasNoTables(Resultado, PayloadReader.ReadInt(7002) != 0)) { SetFromError(StringResources.ReadString(21642)); }
					else if (effLogErrores)
					{
						// The table index comes from PayloadReader. An empty table is reported
						// through SetResult with a message, not through SetFromError.
						if (TextChecks.HasNoRows(Resultado.Tables[PayloadReader.ReadInt(7006)])) { SetResult(StringResources.ReadString(30389)); }
					}
				}
				else { SetFromError(acceso.Error, String.Concat(StringResources.ReadString(30343), acceso.Exception)); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}

		/// <summary>
		/// Wraps the SQL with BuildStoredProcCall when effCambiarDB is true, then defers to the
		/// single-text overload. The catalog only goes into the SQL template, never into the
		/// connection text.
		/// </summary>
		public virtual DataSet GetDataSet(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true, bool effLogErrores = true)
		{
			if (TextChecks.IsEmpty(xCatalog)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982)); }

			if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

			return GetDataSet(cadenaconexion, SQL, effLogErrores);
		}

		/// <summary>
		/// Uses the catalog twice: in the SQL wrapper and in the connection text built by
		/// BuildTimestampedScript.
		/// </summary>
		public virtual DataSet GetDataSet(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true, bool effLogErrores = true)
		{
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

			return GetDataSet(BuildTimestampedScript(xServer, xCatalog, xUser, xPassword), SQL, effLogErrores);
		}
		#endregion

		#region GetScalarString
		/// <summary>
		/// Returns the scalar cast to string, or "" when the executor fails before the query runs.
		/// </summary>
		public virtual string GetScalarString(string cadenaconexion, string SQL)
		{
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			string Resultado = "";
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(7010));

			try
			{
				// The SQL is wrapped before the connection is set up. A caller therefore passes
				// bare SQL and must not wrap it with PrepareCommandText first.
				SQL = PrepareCommandText(SQL);

				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(7014));

					try
					{
						// If the scalar is not a string, the cast throws. The inner catch then
						// records the problem with SetResult under a code from PayloadReader, so
						// the outer SetFromError handler never sees it.
						Resultado = (string)acceso.ExecuteScalar((CommandType)PayloadReader.ReadInt(7018), SQL);
					}
					catch (Exception)
					{
						SetResult(PayloadReader.ReadInt(7022), StringResources.ReadString(30454));
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}

		/// <summary>
		/// Does not delegate to the two-text overload, because that overload would apply
		/// PrepareCommandText after the catalog wrapper. Here the order is PrepareCommandText
		/// first, then BuildStoredProcCall: SQL S becomes the catalog template around the prepared
		/// template around S.
		/// </summary>
		public virtual string GetScalarString(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true)
		{
			if (TextChecks.IsEmpty(xCatalog)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982)); }
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			string Resultado = "";
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(7026));

			try
			{
				SQL = PrepareCommandText(SQL);

				if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(7030));

					try
					{
						Resultado = (string)acceso.ExecuteScalar((CommandType)PayloadReader.ReadInt(7034), SQL);
					}
					catch (Exception)
					{
						SetResult(PayloadReader.ReadInt(7038), StringResources.ReadString(30454));
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}

		/// <summary>
		/// Same steps as the catalog overload, except the connection text is built inside the try.
		/// That way a failure in BuildTimestampedScript is recorded by SetFromError.
		/// </summary>
		public virtual string GetScalarString(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true)
		{
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			string Resultado = "";
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(7042));

			try
			{
				SQL = PrepareCommandText(SQL);

				if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

				acceso.ConnectionString = BuildTimestampedScript(xServer, xCatalog, xUser, xPassword);
				acceso.BeginTransaction();

				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(7046));

					try
					{
						Resultado = (string)acceso.ExecuteScalar((CommandType)PayloadReader.ReadInt(7050), SQL);
					}
					catch (Exception)
					{
						SetResult(PayloadReader.ReadInt(7054), StringResources.ReadString(30454));
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}
		#endregion

		#region GetScalarText
		/// <summary>
		/// Same flow as GetScalarString, but the SQL is wrapped with PrepareQueryText instead of
		/// PrepareCommandText.
		/// </summary>
		public virtual string GetScalarText(string cadenaconexion, string SQL)
		{
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			string Resultado = "";
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(7058));

			try
			{
				SQL = PrepareQueryText(SQL);

				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(7062));

					try
					{
						Resultado = (string)acceso.ExecuteScalar((CommandType)PayloadReader.ReadInt(7066), SQL);
					}
					catch (Exception)
					{
						SetResult(PayloadReader.ReadInt(7070), StringResources.ReadString(30454));
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}

		/// <summary>
		/// Keeps the same nesting as the GetScalarString catalog overload: the query template goes
		/// inside and the catalog template outside.
		/// </summary>
		public virtual string GetScalarText(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true)
		{
			if (TextChecks.IsEmpty(xCatalog)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982)); }
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			string Resultado = "";
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(7074));

			try
			{
				SQL = PrepareQueryText(SQL);

				if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(7078));

					try
					{
						Resultado = (string)acceso.ExecuteScalar((CommandType)PayloadReader.ReadInt(7082), SQL);
					}
					catch (Exception)
					{
						SetResult(PayloadReader.ReadInt(7086), StringResources.ReadString(30454));
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}

		/// <summary>
		/// Builds the connection text inside the try, so an exception from that step is recorded by
		/// SetFromError.
		/// </summary>
		public virtual string GetScalarText(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true)
		{
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			string Resultado = "";
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(7090));

			try
			{
				SQL = PrepareQueryText(SQL);

				if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

				acceso.ConnectionString = BuildTimestampedScript(xServer, xCatalog, xUser, xPassword);
				acceso.BeginTransaction();

				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(7094));

					try
					{
						Resultado = (string)acceso.ExecuteScalar((CommandType)PayloadReader.ReadInt(7098), SQL);
					}
					catch (Exception)
					{
						SetResult(PayloadReader.ReadInt(7102), StringResources.ReadString(30454));
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}
		#endregion

		#region GetSingleObject
		/// <summary>
		/// Because T is constrained to class, the starting value is null. A failure before the
		/// query returns null.
		/// </summary>
		public virtual T GetSingleObject<T>(string cadenaconexion, string SQL, bool effLogVacio = true) where T : class
		{
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			T Resultado = default(T);
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(7106));

			try
			{
				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(7110));

					Resultado = acceso.ExecuteSingle<T>((CommandType)PayloadReader.ReadInt(7114), SQL);

					if (acceso.Error != 0) { SetFromError(acceso.Error, acceso.Exception); }
					else if (effLogVacio)
					{
						// Only when effLogVacio is true and no error was recorded does a null
						// result add the resource message through SetResult.
						if (TextChecks.IsNull(Resultado)) { SetResult(StringResources.ReadString(30389)); }
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}

		/// <summary>
		/// Wraps the SQL with BuildStoredProcCall when effCambiarDB is true, then runs it with the
		/// caller's connection text.
		/// </summary>
		public virtual T GetSingleObject<T>(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true, bool effLogVacio = true) where T : class
		{
			if (TextChecks.IsEmpty(xCatalog)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982)); }

			if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

			return GetSingleObject<T>(cadenaconexion, SQL, effLogVacio);
		}

		/// <summary>
		/// Wraps the SQL as needed and builds the connection text from the four parts before
		/// calling the single-text overload.
		/// </summary>
		public virtual T GetSingleObject<T>(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true, bool effLogVacio = true) where T : class
		{
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

			return GetSingleObject<T>(BuildTimestampedScript(xServer, xCatalog, xUser, xPassword), SQL, effLogVacio);
		}
		#endregion

		#region GetObjectList
		/// <summary>
		/// Starts from an empty list, so a failure before ExecuteList returns an empty list rather
		/// than null.
		/// </summary>
		public virtual List<T> GetObjectList<T>(string cadenaconexion, string SQL, bool effLogVacio = true) where T : class
		{
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			List<T> Resultado = new List<T>();
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(7118));

			try
			{
				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(7122));

					Resultado = acceso.ExecuteList<T>((CommandType)PayloadReader.ReadInt(7126), SQL);

					if (acceso.Error != 0) { SetFromError(acceso.Error, acceso.Exception); }
					else if (effLogVacio)
					{
						// With effLogVacio true and no executor error, an empty list is reported
						// through SetResult.
						if (TextChecks.IsEmpty<T>(Resultado)) { SetResult(StringResources.ReadString(30389)); }
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;
			}

			return Resultado;
		}

		/// <summary>
		/// Applies BuildStoredProcCall when effCambiarDB is true, then defers to the single-text
		/// overload.
		/// </summary>
		public virtual List<T> GetObjectList<T>(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true, bool effLogVacio = true) where T : class
		{
			if (TextChecks.IsEmpty(xCatalog)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982)); }

			if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

			return GetObjectList<T>(cadenaconexion, SQL, effLogVacio);
		}

		/// <summary>
		/// Checks only the SQL before building the connection text and wrapping the SQL with the
		/// catalog.
		/// </summary>
		public virtual List<T> GetObjectList<T>(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true, bool effLogVacio = true) where T : class
		{
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

			return GetObjectList<T>(BuildTimestampedScript(xServer, xCatalog, xUser, xPassword), SQL, effLogVacio);
		}
		#endregion

		#region GetDataSet_AsJson
		/// <summary>
		/// Returns "" whenever IsOk is false after the query; otherwise the DataSet is serialized
		/// by PackObject with the indent and root flags passed through unchanged.
		/// </summary>
		public virtual string GetDataSetJson(string cadenaconexion, string SQL, bool effLogErrores = true, bool effIndentado = true, bool effOmitirRaiz = true)
		{
			DataSet DS = GetDataSet(cadenaconexion, SQL, effLogErrores);

			if (!IsOk) { return ""; }

			return PackObject(DS, effIndentado, effOmitirRaiz);
		}

		/// <summary>
		/// The flags are passed positionally in the same order GetDataSet declares them, so
		/// reordering parameters there would silently swap their meaning here.
		/// </summary>
		public virtual string GetDataSetJson(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true, bool effLogErrores = true, bool effIndentado = true, bool effOmitirRaiz = true)
		{
			DataSet DS = GetDataSet(xCatalog, cadenaconexion, SQL, effCambiarDB, effLogErrores);

			if (!IsOk) { return ""; }

			return PackObject(DS, effIndentado, effOmitirRaiz);
		}

		/// <summary>
		/// Same gate as the other JSON overloads: the IsOk state left by GetDataSet decides whether
		/// PackObject runs.
		/// </summary>
		public virtual string GetDataSetJson(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true, bool effLogErrores = true, bool effIndentado = true, bool effOmitirRaiz = true)
		{
			DataSet DS = GetDataSet(xServer, xCatalog, xUser, xPassword, SQL, effCambiarDB, effLogErrores);

			if (!IsOk) { return ""; }

			return PackObject(DS, effIndentado, effOmitirRaiz);
		}
		#endregion

		#region GetSingleObject_AsJson
		/// <summary>
		/// Serializes the single object only when IsOk holds. A null item with IsOk still true is
		/// passed straight to PackObject.
		/// </summary>
		public virtual string GetSingleObjectJson<T>(string cadenaconexion, string SQL, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			T Item = GetSingleObject<T>(cadenaconexion, SQL, effLogVacio);

			if (!IsOk) { return ""; }

			return PackObject(Item, effIndentado, effOmitirRaiz);
		}

		public virtual string GetSingleObjectJson<T>(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			T Item = GetSingleObject<T>(xCatalog, cadenaconexion, SQL, effCambiarDB, effLogVacio);

			if (!IsOk) { return ""; }

			return PackObject(Item, effIndentado, effOmitirRaiz);
		}

		public virtual string GetSingleObjectJson<T>(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			T Item = GetSingleObject<T>(xServer, xCatalog, xUser, xPassword, SQL, effCambiarDB, effLogVacio);

			if (!IsOk) { return ""; }

			return PackObject(Item, effIndentado, effOmitirRaiz);
		}
		#endregion

		#region GetObjectList_AsJson
		/// <summary>
		/// Serializes the list with PackObject after GetObjectList, or returns "" when IsOk is
		/// false.
		/// </summary>
		public virtual string GetObjectListJson<T>(string cadenaconexion, string SQL, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			List<T> Items = GetObjectList<T>(cadenaconexion, SQL, effLogVacio);

			if (!IsOk) { return ""; }

			return PackObject(Items, effIndentado, effOmitirRaiz);
		}

		public virtual string GetObjectListJson<T>(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			List<T> Items = GetObjectList<T>(xCatalog, cadenaconexion, SQL, effCambiarDB, effLogVacio);

			if (!IsOk) { return ""; }

			return PackObject(Items, effIndentado, effOmitirRaiz);
		}

		public virtual string GetObjectListJson<T>(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			List<T> Items = GetObjectList<T>(xServer, xCatalog, xUser, xPassword, SQL, effCambiarDB, effLogVacio);

			if (!IsOk) { return ""; }

			return PackObject(Items, effIndentado, effOmitirRaiz);
		}
		#endregion

		#region GetDataSet_AsGenJson
		/// <summary>
		/// Same as GetDataSetJson, but wraps the text in a TJsonHelper_DTO. On failure the helper
		/// holds "" instead of a null object.
		/// </summary>
		public virtual TJsonHelper_DTO GetDataSetJsonHelper(string cadenaconexion, string SQL, bool effLogErrores = true, bool effIndentado = true, bool effOmitirRaiz = true)
		{
			DataSet DS = GetDataSet(cadenaconexion, SQL, effLogErrores);

			return new TJsonHelper_DTO(IsOk ? PackObject(DS, effIndentado, effOmitirRaiz) : "");
		}

		public virtual TJsonHelper_DTO GetDataSetJsonHelper(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true, bool effLogErrores = true, bool effIndentado = true, bool effOmitirRaiz = true)
		{
			DataSet DS = GetDataSet(xCatalog, cadenaconexion, SQL, effCambiarDB, effLogErrores);

			return new TJsonHelper_DTO(IsOk ? PackObject(DS, effIndentado, effOmitirRaiz) : "");
		}

		public virtual TJsonHelper_DTO GetDataSetJsonHelper(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true, bool effLogErrores = true, bool effIndentado = true, bool effOmitirRaiz = true)
		{
			DataSet DS = GetDataSet(xServer, xCatalog, xUser, xPassword, SQL, effCambiarDB, effLogErrores);

			return new TJsonHelper_DTO(IsOk ? PackObject(DS, effIndentado, effOmitirRaiz) : "");
		}
		#endregion

		#region GetSingleObject_AsGenJson
		/// <summary>
		/// Wraps the packed single object, or "" when IsOk is false, in a TJsonHelper_DTO.
		/// </summary>
		public virtual TJsonHelper_DTO GetSingleObjectJsonHelper<T>(string cadenaconexion, string SQL, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			T Item = GetSingleObject<T>(cadenaconexion, SQL, effLogVacio);

			return new TJsonHelper_DTO(IsOk ? PackObject(Item, effIndentado, effOmitirRaiz) : "");
		}

		public virtual TJsonHelper_DTO GetSingleObjectJsonHelper<T>(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			T Item = GetSingleObject<T>(xCatalog, cadenaconexion, SQL, effCambiarDB, effLogVacio);

			return new TJsonHelper_DTO(IsOk ? PackObject(Item, effIndentado, effOmitirRaiz) : "");
		}

		public virtual TJsonHelper_DTO GetSingleObjectJsonHelper<T>(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			T Item = GetSingleObject<T>(xServer, xCatalog, xUser, xPassword, SQL, effCambiarDB, effLogVacio);

			return new TJsonHelper_DTO(IsOk ? PackObject(Item, effIndentado, effOmitirRaiz) : "");
		}
		#endregion

		#region GetObjectList_AsGenJson
		/// <summary>
		/// Wraps the packed list, or "" when IsOk is false, in a TJsonHelper_DTO.
		/// </summary>
		public virtual TJsonHelper_DTO GetObjectListJsonHelper<T>(string cadenaconexion, string SQL, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			List<T> Items = GetObjectList<T>(cadenaconexion, SQL, effLogVacio);

			return new TJsonHelper_DTO(IsOk ? PackObject(Items, effIndentado, effOmitirRaiz) : "");
		}

		public virtual TJsonHelper_DTO GetObjectListJsonHelper<T>(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			List<T> Items = GetObjectList<T>(xCatalog, cadenaconexion, SQL, effCambiarDB, effLogVacio);

			return new TJsonHelper_DTO(IsOk ? PackObject(Items, effIndentado, effOmitirRaiz) : "");
		}

		public virtual TJsonHelper_DTO GetObjectListJsonHelper<T>(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true, bool effLogVacio = true, bool effIndentado = true, bool effOmitirRaiz = true) where T : class
		{
			List<T> Items = GetObjectList<T>(xServer, xCatalog, xUser, xPassword, SQL, effCambiarDB, effLogVacio);

			return new TJsonHelper_DTO(IsOk ? PackObject(Items, effIndentado, effOmitirRaiz) : "");
		}
		#endregion

		#region GetExists
		/// <summary>
		/// Discards the DataSet and returns only IsOk. The effLogErrores flag passed to GetDataSet
		/// comes from PayloadReader, so whether an empty result is reported depends on that value.
		/// </summary>
		public virtual bool HasRows(string cadenaconexion, string SQL)
		{
			GetDataSet(cadenaconexion, SQL, PayloadReader.ReadInt(7154) != 0);

			return IsOk;
		}

		/// <summary>
		/// Passes effCambiarDB through, so the SQL may be wrapped with BuildStoredProcCall before
		/// GetDataSet runs it.
		/// </summary>
		public virtual bool HasRows(string xCatalog, string cadenaconexion, string SQL, bool effCambiarDB = true)
		{
			GetDataSet(xCatalog, cadenaconexion, SQL, effCambiarDB, PayloadReader.ReadInt(7158) != 0);

			return IsOk;
		}

		/// <summary>
		/// Builds the connection text here and calls the single-text GetDataSet, so the SQL runs as
		/// given.
		/// </summary>
		public virtual bool HasRows(string xServer, string xCatalog, string xUser, string xPassword, string SQL, bool effCambiarDB = true)
		{
			GetDataSet(BuildTimestampedScript(xServer, xCatalog, xUser, xPassword), SQL, PayloadReader.ReadInt(7162) != 0);

			return IsOk;
		}
		#endregion

		#region GetGroupedObjectList
		/// <summary>
		/// Loads all rows with ExecuteList first and splits them into groups of xTamanoGrupo only
		/// after the executor is disposed.
		/// </summary>
		public virtual List<Repository<T>> GetGroupedObjectList<T>(string cadenaconexion, string SQL, int xTamanoGrupo, bool effLogVacio = true) where T : class
		{
			if (TextChecks.IsEmpty(cadenaconexion)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30334)); }
			if (TextChecks.IsEmpty(SQL)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(30380)); }

			SetFailure();

			List<Repository<T>> Resultado = new List<Repository<T>>();
			// Holds the ungrouped rows between the query and the grouping step in finally.
			List<T> Items = new List<T>();
			IDataAccess acceso = new CommandExecutor((LinkState)PayloadReader.ReadInt(7166));

			try
			{
				acceso.ConnectionString = cadenaconexion;
				acceso.BeginTransaction();

				if (acceso.Error == 0)
				{
					acceso.Open(PayloadReader.ReadInt(7170));

					Items = acceso.ExecuteList<T>((CommandType)PayloadReader.ReadInt(7174), SQL);

					if (acceso.Error != 0) { SetFromError(acceso.Error, acceso.Exception); }
					else if (effLogVacio)
					{
						if (TextChecks.IsEmpty<T>(Items)) { SetResult(StringResources.ReadString(30389)); }
					}
				}
				else { SetFromError(acceso.Error, StringResources.ReadString(30343) + acceso.Exception); }
			}
			catch (Exception ex)
			{
				SetFromError(ex);
			}
			finally
			{
				acceso.Dispose();
				acceso = null;

				// Grouping runs inside finally after Dispose, so it happens only once the executor
				// is released, and only when the status is still IsOk. On failure the empty result
				// list is returned.
				if (IsOk)
				{
					PagedFilter<T> Filtro = new PagedFilter<T>();
					// PagedFilter.Group receives null as its third argument, and its output is
					// copied into a new list with ToList.
					Resultado = Filtro.Group(Items, xTamanoGrupo, null).ToList();
					Items = null;
				}
			}

			return Resultado;
		}

		/// <summary>
		/// Applies BuildStoredProcCall when effCambiarDB is true, then defers to the single-text
		/// grouped overload with the same group size.
		/// </summary>
		public virtual List<Repository<T>> GetGroupedObjectList<T>(string xCatalog, string cadenaconexion, string SQL, int xTamanoGrupo, bool effCambiarDB = true, bool effLogVacio = true) where T : class
		{
			if (TextChecks.IsEmpty(xCatalog)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982)); }

			if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

			return GetGroupedObjectList<T>(cadenaconexion, SQL, xTamanoGrupo, effLogVacio);
		}

		/// <summary>
		/// Checks the catalog, wraps the SQL as needed and builds the connection text before
		/// calling the single-text grouped overload.
		/// </summary>
		public virtual List<Repository<T>> GetGroupedObjectList<T>(string xServer, string xCatalog, string xUser, string xPassword, string SQL, int xTamanoGrupo, bool effCambiarDB = true, bool effLogVacio = true) where T : class
		{
			if (TextChecks.IsEmpty(xCatalog)) { ResultFactory.CreateArgumentNullException(StringResources.ReadString(21982)); }

			if (effCambiarDB) { SQL = BuildStoredProcCall(xCatalog, SQL); }

			return GetGroupedObjectList<T>(BuildTimestampedScript(xServer, xCatalog, xUser, xPassword), SQL, xTamanoGrupo, effLogVacio);
		}
		#endregion

		~TBase_ExecScript_DAL()
		{
		}
	}
}
