/*
 * SQL text for the local promotions store: a header table with item and footer tables that point
 * back to it, one insert for each table, and two reads of active headers by today's date. Items
 * and footers reach their header through id_head, which their inserts look up from the header's
 * UniqueID. Because of that lookup, a header must be posted before its items and footer. Each
 * property only returns text; the caller binds the @ parameters and runs the statement.
 */
namespace GarnoVio.Project.Sql
{
    public class Promotions_SQL
    {
        public Promotions_SQL()
        {

        }

        /// <summary>
        /// Three CREATE TABLE IF NOT EXISTS statements in one string, so the text needs an executor
        /// that runs every statement and not only the first. Running it again leaves existing
        /// tables as they are, so a column added here never reaches a database that already has the
        /// table. SQLite does not enforce the NVARCHAR lengths, and it stores the BOOL and DATETIME
        /// columns with numeric affinity.
        /// </summary>
        public static string Promotions_CreateTablesSQL
        {
            get
            {
                // In TPromotionsItems and TPromotionsFooter, id_head is declared as nullable
                // NVARCHAR. The insert subqueries store the header's integer Id in it, and it
                // stays NULL when no header matches.
                return @"CREATE TABLE IF NOT EXISTS TPromotionsHeader (
                                     Id			       INTEGER        NOT NULL PRIMARY KEY AUTOINCREMENT	
                                    ,UniqueID          NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,datePost	       DATETIME          NULL
                                    ,dateStar          DATETIME          NULL
                                    ,dateEnd           DATETIME          NULL
                                    ,codePromotion     NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,description       NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,detail            NVARCHAR(300)	 NOT NULL DEFAULT('')
                                    ,quantity          FLOAT             NOT NULL DEFAULT(0)
                                    ,unitQuantity      INT               NOT NULL DEFAULT(0)
                                    ,categories        INT               NOT NULL DEFAULT(0)
                                    ,systemID          INT               NOT NULL DEFAULT(0)
                                    ,unitDescription   NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,assignmentCode    NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,assigneeCodes     NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,assigneeCode      NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,isActive          BOOL              NOT NULL DEFAULT(0)
                                    ,isIncludes        VARCHAR(15)	     NOT NULL DEFAULT('')
                                    ,isExistence       INT	             NOT NULL DEFAULT(0)
                                    ,baseUnit          INT               NOT NULL DEFAULT(0)
                                    ,isExceedLimit     INT               NOT NULL DEFAULT(0)
                                    ,allowModify       INT               NOT NULL DEFAULT(0)
                                    ,isExpired         INT               NOT NULL DEFAULT(0)
                                    ,expirationDate    DATETIME          NULL 
                                    ,isCumulative      INT               NOT NULL DEFAULT(0)
                                    ,isEdit            INT               NOT NULL DEFAULT(0)
                                    ,timeCreation      DATETIME          NULL 
                                    ,status            INT               NOT NULL DEFAULT(0)
                                    ,converted         INT               NOT NULL DEFAULT(0)
                                    ,promotionId       INT               NOT NULL DEFAULT(0)
                                    ,isExpression      INT               NOT NULL DEFAULT(0)
                                    ,isBreakRule       INT               NOT NULL DEFAULT(0)
                                    ,limitType         INT               NOT NULL DEFAULT(0)
                                    ,discountApp       INT               NOT NULL DEFAULT(0)
                                    ,cashbackApp       INT               NOT NULL DEFAULT(0)
                                    ,IsFix             INT               NOT NULL DEFAULT(0)  );

                            CREATE TABLE IF NOT EXISTS TPromotionsItems(
                                     Id                INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT  
                                    ,UniqueID          NVARCHAR(100)	 NOT NULL DEFAULT('')
	                                ,assignee	       NVARCHAR(100)     NULL
                                    ,assigneeType      NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,container         NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,containerType     NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,assignmentCode    NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,codeOrigin        NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,classOrigin       NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,isOrigin          INT               NOT NULL DEFAULT(0)
                                    ,id_head           NVARCHAR(100)     NULL
                                    ,applyAutomatic    INT               NOT NULL DEFAULT(0) );

                            CREATE TABLE IF NOT EXISTS TPromotionsFooter(
                                     Id                INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT  
                                    ,UniqueID          NVARCHAR(100)	 NOT NULL DEFAULT('')
	                                ,promotionCodeStar NVARCHAR(100)	 NOT NULL DEFAULT('')
	                                ,promotionCodeEnd  NVARCHAR(100)	 NOT NULL DEFAULT('')
	                                ,assignmentCodeStar NVARCHAR(100)	 NOT NULL DEFAULT('')
                                    ,condition         INT               NOT NULL DEFAULT(0) 
                                    ,id_head           NVARCHAR(100)     NULL );
            " ;
            }
        }



        /// <summary>
        /// Inserts one header row. Every column except datePost comes from the parameter with the
        /// same name, so each @ name must be bound. In SQLite an unbound parameter is NULL, and a
        /// NULL fails any NOT NULL column here. The DEFAULT values only apply when a column is left
        /// out of the list.
        /// </summary>
        public static string Promotions_PostHeaderSQL
        {
            get
            {
                // datePost is set by SQLite's date(), which gives the current UTC date as
                // YYYY-MM-DD text, not the caller's clock. Id is left out so AUTOINCREMENT assigns
                // it. UniqueID has no unique constraint in the schema, so posting the same
                // promotion twice stores two headers.
                return @" INSERT INTO TPromotionsHeader( UniqueID 
                                                        ,datePost	       
                                                        ,dateStar          
                                                        ,dateEnd           
                                                        ,codePromotion     
                                                        ,description       
                                                        ,detail            
                                                        ,quantity          
                                                        ,unitQuantity      
                                                        ,categories        
                                                        ,systemID          
                                                        ,unitDescription   
                                                        ,assignmentCode    
                                                        ,assigneeCodes     
                                                        ,assigneeCode      
                                                        ,isActive          
                                                        ,isIncludes        
                                                        ,isExistence       
                                                        ,baseUnit          
                                                        ,isExceedLimit     
                                                        ,allowModify 
                                                        ,isExpired
                                                        ,expirationDate
                                                        ,isCumulative
                                                        ,isEdit
                                                        ,timeCreation
                                                        ,status
                                                        ,converted
                                                        ,promotionId
                                                        ,isExpression
                                                        ,isBreakRule
                                                        ,limitType
                                                        ,discountApp
                                                        ,cashbackApp
                                                        ,IsFix  ) VALUES (
                                                          @UniqueID
                                                        , date()
                                                        ,@dateStar   
                                                        ,@dateEnd           
                                                        ,@codePromotion     
                                                        ,@description       
                                                        ,@detail            
                                                        ,@quantity          
                                                        ,@unitQuantity      
                                                        ,@categories        
                                                        ,@systemID          
                                                        ,@unitDescription   
                                                        ,@assignmentCode    
                                                        ,@assigneeCodes     
                                                        ,@assigneeCode      
                                                        ,@isActive          
                                                        ,@isIncludes        
                                                        ,@isExistence       
                                                        ,@baseUnit          
                                                        ,@isExceedLimit     
                                                        ,@allowModify 
                                                        ,@isExpired      
                                                        ,@expirationDate 
                                                        ,@isCumulative   
                                                        ,@isEdit         
                                                        ,@timeCreation   
                                                        ,@status         
                                                        ,@converted      
                                                        ,@promotionId    
                                                        ,@isExpression    
                                                        ,@isBreakRule    
                                                        ,@limitType    
                                                        ,@discountApp    
                                                        ,@cashbackApp    
                                                        ,@IsFix       );";
            }
        }

        public static string Promotions_PostItemSQL
        {
            get
            {
                // The scalar subquery returns NULL when no header has that UniqueID, so the item
                // is still stored but has no link. An item posted before its header therefore
                // never gets one. If several headers share the UniqueID, SQLite uses the first row
                // the subquery yields.
                return @"INSERT INTO TPromotionsItems(  UniqueID
                                                        ,assignee	
                                                        ,assigneeType
                                                        ,container
                                                        ,containerType
                                                        ,assignmentCode
                                                        ,codeOrigin
                                                        ,classOrigin
                                                        ,isOrigin 
                                                        ,applyAutomatic 
                                                        ,id_head) VALUES(  
                                                          @UniqueID
                                                        ,@assignee	
                                                        ,@assigneeType
                                                        ,@container
                                                        ,@containerType
                                                        ,@assignmentCode
                                                        ,@codeOrigin
                                                        ,@classOrigin
                                                        ,@isOrigin
                                                        ,@applyAutomatic   
                                                        ,(Select Id from TPromotionsHeader Where UniqueID = @UniqueIDHead));  ";
            }
        }

        public static string Promotions_PostFooterSQL
        {
            get
            {
                // id_head is NULL if the header does not exist yet, and it takes the first match
                // when UniqueID repeats. condition is stored exactly as bound.
                return @"INSERT INTO TPromotionsFooter(  UniqueID
                                                        ,promotionCodeStar
                                                        ,promotionCodeEnd
                                                        ,assignmentCodeStar 
                                                        ,condition
                                                        ,id_head) VALUES(  
                                                          @UniqueID
                                                        ,@promotionCodeStar
                                                        ,@promotionCodeEnd
                                                        ,@assignmentCodeStar
                                                        ,@condition
                                                        ,(Select Id from TPromotionsHeader Where UniqueID = @UniqueIDHead) );  ";
            }
        }


        /// <summary>
        /// Returns full header rows for active promotions (isActive = 1) whose date range contains
        /// today, with both ends inclusive. Today is date(), the UTC date as YYYY-MM-DD text. A
        /// NULL dateStar or dateEnd makes the comparison NULL, so that row drops out.
        /// </summary>
        public static string Promotions_GetSQL
        {
            get
            {
                // When the bounds are stored as text, the comparison is textual, so they must use
                // the same YYYY-MM-DD form as date(). A value with a time part sorts after the
                // bare date of its day. So a dateStar of today with a time is not yet reached,
                // while a dateEnd of today with a time still matches.
                return @"  
                            Select   *
                            from TPromotionsHeader H
                            Where date() <= H.dateEnd
                                and date() >= H.dateStar
                                and H.isActive = 1 ;    ";
            }
        }


        /// <summary>
        /// Returns active headers whose dateEnd is exactly today's UTC date, and it does not look
        /// at dateStar.
        /// </summary>
        public static string Promotions_GetFilterSDateSQL
        {
            get
            {
                // The match is an equality, so a dateEnd stored with a time part, or in a format
                // other than YYYY-MM-DD, never matches date().
                return @"  
                            Select   *
                            from TPromotionsHeader H
                            Where date() = H.dateEnd
                                and H.isActive = 1 ;    ";
            }
        }

    }
}
