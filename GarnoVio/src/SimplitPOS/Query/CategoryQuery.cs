/*
 * Holds SQL text for reading a company's active item categories and a paged, searchable product
 * list with price and tax. Each property returns a fixed string whose positional placeholders,
 * such as {0}, must be filled in before it is run.
 */
using System.Linq;

namespace GarnoVio.SimplitPOS.Query
{
  public static class CategoryQuery
    {
        /// <summary>
        /// {0} is the company id and is written without quotes, so it must be numeric text. Only
        /// categories with is_active='S' are returned.
        /// </summary>
        public static string GetCategory => @"SELECT item_category,description FROM SA_ITEM_CATEGORY WHERE company_id ={0} and is_active='S'";
    
        /// <summary>
        /// Placeholders are {0} company id (used in several places), {1} price list, {2} search
        /// text, {3} page size and {4} rows skipped; for example {3}=20 and {4}=40 returns rows
        /// 41–60. The quote-plus-quote pieces concatenate into RTRIM(LTRIM('{2}')). Blank search
        /// text drops the name/code filter. When an item has no SA_ITEM_TAX row, TAX_ID comes from
        /// the company tax subquery, and tax_rate is divided by 100 to give a fraction.
        /// </summary>
        public static string TranGetCategoryDetail => @"SELECT  a.item_id as Codigo_Producto,RTRIM(LTRIM(a.item_name)) as Descripción_Producto, c.price as Precio_Producto
        ,iif(d.tax_id is null, (SELECT top 1 f.tax_id from SA_COMPANY_TAX as e, TA_TAX_RATE g where f.tax_type=e.tax_type and f.tax_relation='IN' and f.is_active='S' and e.tax_id=g.tax_type_ve and g.is_active='S' and g.effective_date <= getdate() and g.expire_date >= getdate() and e.company_id={0}),d.tax_id) as TAX_ID,d.tax_rate/100 as 'tax_rate'
        ,a.default_quantity as Cantidad,c.price_list_id
        FROM SA_ITEM a INNER JOIN Sa_ItemPrice c ON(a.item_id=c.item_id AND a.company_id=c.company_id) 
                    left JOIN SA_ITEM_TAX d on (a.item_id=d.item_id and a.company_id=d.company_id)
                    WHERE a.company_id={0} and item_category in (SELECT item_category FROM SA_ITEM_CATEGORY WHERE company_id={0} and is_active='S') and c.price_list_id={1} and c.is_active='S' and (getdate() BETWEEN a.effective_date AND a.expire_date )  
                     and ('{2}' IS NULL OR RTRIM(LTRIM("+"'{2}'"+@") ) = '' OR ( a.item_name LIKE '%'+RTRIM(LTRIM("+"'{2}'"+@")) +'%' OR a.item_id   LIKE '%'+RTRIM(LTRIM("+"'{2}'"+@"))+'%' ))  
                     and (a.item_name not like '%zz%')
                      and (a.item_id!='COMANDA')
                    AND a.is_active='S' ORDER BY a.search_position,a.index_level,a.item_id,a.item_name OFFSET {4} ROWS FETCH NEXT {3} ROWS ONLY";

        
    }
}
