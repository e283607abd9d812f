/*
 * Holds SQL for a terminal's cash-box turns: finding the open turn or one by seed, opening and
 * updating a turn, reading a company setting, and checking for other unclosed turns. Lookups use
 * positional placeholders. The post and put commands pass fourteen named @ parameters positionally
 * to their procedures, so values must be bound under those names and the order must match the
 * procedures' parameters.
 */
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
    public static class TurnQuery
    {
        #region get
        /// <summary>
        /// Finds the turn with status 'W' for company {0}, terminal {1} (bare, so numeric) and user
        /// {2}. profile_id is always the constant 1.
        /// </summary>
        public static string GetCashBoxTurn => @"SELECT terminal_id,session_id,company_id,user_id,datetime_open,is_active,date_open,date_close,turn_id,terminal_name,amount_supplied,amount_extracts,amount_close
		                                        ,'profile_id'=1
		                                        FROM TA_TURN 
		                                        WHERE company_id={0} and terminal_id={1} and user_id='{2}' and tran_status_turn='W'";

        /// <summary>
        /// Finds a turn by seed {3} whatever its status, with the terminal quoted.
        /// </summary>
        public static string GetCashBoxTurnMin => @"SELECT terminal_id,session_id,company_id,user_id,datetime_open,is_active,date_open,date_close,turn_id,terminal_name,amount_supplied,amount_extracts,amount_close
		                                            ,'profile_id'=1
		                                            FROM TA_TURN 
		                                            WHERE company_id={0} and terminal_id='{1}' and user_id='{2}' and seed='{3}'";

        /// <summary>
        /// Uses the same filter as GetCashBoxTurnMin, but profile_id comes from SA_USER_TERMINAL,
        /// so a user without a terminal assignment yields no row.
        /// </summary>
        public static string GetCashBoxTurnMin2 => @"SELECT TA_TURN.terminal_id,TA_TURN.session_id,TA_TURN.company_id,TA_TURN.user_id,TA_TURN.datetime_open,TA_TURN.is_active,TA_TURN.date_open,TA_TURN.date_close,TA_TURN.turn_id,TA_TURN.terminal_name,TA_TURN.amount_supplied,TA_TURN.amount_extracts,TA_TURN.amount_close,SA_USER_TERMINAL.profile_id
	                                            FROM TA_TURN inner join SA_USER_TERMINAL ON TA_TURN.company_id=SA_USER_TERMINAL.company_id and TA_TURN.user_id=SA_USER_TERMINAL.user_id and TA_TURN.terminal_id=SA_USER_TERMINAL.terminal_id
	                                            WHERE TA_TURN.company_id={0} and TA_TURN.terminal_id='{1}' and TA_TURN.user_id='{2}' and TA_TURN.seed='{3}'";

        public static string PostCashBoxTurn => @"EXEC [dbo].[sp_turn_tran_post] @Company_Id,@Terminal_ID,@Session_ID,@User_ID,@Seed,@Tran_Status_Turn,@Is_Active,@Tran_ID,@Document_ID,@Date_Open,@Amount_Supplied,@Profile_ID,@Terminal_Name,@Machine_Name";
        public static string PutCashBoxTurn => @"EXEC [dbo].[Sp_turn_tran_put] @Company_Id,@Terminal_ID,@Session_ID,@User_ID,@Seed,@Tran_Status_Turn,@Is_Active,@Tran_ID,@Document_ID,@Date_Open,@Amount_Supplied,@Profile_ID,@Terminal_Name,@Machine_Name";

        /// <summary>
        /// {0} is the company and {1} the setting key, both bare.
        /// </summary>
        public static string GetTurnCompany => @"SELECT * FROM TA_SETTING WHERE company_id={0} and settingkey_id={1}";

        /// <summary>
        /// Returns one row per other session (excluding {1}) of the terminal and user whose status
        /// is not 'C'. An empty result means there is no other unclosed turn.
        /// </summary>
        public static string GetCashBoxTurnPast => @"SELECT 1 FROM TA_TURN WHERE company_id={0} and session_id!={1} and terminal_id='{2}' and user_id='{3}' and tran_status_turn!='C'";

        /// <summary>
        /// Reads user_open for session {0} in company {1}.
        /// </summary>
        public static string GetOpenTurnUser => @"select user_open from TA_TURN WHERE session_id={0} and company_id={1}";
        #endregion
    }
}
