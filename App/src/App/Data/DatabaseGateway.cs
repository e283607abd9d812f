/*
 * Runs one-shot database commands through a CommandExecutor and turns every failure into error
 * state instead of exceptions. Each public execute method resets ErrorCode and ErrorMessage,
 * optionally rewrites the command text through string templates, sets the connection string, and
 * calls BeginTransaction. Only if the executor then reports Error 0 does it call Open and run the
 * command. Executor errors and thrown exceptions are recorded through MySetError, so callers must
 * read ErrorCode after each call. The executor is disposed in a finally block on every path, and
 * because the error fields are per instance, overlapping calls on one instance overwrite each
 * other's results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace App.Data
{
	internal class DatabaseGateway
	{
		/// <summary>
		/// Backing fields for ErrorCode and ErrorMessage; _Exception starts as an empty string, so
		/// ErrorMessage is non-null until a caller assigns null.
		/// </summary>
		private int _Error;
		private string _Exception = "";
		public DatabaseGateway()
		{
		}

		public int ErrorCode
		{
			get
			{
				return _Error;
			}
			set
			{
				_Error = value;
			}
		}
		public string ErrorMessage
		{
			get
			{
				return _Exception;
			}
			set
			{
				_Exception = value;
			}
		}

		/// <summary>
		/// Loads a template from StringResources and substitutes user_Cod for one token, then
		/// commandText for another; because user_Cod is inserted first, a command token inside
		/// user_Cod would also be replaced, while tokens inside commandText are left as they are.
		/// </summary>
		public string ReplaceTokens(string user_Cod, string commandText)
		{
			return StringResources.ReadString(22716).Replace(StringResources.ReadString(25328), user_Cod).Replace(StringResources.ReadString(25335), commandText);
		}

		/// <summary>
		/// Wraps commandText in a different template that has only the command token, with no user
		/// substitution.
		/// </summary>
		public string ExpandTemplate(string commandText)
		{
			return StringResources.ReadString(25348).Replace(StringResources.ReadString(25335), commandText);
		}

		public string BuildFlaggedQuery(string user_Cod, string commandText)
		{
			// The flag passed to AppPaths is true whenever the stored payload value is nonzero.
			string applicationName = AppPaths.GetApplicationName(PayloadReader.ReadInt(7178) != 0);
			// Same substitution order as ReplaceTokens, plus a middle step that inserts the
			// application name enclosed on both sides by the same delimiter string.
			return StringResources.ReadString(26834).Replace(StringResources.ReadString(25328), user_Cod).Replace(StringResources.ReadString(30306), string.Concat(StringResources.ReadString(30331), applicationName, StringResources.ReadString(30331))).Replace(StringResources.ReadString(25335), commandText);
		}

		/// <summary>
		/// Runs commandText exactly as given, with no template rewriting, and returns a DataSet.
		/// </summary>
		public DataSet ExecuteDataSet(string dbConnString, string commandText)
		{
			// Each call starts from a fixed reset code, so an error left by an earlier call is
			// cleared.
			ErrorCode = PayloadReader.ReadInt(7182);
			ErrorMessage = "";
			DataSet dsDataSet = new DataSet();
			IDataAccess myd = new CommandExecutor((LinkState)PayloadReader.ReadInt(7186));
			try
			{
				myd.ConnectionString = dbConnString;
				// BeginTransaction runs before Open, and its Error is checked first; a failure
				// here skips Open and the query entirely.
				myd.BeginTransaction();
				if (myd.Error == 0)
				{
					myd.Open(PayloadReader.ReadInt(7190));
					// The executor's result replaces the placeholder DataSet, so a null from the
					// executor would be returned as null.
					dsDataSet = myd.ExecuteDataSet((CommandType)PayloadReader.ReadInt(7194), commandText);
					if (myd.Error != 0)
					{
						MySetError(myd.Error, myd.Exception);
					}

				}
				else
				{
					MySetError(myd.Error, myd.Exception);
				}
			}
			catch (System.Exception exe)
			{
				// Thrown exceptions map to a single stored error code carrying the exception text.
				MySetError(PayloadReader.ReadInt(7198), exe.Message);
			}
			finally { myd.Dispose(); myd = null; }
			// On failure before the query, the caller gets the empty DataSet created above.
			return dsDataSet;
		}

		/// <summary>
		/// Same flow as the DataSet overload, but the rows come back as a List of T, and an empty
		/// list is returned when the query never runs.
		/// </summary>
		public List<T> ExecuteDataSet<T>(string dbConnString, string commandText)
			where T : class
		{
			ErrorCode = PayloadReader.ReadInt(7202);
			ErrorMessage = "";
			List<T> list = new List<T>();
			IDataAccess myd = new CommandExecutor((LinkState)PayloadReader.ReadInt(7206));
			try
			{
				myd.ConnectionString = dbConnString;
				myd.BeginTransaction();
				if (myd.Error == 0)
				{
					myd.Open(PayloadReader.ReadInt(7210));
					list = myd.ExecuteList<T>((CommandType)PayloadReader.ReadInt(7214), commandText);
					if (myd.Error != 0)
					{
						MySetError(myd.Error, myd.Exception);
					}

				}
				else
				{
					MySetError(myd.Error, myd.Exception);
				}
			}
			catch (System.Exception exe)
			{
				MySetError(PayloadReader.ReadInt(7218), exe.Message);
			}
			finally { myd.Dispose(); myd = null; }
			return list;
		}


		/// <summary>
		/// With convertText true the command passes through ReplaceTokens inside the try, so a
		/// failure while loading a template is also caught and recorded.
		/// </summary>
		public List<T> ExecuteListWithTokens<T>(string user_Cod, string dbConnString, string commandText, bool convertText = true)
			where T : class
		{
			ErrorCode = PayloadReader.ReadInt(7222);
			ErrorMessage = "";
			List<T> list = new List<T>();

			IDataAccess myd = new CommandExecutor((LinkState)PayloadReader.ReadInt(7226));
			try
			{
				if (convertText)
				{
					commandText = ReplaceTokens(user_Cod, commandText);
				}
				myd.ConnectionString = dbConnString;
				myd.BeginTransaction();
				if (myd.Error == 0)
				{
					myd.Open(PayloadReader.ReadInt(7230));
					list = myd.ExecuteList<T>((CommandType)PayloadReader.ReadInt(7234), commandText);
					if (myd.Error != 0)
					{
						MySetError(myd.Error, myd.Exception);
					}

				}
				else
				{
					MySetError(myd.Error, myd.Exception);
				}
			}
			catch (System.Exception exe)
			{
				MySetError(PayloadReader.ReadInt(7238), exe.Message);
			}
			finally { myd.Dispose(); myd = null; }
			return list;
		}

		/// <summary>
		/// Returns default(T), which is null since T is a class, whenever the query does not run or
		/// throws.
		/// </summary>
		public T ExecuteSingle<T>(string user_Cod, string dbConnString, string commandText, bool convertText = true)
			where T : class
		{
			ErrorCode = PayloadReader.ReadInt(7242);
			ErrorMessage = "";
			T model;
			model = default(T);

			IDataAccess myd = new CommandExecutor((LinkState)PayloadReader.ReadInt(7246));
			try
			{
				if (convertText)
				{
					commandText = ReplaceTokens(user_Cod, commandText);
				}
				myd.ConnectionString = dbConnString;
				myd.BeginTransaction();
				if (myd.Error == 0)
				{
					myd.Open(PayloadReader.ReadInt(7250));
					model = myd.ExecuteSingle<T>((CommandType)PayloadReader.ReadInt(7254), commandText);
					if (myd.Error != 0)
					{
						MySetError(myd.Error, myd.Exception);
					}

				}
				else
				{
					MySetError(myd.Error, myd.Exception);
				}
			}
			catch (System.Exception exe)
			{
				MySetError(PayloadReader.ReadInt(7258), exe.Message);
			}
			finally { myd.Dispose(); myd = null; }
			return model;
		}

		/// <summary>
		/// The tokenized counterpart of ExecuteDataSet; with convertText false it behaves the same
		/// apart from the error codes it uses.
		/// </summary>
		public DataSet ExecuteDataSetWithTokens(string user_Cod, string dbConnString, string commandText, bool convertText = true)
		{
			ErrorCode = PayloadReader.ReadInt(7262);
			ErrorMessage = "";
			System.Data.DataSet dsDataSet = new System.Data.DataSet();

			IDataAccess myd = new CommandExecutor((LinkState)PayloadReader.ReadInt(7266));
			try
			{
				if (convertText)
				{
					commandText = ReplaceTokens(user_Cod, commandText);
				}
				myd.ConnectionString = dbConnString;
				myd.BeginTransaction();
				if (myd.Error == 0)
				{
					myd.Open(PayloadReader.ReadInt(7270));
					dsDataSet = myd.ExecuteDataSet((CommandType)PayloadReader.ReadInt(7274), commandText);
					if (myd.Error != 0)
					{
						MySetError(myd.Error, myd.Exception);
					}

				}
				else
				{
					MySetError(myd.Error, myd.Exception);
				}
			}
			catch (System.Exception exe)
			{
				MySetError(PayloadReader.ReadInt(7278), exe.Message);
			}
			finally { myd.Dispose(); myd = null; }
			return dsDataSet;
		}

		/// <summary>
		/// convertText is only consulted when convertCommand is true; the command is expanded first
		/// and then tokenized, so tokens brought in by the expanded template are replaced as well.
		/// </summary>
		public string ExecuteScalarString(string user_Cod, string dbConnString, string commandText, bool convertText = true, bool convertCommand = true)
		{
			ErrorCode = PayloadReader.ReadInt(7282);
			ErrorMessage = "";
			String resultStr = "";
			IDataAccess myd = new CommandExecutor((LinkState)PayloadReader.ReadInt(7286));
			try
			{
				if (convertCommand)
				{
					commandText = ExpandTemplate(commandText);
					if (convertText)
					{
						commandText = ReplaceTokens(user_Cod, commandText);
					}
				}
				myd.ConnectionString = dbConnString;
				myd.BeginTransaction();
				if (myd.Error == 0)
				{
					myd.Open(PayloadReader.ReadInt(7290));
					try
					{
						// The cast throws if the scalar is not a string, and the inner catch then
						// records a fixed resource message instead of the exception text; a null
						// scalar yields a null result.
						resultStr = (string)myd.ExecuteScalar((CommandType)PayloadReader.ReadInt(7294), commandText);
						if (myd.Error != 0)
						{
							MySetError(myd.Error, myd.Exception);
						}

					}
					catch (System.Exception)
					{
						MySetError(PayloadReader.ReadInt(7298), StringResources.ReadString(30454));
					}
				}
				else
				{
					MySetError(myd.Error, myd.Exception);
				}
			}
			catch (System.Exception e)
			{
				MySetError(PayloadReader.ReadInt(7302), e.Message);
			}
			finally { myd.Dispose(); myd = null; }

			return resultStr;
		}

		/// <summary>
		/// Unlike the other tokenizing methods, this rewrites through BuildFlaggedQuery, which also
		/// inserts the application name.
		/// </summary>
		public int ExecuteNonQuery(string user_Cod, string dbConnString, string commandText, bool convertText = true)
		{
			ErrorCode = PayloadReader.ReadInt(7306);
			ErrorMessage = "";
			// This starting value is returned unchanged if the command never runs or throws.
			int iResultInt = PayloadReader.ReadInt(7310);
			IDataAccess myd = new CommandExecutor((LinkState)PayloadReader.ReadInt(7314));
			try
			{
				if (convertText)
				{
					commandText = BuildFlaggedQuery(user_Cod, commandText);
				}
				myd.ConnectionString = dbConnString;
				myd.BeginTransaction();
				if (myd.Error == 0)
				{
					myd.Open(PayloadReader.ReadInt(7318));
					try
					{
						iResultInt = myd.ExecuteNonQuery((CommandType)PayloadReader.ReadInt(7322), commandText);
						if (myd.Error != 0)
						{
							MySetError(myd.Error, myd.Exception);
						}

					}
					catch (System.Exception e)
					{
						MySetError(PayloadReader.ReadInt(7326), e.Message);
					}
				}
				else
				{
					MySetError(myd.Error, myd.Exception);
				}
			}
			catch (System.Exception e)
			{
				MySetError(PayloadReader.ReadInt(7330), e.Message);
			}
			finally { myd.Dispose(); myd = null; }

			return iResultInt;
		}

		/// <summary>
		/// Reports whether BeginTransaction succeeds on the connection string; the result starts
		/// from one stored value and is overwritten with other stored values on an executor error
		/// or an exception.
		/// </summary>
		public bool TryExecute(string user_Cod, string dbConnString, string commandText, bool convertText = true)
		{
			ErrorCode = PayloadReader.ReadInt(7334);
			ErrorMessage = "";
			bool resultBool = PayloadReader.ReadInt(7338) != 0;
			IDataAccess myd = new CommandExecutor((LinkState)PayloadReader.ReadInt(7342));
			try
			{
				if (convertText)
				{
					commandText = ReplaceTokens(user_Cod, commandText);
				}
				myd.ConnectionString = dbConnString;
				myd.BeginTransaction();
				if (myd.Error != 0)
				{
					resultBool = PayloadReader.ReadInt(7346) != 0;
					// The executor's message is stored with a resource-string prefix, unlike the
					// other methods, which store it as is.
					MySetError(myd.Error, StringResources.ReadString(30343) + myd.Exception);
				}
			}
			catch (System.Exception exe)
			{
				resultBool = PayloadReader.ReadInt(7350) != 0;
				MySetError(PayloadReader.ReadInt(7354), exe.Message);
			}
			finally { myd.Dispose(); myd = null; }

			return resultBool;
		}


		/// <summary>
		/// Sets code and message together so they always describe the same failure.
		/// </summary>
		private void MySetError(int myError, string myException)
		{
			ErrorCode = myError;
			ErrorMessage = myException;
		}

		~DatabaseGateway()
		{
		}
	}
}
