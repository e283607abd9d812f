/*
 * Runs category lookups against SQL Server on a background task and wraps the outcome in a
 * status-bearing DTO. Each method fills a stored query template by text replacement with
 * quote-doubled parameters and hands it to the base class's list or single-object reader. The base
 * class's IsOK, Error, Mensaje and StatusCode are read after the query to report a failed run.
 * Exceptions never escape the task; they are turned into status fields on the returned DTO.
 */
using System.Threading.Tasks;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    public class CategoryDAL : TBase_ExecScript_DAL
    {
        public CategoryDAL() { }

        /// <summary>
        /// Returns the category list; both filters are spliced into CategoryQuery.GetCategory
        /// rather than sent as parameters.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO,
          CategoryModel.Category>>
                GetCategory(string sKey, string boffice = "00000", string name = "")
        {
            // Built with the Task constructor, so the work stays unstarted until task.Start()
            // below; awaiting without that call would never finish.
            Task<TListGeneric_DTO<TInfoEstatus_DTO, CategoryModel.Category>>
                    task = new Task<TListGeneric_DTO<TInfoEstatus_DTO, CategoryModel.Category>>(() =>
                    {
                        // OK() runs before the query, and IsOK is checked after it, so each call
                        // reports on its own run.
                        OK();

                        TListGeneric_DTO<TInfoEstatus_DTO, CategoryModel.Category>
                                res = new TListGeneric_DTO<TInfoEstatus_DTO, CategoryModel.Category>();
                        try
                        {
                            string cnx = TFuncSP.GetCnx(sKey);
                            // Rewrites name by swapping one table string for another before
                            // substitution; a null name throws here and ends in the catch block.
                            name = name.Replace(StringTable.Get(16030), StringTable.Get(3519810));
                            // Doubling quotes keeps the value inside a SQL string literal, e.g.
                            // O'Hara becomes O''Hara, while the default 00000 passes unchanged; a
                            // null boffice stays null and Replace then removes its placeholder.
                            boffice = boffice?.Replace("'", "''");
                            string query = CategoryQuery.GetCategory;
                            query = query.Replace(StringTable.Get(3607250),name);
                            query = query.Replace(StringTable.Get(17516),  boffice);
                            res.Data =
                                Get_List_SqlServer<CategoryModel.Category>(cnx, query, NumberTable.Get(49982) != 0, NumberTable.Get(49986) != 0);
                            
                            // A non-OK state copies this object's Error, Mensaje and StatusCode
                            // into res.Info, while any rows read are still left in res.Data.
                            if (!IsOK)
                            {
                                res.Info.InfoEstatus(
                                    this.Error, this.Mensaje, this.StatusCode,
                                    (Package.TTypeError)(byte)NumberTable.Get(49990), "");
                            }
                        }
                        catch (System.Exception exc)
                        {
                            // One specific HResult gets a fixed status code, message and error
                            // number; every other exception is reported through
                            // InternalServerError.
                            if (exc.HResult == NumberTable.Get(49994))
                            {
                                res.Info.StatusCode = (System.Net.HttpStatusCode)NumberTable.Get(49998);
                                res.Info.Mensaje = StringTable.Get(68532);
                                res.Info.Error = NumberTable.Get(50002);
                            }
                            else
                            {
                                res.Info.InternalServerError(exc, NumberTable.Get(50006), "");
                            }
                        }

                        return res;
                    });
            // Starting here lets the caller await the returned task while the query runs on the
            // thread pool.
            task.Start();
            return task;
        }
        
        /// <summary>
        /// Same flow as GetCategory, but it fills TranGetCategoryDetail by id and reads a single
        /// CategoryDetail object.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO,
          CategoryModel.CategoryDetail>>
                GetCategoryDetail(string sKey, string boffice = "00000", string id="")
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, CategoryModel.CategoryDetail>>
                    task = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, CategoryModel.CategoryDetail>>(() =>
                    {
                        OK();

                        TClassGeneric_DTO<TInfoEstatus_DTO, CategoryModel.CategoryDetail>
                                res = new TClassGeneric_DTO<TInfoEstatus_DTO, CategoryModel.CategoryDetail>();
                        try
                        {
                            string cnx = TFuncSP.GetCnx(sKey);
                            // Unlike name in GetCategory, id is quote-doubled, and a null id
                            // removes its placeholder instead of throwing.
                            id = id?.Replace("'", "''");
                            boffice = boffice?.Replace("'", "''");
                            
                            string query = CategoryQuery.TranGetCategoryDetail;
                            query = query.Replace(StringTable.Get(3620895),id);
                            query = query.Replace(StringTable.Get(17516),  boffice);
                            // Get_Object_SqlServer fills one object instead of a list; the two
                            // flags come from NumberTable like the list call's.
                            res.Data =
                                Get_Object_SqlServer<CategoryModel.CategoryDetail>(cnx, query,
                                    NumberTable.Get(50010) != 0, NumberTable.Get(50014) != 0);
                            
                            if (!IsOK)
                            {
                                res.Info.InfoEstatus(
                                    this.Error, this.Mensaje, this.StatusCode,
                                    (Package.TTypeError)(byte)NumberTable.Get(50018), "");
                            }
                        }
                        catch (System.Exception exc)
                        {
                            // Mirrors the list method's handling but reads its own NumberTable
                            // entries for code, status and error, while sharing message 68532.
                            if (exc.HResult == NumberTable.Get(50022))
                            {
                                res.Info.StatusCode = (System.Net.HttpStatusCode)NumberTable.Get(50026);
                                res.Info.Mensaje = StringTable.Get(68532);
                                res.Info.Error = NumberTable.Get(50030);
                            }
                            else
                            {
                                res.Info.InternalServerError(exc, NumberTable.Get(50034), "");
                            }
                        }

                        return res;
                    });
            task.Start();
            return task;
        }

        ~CategoryDAL() { }
    }
}
