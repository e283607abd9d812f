/*
 * TPurchase_SQL is partial; these members hold the insert text for a purchase order: one header,
 * its item lines, lot rows and a footer of totals and payment amounts. Each statement takes named
 * parameters that match the columns it lists, in the same order. None of them fills its own keys:
 * DocNum, BaseLine and BaseDocNum come from the caller, so keeping header, items, lots and footer
 * consistent is up to the caller. Only the header insert skips conflicts; the others raise an
 * error.
 */
namespace GarnoVio.Project.Sql
{
    public partial class TPurchase_SQL
    {
        /// <summary>
        /// Inserts one purchase order header. INSERT OR IGNORE makes SQLite skip the row silently,
        /// with no exception, when it would break a UNIQUE, PRIMARY KEY, NOT NULL or CHECK
        /// constraint of TPurchaseOrderHeader. In that case any row already stored stays, and the
        /// caller learns of the skip only from a change count of zero.
        /// </summary>
        public static string PostPurchaseHeader
        {
            get
            {
                // The -- markers are SQL line comments that run to the end of their line, so the
                // statement depends on its line breaks. Joined into one line, everything after the
                // first marker would be commented out. Columns and values pair by position, so a
                // new column needs its parameter at the same place in VALUES. The router column is
                // filled from @Router.
                return @" 
                     insert or IGNORE into TPurchaseOrderHeader (
                                                                 CreateDate             --0
                                                                ,DocDueDate
                                                                ,DocDate
                                                                ,CurSource
                                                                ,Printed
                                                                ,DocStatus
                                                                ,Modifier               --2
                                                                ,DocEntry
                                                                ,Series                 --5
                                                                ,SeriesName
                                                                ,CardCode               --8
                                                                ,NumOrderWoo            --9
                                                                ,CardName
                                                                ,TransType
                                                                ,Creator
                                                                ,Closed
                                                                ,DocTotal
                                                                ,NroOrder               --10
                                                                ,CardId                 -- 
                                                                ,ObjectCode
                                                                ,DimCode
                                                                ,Comments
                                                                ,router                 --18
                                                                ,Details                --24
                                                                ,Status                 -- 
                                                                ,VatPercent
                                                                ,BeforeDiscountDollar
                                                                ,NumOrderCla
                                                                ,UnitePickUpId          --27
                                                                ,UnitePickUpDescrip
                                                                ,EmployePickingUpCode
                                                                ,EmployePickingUpDescrip
                                                                ,Closered               --31
                                                                ,spIdZinli
                                                                ,ddeCommentTC1           --33
                                                                ,srvFavorite             --34
                                                                ,Discount                --35
                                                                ,GroupPriceList          --36
                                                                ,GroupPriceListName      --37

                                                            ) Values(
                                                                         @CreateDate           --0
                                                                        ,@DocDueDate           
                                                                        ,@DocDate              
                                                                        ,@CurSource            
                                                                        ,@Printed              
                                                                        ,@DocStatus   
                                                                        ,@Modifier             --
                                                                        ,@DocEntry             
                                                                        ,@Series    --
                                                                        ,@SeriesName
                                                                        ,@CardCode             
                                                                        ,@NumOrderWoo
                                                                        ,@CardName             
                                                                        ,@TransType
                                                                        ,@Creator
                                                                        ,@Closed
                                                                        ,@DocTotal             
                                                                        ,@NroOrder
                                                                        ,@CardId 
                                                                        ,@ObjectCode           
                                                                        ,@DimCode
                                                                        ,@Comments             
                                                                        ,@Router
                                                                        ,@Details
                                                                        ,@Status 
                                                                        ,@VatPercent
                                                                        ,@BeforeDiscountDollar 
                                                                        ,@NumOrderCla 
                                                                        ,@UnitePickUpId         
                                                                        ,@UnitePickUpDescrip 
                                                                        ,@EmployePickingUpCode 
                                                                        ,@EmployePickingUpDescrip     
                                                                        ,@Closered             
                                                                        ,@spIdZinli    
                                                                        ,@ddeCommentTC1
                                                                        ,@srvFavorite
                                                                        ,@Discount
                                                                        ,@GroupPriceList
                                                                        ,@GroupPriceListName  );";
            }
        }

        /// <summary>
        /// Inserts one lot row with lot, quantity, expiry, stock and location for an item code.
        /// DocNum and BaseLine are stored exactly as bound; no lookup resolves them and nothing in
        /// the statement checks them against TPurchaseOrderItems.
        /// </summary>
        public static string PostPurchaseItemLot
        {
            get
            {
                // There is no OR IGNORE, so a constraint conflict makes this insert fail with an
                // error instead of being skipped as the header would be.
                return @"	INSERT INTO TPurchaseOrderItemLot	 (      DocNum            
		                                                                ,BaseLine          
		                                                                ,ItLot
		                                                                ,ItQuantity	      
                                                                        ,ExpirationDate   
		                                                                ,ItemCode          
                                                                        ,Stock
                                                                        ,ItLocation
                                                                        ,IdMasterdataItemMw
                                                                        ,MasterDataItemExpMw
                                                                        ,MasterDataItemTxCode
                                                                        ,MasterDataItemTxName
                                                                        ,SpMasterDataPOS
				 
                                                            )  Values(	     @DocNum
                                                                            ,@BaseLine     
                                                                            ,@ItLot
                                                                            ,@ItQuantity	 
                                                                            ,@ExpirationDate 
                                                                            ,@ItemCode     
                                                                            ,@Stock        
                                                                            ,@ItLocation                    
                                                                            ,@IdMasterdataItemMw
                                                                            ,@MasterDataItemExpMw
                                                                            ,@MasterDataItemTxCode
                                                                            ,@MasterDataItemTxName
                                                                            ,@SpMasterDataPOS   
                                                            );";
            }
        }

        /// <summary>
        /// Inserts one order line. Price and Total are stored exactly as bound, and Total is not
        /// computed from Quantity and Price here, so the caller must work it out.
        /// </summary>
        public static string PostPurchaseItem
        {
            get
            {
                // DocNum and BaseLine come from the caller, as in the lot insert. A conflict
                // raises an error here, unlike the header insert, which ignores it.
                return @"	INSERT INTO TPurchaseOrderItems	(	 DocNum
                                                                ,BaseLine
                                                                ,ItemCode
                                                                ,ItemDescription
                                                                ,Quantity
                                                                ,Brand
                                                                ,Price
                                                                ,Total
                                                                ,BaseQty
                                                                ,QuantityTR
                                                                ,UnitMsr
                                                                ,QuantitySended
                                                                ,QuantityCashback
                                                                ,IdMasterDataItemMw
                                                                ,MasterDataItemTxCode
                                                                ,MasterDataItemTxName
                                                                ,MasterDataItemMLTxCode
                                                                ,MasterDataItemMLTxName
                                                            )  Values(   @DocNum
                                                                        ,@BaseLine
                                                                        ,@ItemCode
                                                                        ,@ItemDescription
                                                                        ,@Quantity
                                                                        ,@Brand
                                                                        ,@Price
                                                                        ,@Total
                                                                        ,@BaseQty
                                                                        ,@QuantityTR
                                                                        ,@UnitMsr 
                                                                        ,@QuantitySended
                                                                        ,@QuantityCashback
                                                                        ,@IdMasterDataItemMw
                                                                        ,@MasterDataItemTxCode
                                                                        ,@MasterDataItemTxName
                                                                        ,@MasterDataItemMLTxCode  
                                                                        ,@MasterDataItemMLTxName 
                                                           ); ";
            }
        }

        /// <summary>
        /// Inserts the order footer: tax fields, line and item counts, subtotal and the amount for
        /// each payment field. The statement neither sums these values nor compares them with the
        /// item rows, so any agreement between footer totals and stored lines is up to the caller.
        /// </summary>
        public static string PostPurchaseFooter
        {
            get
            {
                // DocNum and BaseDocNum are both caller values with no lookup. Each insert commits
                // on its own unless the caller wraps the set in a transaction. Without one, a
                // footer that fails leaves the header, items and lots already stored.
                return @" INSERT INTO TPurchaseFooter (   DocNum
                                                        ,APPLIEDTAX
                                                        ,INSTAPP
                                                        ,SAT_CODE_NUMERACION
                                                        ,SAT_SERIE
                                                        ,Lines
                                                        ,ItemCount
                                                        ,ITBIS
                                                        ,SubTotal
                                                        ,Cash
                                                        ,CashBs
                                                        ,TotalPoints
                                                        ,nroPos
                                                        ,CardSwipeDollar
                                                        ,NroBanc
                                                        ,bolivarPos
                                                        ,SmsShared
                                                        ,Zelle
                                                        ,ExonerationDollar
                                                        ,ExonerationBolivar
                                                        ,OthersDiscountDollar
                                                        ,OthersDiscountBolivar
                                                        ,SpGrupoClienteCorresponde
                                                        ,BaseDocNum
                                                        ,DocDate
                                                        ) VALUES (	
  														 @DocNum
                                                        ,@APPLIEDTAX
                                                        ,@INSTAPP
                                                        ,@SAT_CODE_NUMERACION
                                                        ,@SAT_SERIE
                                                        ,@Lines
                                                        ,@ItemCount
                                                        ,@ITBIS
                                                        ,@SubTotal
                                                        ,@Cash
                                                        ,@CashBs
                                                        ,@TotalPoints
                                                        ,@nroPos
                                                        ,@CardSwipeDollar
                                                        ,@NroBanc
                                                        ,@bolivarPos
                                                        ,@SmsShared
                                                        ,@Zelle
                                                        ,@ExonerationDollar
                                                        ,@ExonerationBolivar
                                                        ,@OthersDiscountDollar
                                                        ,@OthersDiscountBolivar
                                                        ,@SpGrupoClienteCorresponde
                                                        ,@BaseDocNum
                                                        ,@DocDate
                                                    ); ";
            }
        }
    }
}
