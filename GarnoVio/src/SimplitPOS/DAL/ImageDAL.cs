/*
 * Stores, deletes and bulk-loads image references for items, categories and payment methods in SQL
 * Server, and reads image-related rows and web image suggestions. Each public async method resets
 * the inherited status with OK(), then works inside Task.Run: it resolves a connection string from
 * the key, fills placeholders in an ImageQuery template, calls a base-class data helper and copies
 * the inherited Error, Mensaje or MensajeDev and StatusCode into the returned DTO when IsOK is
 * false. Single-image posts write the decoded Base64 picture under the executable's folder and
 * store the encrypted relative path, and an empty Base64 string deletes the record instead.
 * PostMassive runs the four synchronous folder imports one after another, and they all write
 * problem lines to one shared timestamped log file. Exceptions raised inside each method's try
 * block become DTO statuses instead of propagating.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CalvoTia.Config;
using GarnoVio.Package;
using GarnoVio.Package.Api;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.UTIL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Util;
using Message = CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// The Get_*_SqlServer and Tran_Exec_SqlServer helpers and the IsOK, Error, Mensaje, MensajeDev
    /// and StatusCode flags are inherited from TBase_ExecScript_DAL, so each IsOK check reads
    /// whatever the latest helper call on this instance left behind.
    /// </summary>
    public class ImageDAL : TBase_ExecScript_DAL
    {
        public ImageDAL()
        {

        }
        /// <summary>
        /// Reads one ImageModel.Indicator with the GetIndicatorsImages query for the given
        /// back-office code, which is "00000" when the caller passes none.
        /// </summary>
        public async Task<TClassGeneric_DTO<TInfoEstatus_DTO, ImageModel.Indicator>> GetIndicatorImage(string sKey, string boffice = "00000")
        {
            // Resets the inherited status so that the IsOK check after the query reflects only
            // this call.
            OK();

            return await Task.Run(() =>
            {
                TClassGeneric_DTO<TInfoEstatus_DTO, ImageModel.Indicator> oDtoResult = new TClassGeneric_DTO<TInfoEstatus_DTO, ImageModel.Indicator>();

                try
                {
                    string sSQL = ImageQuery.GetIndicatorsImages;
                    // The {BOFFICE} token is replaced textually, so the code becomes part of the
                    // SQL string and is not sent as a parameter.
                    sSQL = sSQL.Replace("{BOFFICE}", boffice);

                    string sCnx = TFuncSP.GetCnx(sKey);
 

                    // When the read fails, the base-class Error, Mensaje and StatusCode are copied
                    // into Info next to whatever the helper returned.
                    oDtoResult.Data = Get_Object_SqlServer<ImageModel.Indicator>(sCnx, sSQL);
                    if (!IsOK)
                        oDtoResult.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.MessageButton);
    
                }
                catch (Exception ex)
                {
                    // Exceptions with this HResult are reported as UnprocessableEntity with the
                    // database-connection message and error 888002. Any other exception goes
                    // through InternalServerError with code 990000. Most methods below use the
                    // same split.
                    if (ex.HResult == -2147467259)
                    {
                        oDtoResult.Info.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        oDtoResult.Info.Mensaje = Message.Message.Serv_ErrorConnectionDB();
                        oDtoResult.Info.Error = 888002;
                    }
                    else
                    {
                        oDtoResult.Info.InternalServerError(ex, 990000);
                    }
                }

                return oDtoResult;
            });
        }
        /// <summary>
        /// Saves or deletes an item image whose kind comes from oDto.type. A type of 0 selects the
        /// product subfolder, 1 selects the service subfolder, and any other value keeps the base
        /// image folder. An empty imageB64 deletes the database record. Otherwise the picture is
        /// written to disk and its encrypted relative path is stored. Success is reported through
        /// Created with a message in the requested language.
        /// </summary>
        public async Task<TInfoEstatus_DTO> PostImage(string sKey, ImageModel.PostImage oDto, string lang = "ES")
        {
            OK();

            return await Task.Run(() =>
            {
                TInfoEstatus_DTO oDtoResult = new TInfoEstatus_DTO();

                try
                {

                    int iPort = new GeneralConfig().GetPort();
                    // The executable's folder is the root under which the relative image path is
                    // written. Only the relative part goes into the database.
                    string sFile = Process.GetCurrentProcess().MainModule.FileName;
                    string rootPath = Path.GetDirectoryName(sFile);
                    string sCnx = TFuncSP.GetCnx(sKey);

                    string sSaveFile = GarnoVioInformationLocal.RutaSimplitPOSImage;

                    switch (oDto.type)
                    {
                        case 0:
                            sSaveFile = sSaveFile + GarnoVioInformationLocal.RutaSimplitPOSImageMassiveProd;
                            break;
                        case 1:
                            sSaveFile = sSaveFile + GarnoVioInformationLocal.RutaSimplitPOSImageMassiveServ;
                            break;
                        default:
                            break;
                    }

                    // The relative folder path is checked and created before the file name is
                    // appended. This also happens when the request turns out to be a delete.
                    TFuncSP.CheckAndCreateIfNotExistPatth(sSaveFile, true);

                    // Builds the relative file path from the id and the configured extension. For
                    // example, id "A12" gives the folder, then "/A12", then ExtensionImg.
                    sSaveFile = sSaveFile + "/" + oDto.id + GarnoVioInformationLocal.ExtensionImg;

                    if (THelperValidate.TIsNullOrEmpty(oDto.imageB64))
                    {
                        // The {Id} token becomes the {0} placeholder, which is matched to oDto.id
                        // in the argument array. {Type} is written into the text as the number.
                        string sSql = ImageQuery.TDeleteImage;
                        sSql = sSql.Replace("{Id}", "{0}");
                        sSql = sSql.Replace("{Type}", oDto.type.ToString());

                        Tran_Exec_SqlServer(sCnx, sSql, new object[] { oDto.id });
                        if (!IsOK)
                            oDtoResult.InfoEstatus(Error, MensajeDev, System.Net.HttpStatusCode.UnprocessableEntity, TTypeError.MessageButton);
                        else
                            oDtoResult.Created(Message.Message.Ima_SuccesDelete(lang));
                    }
                    else
                    {
                        // The id must equal its own file-name part, so ids that contain directory
                        // separators are rejected before anything is written. The save helper runs
                        // only after that check passes, and the insert runs only when the helper
                        // returns true.
                        if (Path.GetFileName(oDto.id) == oDto.id && THelperBase64.TBase64ToSaveImage(oDto.imageB64, rootPath + sSaveFile))
                        {
                            string sSql = ImageQuery.TPostImage;
                            sSql = sSql.Replace("{Id}", "{0}");
                            sSql = sSql.Replace("{Type}", oDto.type.ToString());
                            // The stored value is the encrypted relative path, not the image
                            // bytes. The file on disk sits at rootPath followed by this value once
                            // it is decrypted.
                            sSql = sSql.Replace("{Image}", THelper_Encrypt_Compress.TEncrypt(sSaveFile));

                            Tran_Exec_SqlServer(sCnx, sSql, new object[] { oDto.id });
                            if (!IsOK)
                                oDtoResult.InfoEstatus(Error, MensajeDev, System.Net.HttpStatusCode.UnprocessableEntity, TTypeError.MessageButton);
                            else
                                oDtoResult.Created(Message.Message.Ima_SuccesLoad(lang));
                        }
                        else
                        {
                            // A rejected id and a failed save both end here and are reported as a
                            // bad image format with error 888002.
                            oDtoResult.Mensaje = Message.Message.Ima_ErrorBadFormat(lang);
                            oDtoResult.Error = 888002;
                            oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        }
                    }
                }
                catch (Exception ex)
                {
                    oDtoResult.InternalServerError(ex, 990000);
                }
 
                return oDtoResult;
            });
        }
        /// <summary>
        /// Category variant of PostImage. It accepts only an id that is numeric under the
        /// configured culture, saves into the category subfolder, and writes the id straight into
        /// the SQL text with no parameter array. Its messages are fixed Spanish strings instead of
        /// language-dependent ones.
        /// </summary>
        public async Task<TInfoEstatus_DTO> PostImageCategory(string sKey, ImageModel.PostImage oDto, string LANG = "ES")
        {
            OK();

            return await Task.Run(() =>
            {
                TInfoEstatus_DTO oDtoResult = new TInfoEstatus_DTO();

                try
                {
                    // Returning here ends the task with error 888003 before any path or connection
                    // work is done.
                    if (!THelperValidate.TIsNumeric(oDto.id, GarnoVioInformationLocal.CultureInfoConf))
                    {
                        oDtoResult.Mensaje = "El parámeto id no es numerico";
                        oDtoResult.Error = 888003;
                        oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        return oDtoResult;
                    }

                    int iPort = new GeneralConfig().GetPort();
                    string sFile = Process.GetCurrentProcess().MainModule.FileName;
                    string rootPath = Path.GetDirectoryName(sFile);
                    string sCnx = TFuncSP.GetCnx(sKey);

                    string sSaveFile = GarnoVioInformationLocal.RutaSimplitPOSImage;

                    sSaveFile = sSaveFile + GarnoVioInformationLocal.RutaSimplitPOSImageCategory;

                    TFuncSP.CheckAndCreateIfNotExistPatth(sSaveFile, true);

                    sSaveFile = sSaveFile + "/" + oDto.id + GarnoVioInformationLocal.ExtensionImg;

                    if (THelperValidate.TIsNullOrEmpty(oDto.imageB64))
                    {
                        string sSql = ImageQuery.TDeleteImageCat;
                        // The id has already passed the numeric check above, so it is spliced
                        // directly into the delete statement.
                        sSql = sSql.Replace("{Id}", oDto.id);

                        Tran_Exec_SqlServer(sCnx, sSql);
                        if (!IsOK)
                            oDtoResult.InfoEstatus(Error, MensajeDev, System.Net.HttpStatusCode.UnprocessableEntity, TTypeError.MessageButton);
                        else
                            oDtoResult.Created("El registro fue eliminado, imagen no encontrada");
                    }
                    else
                    {
                        // Unlike PostImage, no file-name comparison comes before the save. The id
                        // has only passed the numeric check.
                        if (THelperBase64.TBase64ToSaveImage(oDto.imageB64, rootPath + sSaveFile))
                        {
                            string sSql = ImageQuery.TPostImageCat;
                            sSql = sSql.Replace("{Id}", oDto.id);
                            sSql = sSql.Replace("{Image}", THelper_Encrypt_Compress.TEncrypt(sSaveFile));

                            Tran_Exec_SqlServer(sCnx, sSql);
                            if (!IsOK)
                                oDtoResult.InfoEstatus(Error, MensajeDev, System.Net.HttpStatusCode.UnprocessableEntity, TTypeError.MessageButton);
                            else
                                oDtoResult.Created("La image fue cargada exitosamente");
                        }
                        else
                        {
                            oDtoResult.Mensaje = "Formato de imagen invalido";
                            oDtoResult.Error = 888002;
                            oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (ex.HResult == -2147467259)
                    {
                        oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        oDtoResult.Mensaje = Message.Message.Serv_ErrorConnectionDB();
                        oDtoResult.Error = 888002;
                    }
                    else
                    {
                        oDtoResult.InternalServerError(ex, 990000);
                    }
                }

                return oDtoResult;
            });
        }
        /// <summary>
        /// Payment-method variant of PostImage. The file goes straight into the base image folder
        /// with no type subfolder, and the queries have no {Type} token. Id handling, the file-name
        /// check and the delete-on-empty rule are the same as in PostImage.
        /// </summary>
        public async Task<TInfoEstatus_DTO> PostImagePayment(string sKey, ImageModel.PostImage oDto, string lang = "ES")
        {
            OK();

            return await Task.Run(() =>
            {
                TInfoEstatus_DTO oDtoResult = new TInfoEstatus_DTO();

                try
                {

                    int iPort = new GeneralConfig().GetPort();
                    string sFile = Process.GetCurrentProcess().MainModule.FileName;
                    string rootPath = Path.GetDirectoryName(sFile);
                    string sCnx = TFuncSP.GetCnx(sKey);

                    string sSaveFile = GarnoVioInformationLocal.RutaSimplitPOSImage;

                    TFuncSP.CheckAndCreateIfNotExistPatth(sSaveFile, true);

                    // With no subfolder, a payment image has the same relative path as an item
                    // image posted through PostImage with the same id and a type other than 0 or
                    // 1.
                    sSaveFile = sSaveFile + "/" + oDto.id + GarnoVioInformationLocal.ExtensionImg;

                    if (THelperValidate.TIsNullOrEmpty(oDto.imageB64))
                    {
                        string sSql = ImageQuery.TDeleteImagePM;
                        sSql = sSql.Replace("{Id}", "{0}");

                        Tran_Exec_SqlServer(sCnx, sSql, new object[] { oDto.id });
                        if (!IsOK)
                            oDtoResult.InfoEstatus(Error, MensajeDev, System.Net.HttpStatusCode.UnprocessableEntity, TTypeError.MessageButton);
                        else
                            oDtoResult.Created(Message.Message.Ima_SuccesDelete(lang));
                    }
                    else
                    {
                        if (Path.GetFileName(oDto.id) == oDto.id && THelperBase64.TBase64ToSaveImage(oDto.imageB64, rootPath + sSaveFile))
                        {
                            string sSql = ImageQuery.TPostImagePM;
                            sSql = sSql.Replace("{Id}", "{0}");
                            sSql = sSql.Replace("{Image}", THelper_Encrypt_Compress.TEncrypt(sSaveFile));

                            Tran_Exec_SqlServer(sCnx, sSql, new object[] { oDto.id });
                            if (!IsOK)
                                oDtoResult.InfoEstatus(Error, MensajeDev, System.Net.HttpStatusCode.UnprocessableEntity, TTypeError.MessageButton);
                            else
                                oDtoResult.Created(Message.Message.Ima_SuccesLoad(lang));
                        }
                        else
                        {
                            // Same outcome as in PostImage: a rejected id or a failed save is
                            // reported as a bad format with 888002.
                            oDtoResult.Mensaje = Message.Message.Ima_ErrorBadFormat(lang);
                            oDtoResult.Error = 888002;
                            oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (ex.HResult == -2147467259)
                    {
                        oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        oDtoResult.Mensaje = Message.Message.Serv_ErrorConnectionDB();
                        oDtoResult.Error = 888002;
                    }
                    else
                    {
                        oDtoResult.InternalServerError(ex, 990000);
                    }
                }

                return oDtoResult;
            });
        }
        /// <summary>
        /// Reads one GenericInfoModel with the GetItemNoImage query. It takes no filter besides the
        /// connection key.
        /// </summary>
        public async Task<TClassGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel>> GetItemImage(string sKey)
        {
            OK();

            return await Task.Run(() =>
            {
                TClassGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel> oDtoResult = new TClassGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel>();

                try
                {
                    string sCnx = TFuncSP.GetCnx(sKey);
                    string sql = ImageQuery.GetItemNoImage;

                    oDtoResult.Data = Get_Object_SqlServer<GenericInfoModel>(sCnx, sql);
                    if (!IsOK)
                        oDtoResult.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.MessageButton);
                }
                catch (Exception ex)
                {
                    if(ex.HResult == -2147467259)
                    {
                        oDtoResult.Info.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        oDtoResult.Info.Mensaje = Message.Message.Serv_ErrorConnectionDB();
                        oDtoResult.Info.Error = 888002;
                    }
                    else
                    {
                        oDtoResult.Info.InternalServerError(ex, 990000);
                    }
                }

                return oDtoResult;
            });
        }
        /// <summary>
        /// Lists ImageModel.Item rows for one id. The back-office code comes from configuration,
        /// not from an argument, and {Id} becomes {0}, which is filled from the id passed as the
        /// last argument of Get_List_SqlServer.
        /// </summary>
        public async Task<TListGeneric_DTO<TInfoEstatus_DTO, ImageModel.Item>> GetItem(string sKey, string id)
        {
            OK();

            return await Task.Run(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, ImageModel.Item> oDtoResult = new TListGeneric_DTO<TInfoEstatus_DTO, ImageModel.Item>();

                try
                {
                    string sql = ImageQuery.GetItem;
                    sql = sql.Replace("{BOFFICE}", GarnoVioInformationLocal.BOffice);
                    sql = sql.Replace("{Id}", "{0}");
                    // The port is read from GeneralConfig at call time, converted to text and
                    // encrypted before it is placed in the SQL.
                    sql = sql.Replace("{Port}", THelper_Encrypt_Compress.TEncrypt(new GeneralConfig().GetPort().ToString()));


                    string sCnx = TFuncSP.GetCnx(sKey);


                    oDtoResult.Data = Get_List_SqlServer<ImageModel.Item>(sCnx, sql, true, false, id);
                    if (!IsOK)
                        oDtoResult.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.MessageButton);


                }
                catch(Exception ex)
                {
                    if (ex.HResult == -2147467259)
                    {
                        oDtoResult.Info.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        oDtoResult.Info.Mensaje = Message.Message.Serv_ErrorConnectionDB();
                        oDtoResult.Info.Error = 888002;
                    }
                    else
                    {
                        oDtoResult.Info.InternalServerError(ex, 990000);
                    }
                }
                return oDtoResult;
            });
        }
        /// <summary>
        /// Builds image suggestions for an item. When filtro is empty, the first cell of the
        /// ImageSuggested result becomes both the search term and the returned name. The term is
        /// then sent to the external image endpoint, and its hits are reshaped into
        /// ImageModel.Value items.
        /// </summary>
        public async Task<TClassGeneric_DTO<TInfoEstatus_DTO, ImageModel.ImageSuggest>> GetSuggestedImages(string sKey, string id, string type,
            int opt, string filtro, string lang = "ES")
        {
            OK();

            return await Task.Run(() =>
            {
                TClassGeneric_DTO<TInfoEstatus_DTO, ImageModel.ImageSuggest> oDtoResult = new TClassGeneric_DTO<TInfoEstatus_DTO, ImageModel.ImageSuggest>();
                
                try
                {

                    string URLImage = "";
                    if (THelperValidate.TIsEmpty(filtro))
                    {
                        string sSql = ImageQuery.ImageSuggested;
                        sSql = sSql.Replace("{Id}", "{0}");
                        sSql = sSql.Replace("{Type}", "{1}");
                        sSql = sSql.Replace("{Option}", opt.ToString());

                        string sCnx = TFuncSP.GetCnx(sKey);

                        // The id and type go in as parameters {0} and {1}, while opt is written
                        // into the text as a number.
                        DataSet dsResult = Get_DataSet_SqlServer(sCnx, sSql, new object[] { id, type });
                        if (IsOK)
                        {
                            // Only the first column of the first row of the first table is read.
                            // An empty result makes this indexing throw, which ends in the catch
                            // block with code 990000.
                            URLImage = dsResult.Tables[0].Rows[0][0].ToString();
                            filtro = URLImage;
                        }
                        else
                        {
                            oDtoResult.Info.InternalServerError(Message.Message.Ite_IncorrectCode(lang), 
                                                                TTypeError.Validation);
                        }
                    }

                    var oInvoke = new TInvokeWS_45();
                    // Slashes in the term are replaced with %2F so they stay inside the query
                    // value, and other characters pass through unchanged. The fixed suffix sets
                    // the type, the market, the adult flag and a limit of 50 results.
                    oInvoke.Url = GarnoVioInformationLocal.EndpointImageApi + filtro.Replace("/", "%2F") + 
                        "&type=Suggest-Search&market=es-MX&adlt=on&&maxResults=50";
                    oInvoke.ContentType = GarnoVioContentType.JSON;
                    // The outcome is read from the invoker's own IsOK, Mensaje and StrResponse,
                    // not from the DAL's inherited flags.
                    oInvoke.Get();

                    if (oInvoke.IsOK)
                    {
                        // When the caller supplied filtro, URLImage stays empty, so name comes
                        // back as an empty string.
                        oDtoResult.Data.name = URLImage.ToString();

                        // The hits are serialized back to JSON and read as a list of
                        // ImageModel.Value, which converts one model shape into the other. The
                        // serializer is given "[]" as its default text, which deserializes to an
                        // empty list.
                        var _oImageResult = THelperJson.TDeserializeObjectOrDefault<ImageModel.TaWebSearchImageModelV2>(oInvoke.StrResponse);
                        var _oImageResultV = _oImageResult.hits;
                        oDtoResult.Data.suggest = 
                                THelperJson.TDeserializeListObjectOrDefault<ImageModel.Value>(
                                            THelperJson.TSerializeObjectOrDefault(_oImageResultV, "[]"));
 
                            
                    }
                    else
                    {
                        // A failed web call is recorded on the DTO itself through
                        // InternalServerError, with the invoker's message.
                        oDtoResult.InternalServerError(oInvoke.Mensaje, TTypeError.MessageButton);
                    }

                }
                catch (Exception ex)
                {
                    oDtoResult.Info.InternalServerError(ex, 990000);
                }

                return oDtoResult;
            });
        }
        /// <summary>
        /// Reads every BotImage row, then rewrites each row's stored image path. The encrypted Key
        /// is decrypted and split on '='. The second piece is prefixed with "/CalvoTiav", encrypted
        /// again and written back with TbotImageUpdate for that ItemId. The list that was read is
        /// returned as it is.
        /// </summary>
        public async Task<TListGeneric_DTO<TInfoEstatus_DTO, ImageModel.BotImage>> GetBotImage(string sKey)
        {
            OK();

            return await Task.Run(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, ImageModel.BotImage> oDtoResult = new TListGeneric_DTO<TInfoEstatus_DTO, ImageModel.BotImage>();

                try
                {
                    string sQuery = ImageQuery.TbotImage;
                    string sCnx = TFuncSP.GetCnx(sKey);
                    oDtoResult.Data = Get_List_SqlServer<ImageModel.BotImage>(sCnx, sQuery);
                    if (!IsOK)
                    {
                        oDtoResult.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.MessageButton);
                    }
                    else
                    {
                        string sSQL = "";
                        oDtoResult.Data.ForEach(value =>
                        {
                            string sDn = THelper_Encrypt_Compress.TDecrypting(value.Key);
                            string sSaveFile = THelper.TSplit(sDn, @"=")[1];
                            sSaveFile = @"/CalvoTiav" + sSaveFile;

                            // The template is appended to sSQL before its tokens are filled.
                            // Tokens from earlier rows are already replaced, so only the new copy
                            // changes, and each Tran_Exec_SqlServer call runs every statement
                            // gathered so far.
                            sSQL += ImageQuery.TbotImageUpdate;
                            sSQL = sSQL.Replace("{Image}", THelper_Encrypt_Compress.TEncrypt(sSaveFile));
                            sSQL = sSQL.Replace("{Id}", value.ItemId);


                            Tran_Exec_SqlServer(sCnx, sSQL);
                        });
                    }
                }
                catch(Exception ex)
                {
                    if (ex.HResult == -2147467259)
                    {
                        oDtoResult.Info.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                        oDtoResult.Info.Mensaje = Message.Message.Serv_ErrorConnectionDB();
                        oDtoResult.Info.Error = 888002;
                    }
                    else
                    {
                        oDtoResult.Info.InternalServerError(ex, 990000);
                    }
                }

                return oDtoResult;
            });
        }
        /// <summary>
        /// Registers every file in rootPath/imgMasiveProd or rootPath/imgMasiveServ in one batched
        /// script, then reports the scalar the script returns as the number of inserted images. A
        /// missing folder makes Directory.GetFiles throw, which ends as InternalServerError.
        /// </summary>
        public async Task<TInfoEstatus_DTO> PostImageMassive(string sKey, int opcion)
        {
            OK();

            return await Task.Run(() =>
            {
                TInfoEstatus_DTO oDtoResult = new TInfoEstatus_DTO();

                try
                {
                    string sCnx = TFuncSP.GetCnx(sKey);
                    string sSQL = "";
                    string sFile = "";

                    string sSaveFile = Process.GetCurrentProcess().MainModule.FileName;
                    string rootPath = Path.GetDirectoryName(sSaveFile);
                    

                    // Only 0 selects the product folder. Every other value, negatives included,
                    // selects the service folder, and the same number is written as {Type}.
                    if (opcion == 0)
                        sSaveFile = "/imgMasiveProd";
                    else
                        sSaveFile = "/imgMasiveServ";

                    sSaveFile = rootPath + sSaveFile;
                    var files = Directory.GetFiles(sSaveFile);
                    foreach (var file in files)
                    {
                        // Removing the folder prefix leaves the name part, from which the full
                        // path is rebuilt for the Image value. The text before the first dot
                        // becomes the Id. For a file named 123.png, sFile is the whole path and
                        // the Id is the part before ".png".
                        var sRaiz = file.Replace(sSaveFile, "");
                        sFile = sSaveFile + sRaiz;
                        sRaiz =sRaiz.Split('.')[0];

                        // Each file appends one TInsertMasive block and fills it. Earlier blocks
                        // already have their tokens replaced, so only the newest block changes.
                        sSQL += ImageQuery.TInsertMasive;
                        sSQL = sSQL.Replace("{Id}", sRaiz);
                        sSQL = sSQL.Replace("{Type}", opcion.ToString());
                        sSQL = sSQL.Replace("{Image}", THelper_Encrypt_Compress.TEncrypt(sFile));
                    }

                   // The declare script, the accumulated inserts and TEndMasive run as one script,
                   // and its single scalar result is placed in the message.
                   var result =  Get_Scalar_SqlServer(sCnx, ImageQuery.TDeclareInsertMasive + sSQL + ImageQuery.TEndMasive);

                    oDtoResult.OK("Se insertaron " + result.ToString() + " imagenes");

                }
                catch (Exception ex)
                {
                    oDtoResult.InternalServerError(ex, 990000);
                }

                return oDtoResult;
            });
        }
        /// <summary>
        /// Runs the product, service, payment-method and category imports in that order. All four
        /// log to one HTML file named after the current time in the executable's imagenes folder.
        /// On the non-exception path the status is OK, Cadena holds the log file name, and the name
        /// is added to the message when any import is not OK.
        /// </summary>
        public async Task<TInfoEstatus_DTO> PostMassive(string sKey)
        {
            OK();

            return await Task.Run(() =>
            {
                TInfoEstatus_DTO oDtoResult = new TInfoEstatus_DTO();

                try
                {
                    string sFile0 = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + @"/imagenes/";
                    // The yyyyMMdd_HHmmss format gives a name that changes every second, so two
                    // runs within the same second share one path.
                    string sFile = sFile0 + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".html";
                    // Removing the folder prefix leaves only the file name. Callers receive this
                    // name, and the error hint shows it.
                    string sFileRelative = sFile.Replace(sFile0, "");

                    // The folder must exist before the imports start writing log lines into it.
                    TFuncSP.CheckAndCreateIfNotExistPatth(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + @"/imagenes");

                    // The four imports are synchronous and run one after another on this task.
                    // Each keeps its own counters but writes to the same log path.
                    TInfoEstatus_DTO oResult1 = PostImageMassiveProd(sKey, sFile);
                    TInfoEstatus_DTO oResult2 = PostImageMassiveServ(sKey, sFile);
                    TInfoEstatus_DTO oResult3 = PostImageMassivePM(sKey, sFile);
                    TInfoEstatus_DTO oResult4 = PostImageMassiveCat(sKey, sFile);

                    // Each import's Mensaje is joined with a newline, in run order, whether or not
                    // that import succeeded.
                    string sMensaje = oResult1.Mensaje + "\n" + oResult2.Mensaje + "\n" + oResult3.Mensaje + "\n"+ oResult4.Mensaje + "\n";
                    // The nested checks work out to this: if all four are OK, the plain combined
                    // message is returned, and any failure adds the log-file hint. Every branch
                    // calls OK.
                    if (oResult1.IsOK)
                    {
                        if (oResult2.IsOK)
                        {
                            if (oResult3.IsOK && oResult4.IsOK)
                                oDtoResult.OK(sMensaje);
                            else
                                oDtoResult.OK(sMensaje + "El archivo de errores se puede ver en la ruta: " + sFileRelative);
                        }
                        else
                            oDtoResult.OK(sMensaje + "El archivo de errores se puede ver en la ruta: " + sFileRelative);
                    }
                    else
                        oDtoResult.OK(sMensaje + "El archivo de errores se puede ver en la ruta: " + sFileRelative);

                    oDtoResult.Cadena = sFileRelative;

                }
                catch (Exception ex)
                {
                    oDtoResult.InternalServerError(ex, 990000);
                }

                return oDtoResult;
            });
        } 
        /// <summary>
        /// Imports product images from the RutaSimplitPOSImageMassiveProd folder under the
        /// executable. It runs the declare script first. For each file it checks that the id exists
        /// with ExistItemImage, skips names that match the undefined or incorrect markers, and
        /// inserts the encrypted path with TranInsertProd. Each problem is logged to sRuta, after
        /// an "Inicio Productos" header.
        /// </summary>
        public TInfoEstatus_DTO PostImageMassiveProd(string sKey, string sRuta)
        {
            OK();
            // The connection lookup sits outside the try, so a failure here propagates to the
            // catch in PostMassive.
            string sCnx = TFuncSP.GetCnx(sKey);
            int iError = 0;
            TInfoEstatus_DTO oDtoResult = new TInfoEstatus_DTO();

            // i counts successful inserts. ie and iError both count failures, whether the id was
            // not found, the name matched a marker, or the insert failed.
            int i = 0;
            int ie = 0;
            try
            {
                string sFile = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                TFuncSP.CheckAndCreateIfNotExistPatth(sFile + GarnoVioInformationLocal.RutaSimplitPOSImageMassiveProd, GarnoVioInformationLocal.bActiveDebugAPP);
                string sResultFull = "";
                // The declare script runs once, before the file loop.
                Tran_Exec_SqlServer(sCnx, ImageQuery.TranInsertProdDeclare, GarnoVioInformationLocal.bActiveDebugAPP);
                string sSQL = "";
                string sPath = GarnoVioInformationLocal.RutaSimplitPOSImageMassiveProd;

                var files = Directory.GetFiles(sFile + sPath);

               THelperLog.LogWriteDirect(sRuta, "Inicio Productos");
                foreach (var file in files)
                {
                    // Each name is read as dot-separated pieces. The text before the first dot is
                    // sFileName, and the text between the first and second dots is the id. For a
                    // relative name png.123, the id is 123 and the stored path is sPath +
                    // "123.png". A name without any dot makes index 1 throw, which ends the whole
                    // import in the catch.
                    string sFile2 = file.Replace(sFile + sPath, "");
                    string sFileName = sFile2.Split('.')[0];
                    sFile2 = sFile2.Split('.')[1];

                    // Existence is checked with the id as parameter {0}. Zero rows means the id is
                    // not in the catalog, and nothing is inserted for it.
                    var dsT = Get_DataSet_SqlServer(sCnx, ImageQuery.ExistItemImage.Replace("{Id}", "{0}"), new object[] { sFile2 });
                    if(dsT.Tables[0].Rows.Count <= 0)
                    {
                        sResultFull = sFile2 + " - Item no encontrado en catalogo";
                        THelperLog.LogWriteDirect(sRuta, sResultFull);
                        iError += 1;
                        ie += 1;
                    }
                    else
                    {
                        // The first piece is lower-cased and compared with the two configured
                        // markers. On a match, the line is logged with ArchivoExtIncorrecto
                        // appended and the file is skipped with continue.
                        if (sFileName.ToLower() == GarnoVioInformationLocal.ArchivoNoDefinido || 
                            sFileName.ToLower() == GarnoVioInformationLocal.ArchivoIncorrecto)
                        {
                            sResultFull = sFile2 + " - " + sFileName + GarnoVioInformationLocal.ArchivoExtIncorrecto;
                            THelperLog.LogWriteDirect(sRuta, sResultFull);
                            iError += 1;
                            ie += 1;
                            continue;
                        }

                        sSQL = ImageQuery.TranInsertProd;
                        sSQL = sSQL.Replace("{Id}", "{0}");
                        // The path is rebuilt as sPath + id + "." + the first piece and encrypted
                        // into the text, while the id goes in as parameter {0}.
                        sSQL = sSQL.Replace("{Image}", THelper_Encrypt_Compress.TEncrypt(sPath + sFile2 + "." + sFileName));
                      
                         var i2 = Tran_Exec_SqlServer(sCnx, sSQL, new object[] { sFile2 });
                        // A failed insert is logged for that id and counted, and the loop moves on
                        // to the next file.
                        if (!IsOK)
                        {
                            sResultFull = sFile2 + " - Registro no insertado en catalogo";
                            THelperLog.LogWriteDirect(sRuta, sResultFull);
                            iError += 1;
                            ie += 1;
                        }
                        else
                        {
                            i += 1;
                        }
                    }

                }
                THelperLog.LogWriteDirect(sRuta, "Insertados: " + i.ToString() + " Errores: " + (i + ie).ToString());

                if (i < 10)
                {
                    oDtoResult.Mensaje = "Hubo mas de 10 errores de productos, revisar guia de migrat";
                    oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                    oDtoResult.Error = iError;
                }
                else
                    oDtoResult.OK("Todas las imagenes de Productos fueron cargadas exitosamente");

            }
            catch(Exception ex)
            {
                // An exception stops the loop, so the summary line is not written to the log for
                // this import.
                oDtoResult.InternalServerError(ex, 990000);
            }

            return oDtoResult;
        }
        /// <summary>
        /// Service variant of PostImageMassiveProd. It uses RutaSimplitPOSImageMassiveServ,
        /// ExistItemImageServ and TranInsertSrv, with the same file-name rules and counters. Here
        /// the declare script runs before the folder is checked, and the log section starts with
        /// the ExtensionLogDB line followed by "Inicio de Servicios".
        /// </summary>
        public TInfoEstatus_DTO PostImageMassiveServ(string sKey, string sRuta)
        {
            OK();
            // As in the product import, this sits outside the try, so a lookup failure reaches the
            // catch in PostMassive.
            string sCnx = TFuncSP.GetCnx(sKey);
            int iError = 0;
            TInfoEstatus_DTO oDtoResult = new TInfoEstatus_DTO();

            int i = 0;
            int ie = 0;
            try
            {

    
                string sSQL = "";
                string sResultFull = "";

                Tran_Exec_SqlServer(sCnx, ImageQuery.TranInsertSrvdDeclare, GarnoVioInformationLocal.bActiveDebugAPP);

                string sFile = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                TFuncSP.CheckAndCreateIfNotExistPatth(sFile + GarnoVioInformationLocal.RutaSimplitPOSImageMassiveServ, GarnoVioInformationLocal.bActiveDebugAPP);
                string sPath = GarnoVioInformationLocal.RutaSimplitPOSImageMassiveServ;

                var files = Directory.GetFiles(sFile + sPath);

                // This extra line goes into the shared log ahead of the section header. The
                // product import writes no such line.
                THelperLog.LogWriteDirect(sRuta, GarnoVioInformationLocal.ExtensionLogDB);
                THelperLog.LogWriteDirect(sRuta, "Inicio de Servicios");

                foreach (var file in files)
                {
                    // Same two-piece parsing as the product import. A name without a dot throws
                    // and ends this import.
                    string sFile2 = file.Replace(sFile + sPath, "");
                    string sFileName = sFile2.Split('.')[0];
                    sFile2 = sFile2.Split('.')[1];

                    var dsT = Get_DataSet_SqlServer(sCnx, ImageQuery.ExistItemImageServ.Replace("{Id}", "{0}"), new object[] { sFile2 });
                    if (dsT.Tables[0].Rows.Count <= 0)
                    {
                        sResultFull = sFile2 + " - Item no encontrado en catalogo";
                        THelperLog.LogWriteDirect(sRuta, sResultFull);
                        iError += 1;
                        ie += 1;
                    }
                    else
                    {
                        if (sFileName.ToLower() == GarnoVioInformationLocal.ArchivoNoDefinido ||
                            sFileName.ToLower() == GarnoVioInformationLocal.ArchivoIncorrecto)
                        {
                            sResultFull = sFile2 + " - " + sFileName + GarnoVioInformationLocal.ArchivoExtIncorrecto;
                            THelperLog.LogWriteDirect(sRuta, sResultFull);
                            iError += 1;
                            ie += 1;
                            continue;
                        }

                        sSQL = ImageQuery.TranInsertSrv;
                        sSQL = sSQL.Replace("{Id}", "{0}");
                        sSQL = sSQL.Replace("{Image}", THelper_Encrypt_Compress.TEncrypt(sPath + sFile2 + "." + sFileName));

                        // Each insert runs as its own call, so a failure for one id does not stop
                        // the other files.
                        var i2 = Tran_Exec_SqlServer(sCnx, sSQL, new object[] { sFile2 });
                        if (!IsOK)
                        {
                            sResultFull = sFile2 + " - Registro no insertado en catalogo";
                            THelperLog.LogWriteDirect(sRuta, sResultFull);
                            iError += 1;
                            ie += 1;
                        }
                        else
                        {
                            i += 1;
                        }
                    }
                }

                THelperLog.LogWriteDirect(sRuta, "Insertados: " + i.ToString() + " Errores: " + (i + ie).ToString());


                if (i < 10)
                {
                    oDtoResult.Mensaje = "Hubo mas de 10 errores de servicios, revisar guia de migrat";
                    oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                    oDtoResult.Error = iError;
                }
                else
                    oDtoResult.OK("Todas las imagenes de Servicios fueron cargadas exitosamente");

            }
            catch (Exception ex)
            {
                // An exception ends only this import. PostMassive still runs the payment-method
                // and category imports afterwards.
                oDtoResult.InternalServerError(ex, 990000);
            }

            return oDtoResult;
        }
        /// <summary>
        /// Payment-method variant. It uses the RutaSimplitPOSImageMassiveMetodoPago folder, the
        /// ExistItemImagePayment query and TranInsertPM, with the same parsing, marker skips and
        /// counters as the product import.
        /// </summary>
        public TInfoEstatus_DTO PostImageMassivePM(string sKey, string sRuta)
        {
            OK();
            string sCnx = TFuncSP.GetCnx(sKey);
            int iError = 0;
            TInfoEstatus_DTO oDtoResult = new TInfoEstatus_DTO();

            int i = 0;
            int ie = 0;

            try
            {
                string sSQL = "";
                string sResultFull = "";
                // As in the service import, the declare script runs before the folder is checked
                // and listed.
                var result = Tran_Exec_SqlServer(sCnx, ImageQuery.TranInsertPMDeclare, GarnoVioInformationLocal.bActiveDebugAPP);

                string sFile = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                TFuncSP.CheckAndCreateIfNotExistPatth(sFile + GarnoVioInformationLocal.RutaSimplitPOSImageMassiveMetodoPago, GarnoVioInformationLocal.bActiveDebugAPP);
                string sPath = GarnoVioInformationLocal.RutaSimplitPOSImageMassiveMetodoPago;
                var files = Directory.GetFiles(sFile + sPath);

                THelperLog.LogWriteDirect(sRuta, GarnoVioInformationLocal.ExtensionLogDB);
                THelperLog.LogWriteDirect(sRuta, "Inicio MetodoPago");  

                foreach (var file in files)
                {
                    string sFile2 = file.Replace(sFile + sPath, "");
                    string sFileName = sFile2.Split('.')[0];
                    sFile2 = sFile2.Split('.')[1];
                    // The id is matched against the payment-method catalog. Zero rows logs "Item
                    // no encontrado en catalogo" and counts one error.
                    var dsT = Get_DataSet_SqlServer(sCnx, ImageQuery.ExistItemImagePayment.Replace("{Id}", "{0}"), new object[] { sFile2 });
                    if (dsT.Tables[0].Rows.Count <= 0)
                    {
                        sResultFull = sFile2 + " - Item no encontrado en catalogo";
                        THelperLog.LogWriteDirect(sRuta, sResultFull);
                        iError += 1;
                        ie += 1;
                    }
                    else
                    {
                        if (sFileName.ToLower() == GarnoVioInformationLocal.ArchivoNoDefinido ||
                           sFileName.ToLower() == GarnoVioInformationLocal.ArchivoIncorrecto)
                        {
                            sResultFull = sFile2 + " - " + sFileName + GarnoVioInformationLocal.ArchivoExtIncorrecto;
                            THelperLog.LogWriteDirect(sRuta, sResultFull);
                            iError += 1;
                            ie += 1;
                            continue;
                        }

                        sSQL = ImageQuery.TranInsertPM;
                        sSQL = sSQL.Replace("{Id}", "{0}");
                        sSQL = sSQL.Replace("{Image}", THelper_Encrypt_Compress.TEncrypt(sPath + sFile2 + "." + sFileName));

                        var i2 = Tran_Exec_SqlServer(sCnx, sSQL, new object[] { sFile2 });
                        if (!IsOK)
                        {
                            sResultFull = sFile2 + " - Registro no insertado en catalogo";
                            THelperLog.LogWriteDirect(sRuta, sResultFull);
                            iError += 1;
                            ie += 1;
                        }
                        else
                        {
                            i += 1;
                        }
                    }
                }

                THelperLog.LogWriteDirect(sRuta, "Insertados: " + i.ToString() + " Errores: " + (i + ie).ToString());


                if (i < 10)
                {
                    oDtoResult.Mensaje = "Hubo mas de 10 errores de metodo de pago, revisar guia de migrat";
                    oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                    oDtoResult.Error = iError;
                }
                else
                    oDtoResult.OK("Todas las imagenes de Metodos de pago fueron cargadas exitosamente");

            }
            catch (Exception ex)
            {
                // The exception is recorded in this DTO with 990000, and PostMassive moves on to
                // the category import.
                oDtoResult.InternalServerError(ex, 990000);
            }

            return oDtoResult;
        }
        /// <summary>
        /// Category variant. It uses the RutaSimplitPOSImageMassiveCategory folder,
        /// ExistItemImageCat and TranInsertCat, with the same parsing, markers and counters as the
        /// other imports. PostMassive runs it last, so its section is the final one in the shared
        /// log.
        /// </summary>
        public TInfoEstatus_DTO PostImageMassiveCat(string sKey, string sRuta)
        {
            OK();
            string sCnx = TFuncSP.GetCnx(sKey);
            int iError = 0;
            TInfoEstatus_DTO oDtoResult = new TInfoEstatus_DTO();

            int i = 0;
            int ie = 0;

            try
            {
                var result = Tran_Exec_SqlServer(sCnx, ImageQuery.TranInsertCatDeclare, GarnoVioInformationLocal.bActiveDebugAPP);
                string sSQL = "";
                string sResultFull = "";
                string sFile = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                TFuncSP.CheckAndCreateIfNotExistPatth(sFile + GarnoVioInformationLocal.RutaSimplitPOSImageMassiveCategory, GarnoVioInformationLocal.bActiveDebugAPP);
                string sPath = GarnoVioInformationLocal.RutaSimplitPOSImageMassiveCategory;

                var files = Directory.GetFiles(sFile + sPath);

                THelperLog.LogWriteDirect(sRuta, GarnoVioInformationLocal.ExtensionLogDB);
                THelperLog.LogWriteDirect(sRuta, "Inicio de Categorias");


                foreach (var file in files)
                {
                    string sFile2 = file.Replace(sFile + sPath, "");
                    string sFileName = sFile2.Split('.')[0];
                    sFile2 = sFile2.Split('.')[1];

                    var dsT = Get_DataSet_SqlServer(sCnx, ImageQuery.ExistItemImageCat.Replace("{Id}", "{0}"), new object[] { sFile2 });
                    if (dsT.Tables[0].Rows.Count <= 0)
                    {
                        sResultFull = sFile2 + " - Item no encontrado en catalogo";
                        THelperLog.LogWriteDirect(sRuta, sResultFull);
                        iError += 1;
                        ie += 1;
                    }
                    else
                    {
                        if (sFileName.ToLower() == GarnoVioInformationLocal.ArchivoNoDefinido ||
                            sFileName.ToLower() == GarnoVioInformationLocal.ArchivoIncorrecto)
                        {
                            sResultFull = sFile2 + " - " + sFileName + GarnoVioInformationLocal.ArchivoExtIncorrecto;
                            THelperLog.LogWriteDirect(sRuta, sResultFull);
                            iError += 1;
                            ie += 1;
                            continue;
                        }

                        sSQL = ImageQuery.TranInsertCat;
                        sSQL = sSQL.Replace("{Id}", "{0}");
                        sSQL = sSQL.Replace("{Image}", THelper_Encrypt_Compress.TEncrypt(sPath + sFile2 + "." + sFileName));

                        // Each category id is inserted with its own call. The id is the {0}
                        // argument, and the encrypted path is in the text.
                        var i2 = Tran_Exec_SqlServer(sCnx, sSQL, new object[] { sFile2 });
                        if (!IsOK)
                        {
                            sResultFull = sFile2 + " - Registro no insertado en catalogo";
                            THelperLog.LogWriteDirect(sRuta, sResultFull);
                            iError += 1;
                            ie += 1;
                        }
                        else
                        {
                            i += 1;
                        }
                    }
                }
                
                THelperLog.LogWriteDirect(sRuta, "Insertados: " + i.ToString() + " Errores: " + (i + ie).ToString());

                if (i < 10)
                {
                    oDtoResult.Mensaje = "Hubo mas de 10 errores de categorias, revisar guia de migrat";
                    oDtoResult.StatusCode = System.Net.HttpStatusCode.UnprocessableEntity;
                    oDtoResult.Error = iError;
                }
                else
                    oDtoResult.OK("Todas las imagenes de Categorias fueron cargadas exitosamente");

            }
            catch (Exception ex)
            {
                // An exception is reported with code 990000 in this DTO and returned to
                // PostMassive, which adds its Mensaje to the combined message.
                oDtoResult.InternalServerError(ex, 990000);
            }

            return oDtoResult;
        }
    }

}
