/*
 * Schema and insert for TItemDelete, a local table of item rows. Each row records approval,
 * authorization, a reason and comment, quantity, lot and location, plus the creating and approving
 * users. The create statement must run before the insert, and the insert names every column,
 * including id.
 */
namespace GarnoVio.Project.Sql
{
    public class TItemDelete_SQL
    {
        public TItemDelete_SQL()
        {

        }

        public static string TItemDeletePostHead
        {
            get
            {
                // IF NOT EXISTS leaves an existing table untouched, so changed columns reach only
                // new databases. SQLite takes affinity from the declared type name: the types
                // containing CHAR get TEXT, while BOOL and the quantity type get NUMERIC. The
                // declared lengths are not enforced, and the date columns keep whatever text is
                // bound.
                return @"CREATE TABLE IF NOT EXISTS TItemDelete (
                            id                                 INTEGER        NOT NULL PRIMARY KEY AUTOINCREMENT
                            ,code_item                         VACHAR(250)    NOT NULL DEFAULT('' )
                            ,spApproved                        BOOL           NOT NULL DEFAULT(0  )
                            ,iAuth                             VACHAR(8)      NOT NULL DEFAULT('' )
                            ,print                             BOOL           NOT NULL DEFAULT(0  )
                            ,status                            INT            NOT NULL DEFAULT(0  )
                            ,motive                            VACHAR(20)     NOT NULL DEFAULT('' )
                            ,comment                           VACHAR(200)    NOT NULL DEFAULT('' )
                            ,quantity                          FLAT(18,2)     NOT NULL DEFAULT(0  )
                            ,lote_item                         VACHAR(250)    NOT NULL DEFAULT('' )
                            ,location_item                     VACHAR(250)    NOT NULL DEFAULT('' )
                            ,user_approved                     VACHAR(20)     NOT NULL DEFAULT('' )
                            ,master_packaging_item             VACHAR(100)    NOT NULL DEFAULT('' )
                            ,app_version                       VACHAR(8)      NOT NULL DEFAULT('' )
                            ,date                              VACHAR(23)     NOT NULL DEFAULT('' )
                            ,user_created                      VACHAR(20)     NOT NULL DEFAULT('' )
                            ,date_created                      VACHAR(23)     NOT NULL DEFAULT('' )
                            );";
            }
        }

        public static string TItemInsert
        {
            get
            {
                // Every other column comes from the parameter with the same name. date and
                // date_created are stored as text, so their format is whatever the caller writes.
                // A parameter left unbound is NULL, which the NOT NULL columns reject, because
                // their defaults apply only to columns left out of the list.
                return @"INSERT INTO TItemDelete (	id
                                                    ,code_item
                                                    ,spApproved
                                                    ,iAuth
                                                    ,print
                                                    ,status
                                                    ,motive
                                                    ,comment
                                                    ,quantity
                                                    ,lote_item
                                                    ,location_item
                                                    ,user_approved
                                                    ,master_packaging_item
                                                    ,app_version
                                                    ,date
                                                    ,user_created
                                                    ,date_created
							                       ) VALUES (
                                                         @id
                                                        ,@code_item
                                                        ,@spApproved
                                                        ,@iAuth
                                                        ,@print
                                                        ,@status
                                                        ,@motive
                                                        ,@comment
                                                        ,@quantity
                                                        ,@lote_item
                                                        ,@location_item
                                                        ,@user_approved
                                                        ,@master_packaging_item
                                                        ,@app_version
                                                        ,@date
                                                        ,@user_created
                                                        ,@date_created);";
            }
        }
    }
}
