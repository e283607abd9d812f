/*
 * Reads and writes formulas, with their detail lines, modifiers, price lists and customization
 * links, by filling SQL text templates from Formula_SQL and running them against BD. Each public
 * method returns a Task that is already started. Its body resets the shared _oResp field, checks
 * the input, builds the SQL, runs it, reads the IsOK flag and records the outcome on _oResp as a
 * status code before returning it. Office-bound queries get BOffice in their $office$ placeholder,
 * text values pass through SqlText, and decimals are written with the invariant culture. Writes go
 * out as one concatenated batch, so the order in which fragments are appended is the order the
 * statements run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Package;
using GarnoVio.Project.Model;
using static GarnoVio.Project.Model.Formula_DTO;
using GarnoVio.SimplitPOS.Query;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Business layer for formulas. The sKey and sLang constructor arguments are only passed on to
    /// the base constructors; this class never reads them.
    /// </summary>
    public class Formula_BLL : TBase_GarnoVioProject
    {
        public Formula_BLL() { }
        public Formula_BLL(string sKey) : base(sKey) { }
        public Formula_BLL(string sKey, string sLang) : base(sKey, sLang) { }
        ~Formula_BLL() { }

        /// <summary>Name written in the traces of this BLL, and the prefix of an exception trace.</summary>
        private string _sMethod { get { return GetType().Name; } }
        /// <summary>
        /// Put before an exception's Message when a catch block writes it to the trace, e.g.
        /// "Exception: " followed by the message text.
        /// </summary>
        private const string _sExcepcion = "Exception: ";

        #region Public Methods
        /// <summary>
        /// Loads one formula for sCodItem as a tree: the header, its detail lines, the modifiers of
        /// each modifier detail, its price lists and its customization ids. nType 0 picks the
        /// product lookup; any other value picks the service lookup. There is no opening trace
        /// here, unlike the other operations.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetFormulaDetail(string sCodItem, byte nType)
        {
            var task = new Task<TInfo_Anonymous_DTO>(
                    delegate
                    {
                        _oResp = new TInfo_Anonymous_DTO();
                        try
                        {
                            // An empty code sets code_51, and the _oResp.IsOK check below then
                            // skips all database work.
                            if (THelperValidate.TIsNullOrEmpty(sCodItem))
                                _oResp.InternalServerError_EN(_P.code_51);

                            if (_oResp.IsOK)
                            {
                                try
                                {
                                    // Three templates are joined into one command: the item lookup
                                    // with $codItem$ filled (quotes doubled), then the detail
                                    // query, then the price query. $office$ is replaced afterwards
                                    // so it reaches all three. The modifier-list query is appended
                                    // after that replacement, so the office substitution does not
                                    // touch it.
                                    string sSQLQuery = string.Concat(
                                        (nType == 0 ? Formula_SQL.GetFormProdByCodItem : Formula_SQL.GetFormServByCodItem).Replace("$codItem$", SqlText(sCodItem)),
                                        Formula_SQL.GetFormDetail,
                                        Formula_SQL.GetTPrice);
                                    sSQLQuery = sSQLQuery.Replace("$office$", BOffice);
                                    sSQLQuery += Formula_SQL.GetListModifier;

                                    // The batch returns several result sets, and the code below
                                    // reads tables 0, 2, 3 and 4 by position, so the statement
                                    // order inside Formula_SQL decides what each index holds.
                                    // Table 1 is not read.
                                    DataSet oDataSet = Get_DataSet_SqlServer(BD, sSQLQuery);
                                    // IsOK is the status of the last database call, not
                                    // _oResp.IsOK; a failed query ends in code_39.
                                    if (IsOK)
                                    {
                                        // With no header row there is no formula for this code,
                                        // and the response becomes NotFound with notDataText_251.
                                        if (THelperValidate.TIsNullOrEmptyTable(oDataSet.Tables[0]))
                                            _oResp.NotFound(_Validate.notDataText_251);
                                        else
                                        {
                                            var oListFormula = THelperConvert.TDataTableToListOrDefault<FormulaGet_Model>(oDataSet.Tables[0]);

                                            // Only the first header row is used; any further rows
                                            // are dropped.
                                            var Formula = oListFormula[0];
                                            var oListCustom = new List<FormulaCustom>();
                                            // Each optional table is mapped only when it has rows.
                                            // Otherwise the model keeps its own default for that
                                            // list, and oListCustom stays the empty list created
                                            // above.
                                            if (!THelperValidate.TIsNullOrEmptyTable(oDataSet.Tables[2]))
                                                Formula.resDetails = THelperConvert.TDataTableToListOrDefault<FormulaDetailGet_Model>(oDataSet.Tables[2]);
                                            if (!THelperValidate.TIsNullOrEmptyTable(oDataSet.Tables[3]))
                                                Formula.listPrices = THelperConvert.TDataTableToListOrDefault<ListPrice>(oDataSet.Tables[3]);
                                            if (!THelperValidate.TIsNullOrEmptyTable(oDataSet.Tables[4]))
                                                oListCustom = THelperConvert.TDataTableToListOrDefault<FormulaCustom>(oDataSet.Tables[4]);

                                            // Runs one extra query per detail flagged isModifier,
                                            // keyed by that detail's id. Other details still get
                                            // an empty modifiers list, so later loops can walk
                                            // modifiers without a null check. If a modifier query
                                            // fails, that detail keeps the empty list and the loop
                                            // moves on. Reusing oDataSet here is harmless because
                                            // tables 2 to 4 were already consumed.
                                            foreach (var item in Formula.resDetails)
                                            {
                                                item.modifiers = new List<ModifierGet_Model>();
                                                if (item.isModifier)
                                                {
                                                    sSQLQuery = Formula_SQL.GetFormModifier;
                                                    sSQLQuery = sSQLQuery.Replace("$FormDetailId$", item.id.ToString());

                                                    oDataSet = Get_DataSet_SqlServer(BD, sSQLQuery);
                                                    if (IsOK)
                                                        item.modifiers = THelperConvert.TDataTableToListOrDefault<ModifierGet_Model>(oDataSet.Tables[0]);
                                                }
                                            }

                                            // Hands each customization row to the node it belongs
                                            // to. A row whose IdFormula equals the header id goes
                                            // to the header. Otherwise the details are scanned in
                                            // order. A detail whose id equals IdDetail takes the
                                            // row, and the scan stops. Each modifier detail passed
                                            // on the way is searched for a modifier whose id
                                            // equals IdModifier; a match only ends the search of
                                            // that detail's modifiers, and the scan of later
                                            // details goes on. Example: header id 10 and a row
                                            // (IdFormula 11, IdDetail 5, IdCustom 2) adds 2 to
                                            // detail 5.
                                            if (oListCustom.Count > 0)
                                            {
                                                foreach (var item in oListCustom)
                                                {
                                                    if (Formula.id == item.IdFormula) //Si la personalizacion es de la receta principal
                                                        Formula.Idpersonalization.Add(item.IdCustom);
                                                    else
                                                    {
                                                        foreach (var detalle in Formula.resDetails)
                                                        {
                                                            if (detalle.id == item.IdDetail) //Personalizacion del detalle
                                                            {
                                                                detalle.Idpersonalization.Add(item.IdCustom);
                                                                break;
                                                            }
                                                            if (detalle.isModifier)
                                                            {
                                                                foreach (var modif in detalle.modifiers)
                                                                {
                                                                    if (modif.id == item.IdModifier) //Personalizacion del modificador
                                                                    {
                                                                        modif.Idpersonalization.Add(item.IdCustom);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // The assembled tree becomes the payload. A failed
                                            // modifier query above does not change the response
                                            // status.
                                            _oResp.Data = Formula;
                                        }
                                    }
                                    else
                                        _oResp.InternalServerError_EN(_P.code_39);
                                }
                                catch (Exception)
                                {
                                    // Any exception while querying or mapping, such as a
                                    // result-set index that is not present, becomes code_26 with
                                    // no trace entry. The outer catch only sees errors raised
                                    // outside this block.
                                    _oResp.InternalServerError_EN(_P.code_26);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Outer failures get code_58 and their message is traced. The finally
                            // trace below runs on every path.
                            _oResp.InternalServerError_EN(_P.code_58);
                            OnTraza(_sExcepcion + e.Message);
                        }
                        finally
                        {
                            OnTraza(string.Concat(_sMethod, _P.code_59));
                        }
                        return _oResp;
                    });
            task.Start();
            return task;
        }
        /// <summary>
        /// Returns a started task running GetOperation, which lists the office's formulas with
        /// their header customization ids.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetListOfFormula()
        {
            var task = new Task<TInfo_Anonymous_DTO>(GetOperation);
            task.Start();
            return task;
        }
        /// <summary>
        /// Returns a started task running GetCustomOperation, whose payload is the raw
        /// customization table.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetCustom()
        {
            var task = new Task<TInfo_Anonymous_DTO>(GetCustomOperation);
            task.Start();
            return task;
        }
        /// <summary>
        /// Returns a started task running CostMonitoringOperation, whose payload is the raw result
        /// of the office's cost-difference query.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> CostMonitoring()
        {
            var task = new Task<TInfo_Anonymous_DTO>(CostMonitoringOperation);
            task.Start();
            return task;
        }
        /// <summary>
        /// Inserts a formula with its price lists, details, modifiers and customization links as
        /// one SQL batch; Id fills the $Id$ placeholder of the header template. Validation stops at
        /// the first failure, in this order: null form (code_31), no details (code_160), empty
        /// codItem (code_161), null price1 (code_162).
        /// </summary>
        public Task<TInfo_Anonymous_DTO> CreateFormula(Formula oForm, int Id)
        {
            var task = new Task<TInfo_Anonymous_DTO>(
                    delegate
                    {
                        _oResp = new TInfo_Anonymous_DTO();
                        OnTraza(_P.code_150 + _sMethod + _P.code_153);
                        try
                        {
                            if (THelperValidate.TIsNull(oForm))
                                _oResp.InternalServerError_EN(_P.code_31);
                            else if (THelperValidate.TIsNullOrEmpty(oForm.resDetails))
                                _oResp.InternalServerError_EN(_P.code_160);
                            else if (THelperValidate.TIsNullOrEmpty(oForm.codItem))
                                _oResp.InternalServerError_EN(_P.code_161);
                            else if (THelperValidate.TIsNull(oForm.price1))
                                _oResp.InternalServerError_EN(_P.code_162);

                            if (_oResp.IsOK)
                            {
                                try
                                {
                                    string sValuesDetail = string.Empty;
                                    string sValuesModifier = string.Empty;
                                    string sValuesPersonalixation = string.Empty;

                                    // Builds the header fragment. Strings go through SqlText and
                                    // decimals use the invariant culture, so 12.5 is written as
                                    // 12.5 even under a culture that uses a comma. Booleans become
                                    // 1 or 0, while type, typeForm and maxAmount use their plain
                                    // ToString. $price$ does not occur inside $price1$, so the
                                    // order of these replacements does not matter.
                                    string sValuesForm = Formula_SQL.PostFormula;
                                    sValuesForm = sValuesForm.Replace("$Id$", Id.ToString());
                                    sValuesForm = sValuesForm.Replace("$codItem$", SqlText(oForm.codItem));
                                    sValuesForm = sValuesForm.Replace("$user$", SqlText(oForm.user));
                                    sValuesForm = sValuesForm.Replace("$price1$", oForm.price1.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    sValuesForm = sValuesForm.Replace("$price2$", oForm.price2.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    sValuesForm = sValuesForm.Replace("$price3$", oForm.price3.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    sValuesForm = sValuesForm.Replace("$price$", oForm.price.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    sValuesForm = sValuesForm.Replace("$utility$", oForm.utility.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    sValuesForm = sValuesForm.Replace("$cost$", oForm.cost.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    sValuesForm = sValuesForm.Replace("$type$", oForm.type.ToString());
                                    sValuesForm = sValuesForm.Replace("$typeForm$", oForm.typeForm.ToString());
                                    sValuesForm = sValuesForm.Replace("$maxAmount$", oForm.maxAmount.ToString());
                                    sValuesForm = sValuesForm.Replace("$office$", BOffice);
                                    sValuesForm = sValuesForm.Replace("$status$", (oForm.status ? 1 : 0).ToString());

                                    // Each header customization id fills the {0} slot of
                                    // PostFormulaCustom and is appended directly after the header,
                                    // so it runs after the header insert.
                                    if (!THelperValidate.TIsNullOrEmpty(oForm.Idpersonalization))
                                    {
                                        foreach (var identity in oForm.Idpersonalization)
                                        {
                                            sValuesForm += string.Format(Formula_SQL.PostFormulaCustom, identity);
                                        }
                                    }

                                    // Price-list rows follow the header and its customizations,
                                    // and each row restarts from a fresh copy of the template;
                                    // discard is written as 1 or 0.
                                    if (!THelperValidate.TIsNullOrEmpty(oForm.listPrices))
                                    {
                                        string sListPrice = string.Empty;
                                        foreach (var item in oForm.listPrices)
                                        {
                                            sListPrice = Formula_SQL.PostListPrice;
                                            sListPrice = sListPrice.Replace("$codPrice$", SqlText(item.codPrice));
                                            sListPrice = sListPrice.Replace("$price1$", item.price1.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sListPrice = sListPrice.Replace("$price2$", item.price2.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sListPrice = sListPrice.Replace("$price3$", item.price3.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sListPrice = sListPrice.Replace("$price$", item.price.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sListPrice = sListPrice.Replace("$utility$", item.utility.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sListPrice = sListPrice.Replace("$cost$", item.cost.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sListPrice = sListPrice.Replace("$discard$", (item.discard ? 1 : 0).ToString());

                                            sValuesForm += sListPrice;
                                        }
                                    }

                                    // This check always passes here, because validation has
                                    // already rejected an empty resDetails.
                                    if (!THelperValidate.TIsNullOrEmpty(oForm.resDetails))
                                    {
                                        foreach (var item in oForm.resDetails)
                                        {
                                            // Each detail restarts from the template. Unlike on
                                            // modifiers, the detail's type is a boolean and is
                                            // written as 1 or 0.
                                            sValuesDetail = Formula_SQL.PostFormulaDetail;
                                            sValuesDetail = sValuesDetail.Replace("$codItem$", SqlText(item.codItem));
                                            sValuesDetail = sValuesDetail.Replace("$price1$", item.price1.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sValuesDetail = sValuesDetail.Replace("$price2$", item.price2.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sValuesDetail = sValuesDetail.Replace("$price3$", item.price3.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sValuesDetail = sValuesDetail.Replace("$price$", item.price.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sValuesDetail = sValuesDetail.Replace("$cost$", item.cost.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sValuesDetail = sValuesDetail.Replace("$isModifier$", (item.isModifier ? 1 : 0).ToString());
                                            sValuesDetail = sValuesDetail.Replace("$type$", (item.type ? 1 : 0).ToString());
                                            sValuesDetail = sValuesDetail.Replace("$amount$", item.amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            sValuesDetail = sValuesDetail.Replace("$isGarnish$", (item.isGarnish ? 1 : 0).ToString());
                                            sValuesDetail = sValuesDetail.Replace("$isExtra$", (item.isExtra ? 1 : 0).ToString());
                                            sValuesDetail = sValuesDetail.Replace("$isPackage$", (item.isPackage ? 1 : 0).ToString());
                                            sValuesDetail = sValuesDetail.Replace("$isFixed$", (item.isFixed ? 1 : 0).ToString());
                                            sValuesDetail = sValuesDetail.Replace("$isExist$", (item.isExist ? 1 : 0).ToString());
                                            sValuesDetail = sValuesDetail.Replace("$isWithOut$", (item.isWithOut ? 1 : 0).ToString());

                                            // A detail's customization fragments are appended
                                            // right after that detail's own insert.
                                            if (!THelperValidate.TIsNullOrEmpty(item.Idpersonalization))
                                            {
                                                foreach (var identity in item.Idpersonalization)
                                                {
                                                    sValuesDetail += string.Format(Formula_SQL.PostFormulaCustom, identity);
                                                }
                                            }

                                            // Details and modifiers pile up in
                                            // sValuesPersonalixation in tree order: a detail, its
                                            // customizations, then each of its modifiers with
                                            // theirs, then the next detail.
                                            sValuesPersonalixation += sValuesDetail;

                                            // Modifiers are written only for details flagged
                                            // isModifier; modifiers attached to other details are
                                            // not sent.
                                            if (item.isModifier)
                                            {
                                                foreach (var mod in item.modifiers)
                                                {
                                                    sValuesModifier = Formula_SQL.PostModifier;
                                                    sValuesModifier = sValuesModifier.Replace("$codItem$", SqlText(mod.codItem));
                                                    sValuesModifier = sValuesModifier.Replace("$price1$", mod.price1.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                    sValuesModifier = sValuesModifier.Replace("$price2$", mod.price2.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                    sValuesModifier = sValuesModifier.Replace("$price3$", mod.price3.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                    sValuesModifier = sValuesModifier.Replace("$price$", mod.price.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                    sValuesModifier = sValuesModifier.Replace("$cost$", mod.cost.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                    // For modifiers, type is written with ToString
                                                    // rather than as a 1 or 0 flag.
                                                    sValuesModifier = sValuesModifier.Replace("$type$", mod.type.ToString());
                                                    sValuesModifier = sValuesModifier.Replace("$amount$", mod.amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                    sValuesModifier = sValuesModifier.Replace("$isPackage$", (mod.isPackage ? 1 : 0).ToString());
                                                    sValuesModifier = sValuesModifier.Replace("$isExist$", (mod.isExist ? 1 : 0).ToString());
                                                    sValuesModifier = sValuesModifier.Replace("$isWithOut$", (mod.isWithOut ? 1 : 0).ToString());

                                                    // Modifier links come from oListIdPersonalization
                                                    // and use PostModifierCustom, not Idpersonalization
                                                    // and PostFormulaCustom as on the header and
                                                    // details.
                                                    if (!THelperValidate.TIsNullOrEmpty(mod.oListIdPersonalization))
                                                    {
                                                        foreach (var identity in mod.oListIdPersonalization)
                                                        {
                                                            sValuesModifier += string.Format(Formula_SQL.PostModifierCustom, identity);
                                                        }
                                                    }

                                                    sValuesPersonalixation += sValuesModifier;
                                                }
                                            }
                                        }
                                    }

                                    // The final batch order is: header, header customizations,
                                    // price lists, details with their modifiers, and last the
                                    // cost-monitoring history insert.
                                    sValuesForm = sValuesForm + sValuesPersonalixation + Formula_SQL.InsertTaSpHistCostMonitoring;

                                    // The whole text goes out in one Tran_Exec_SqlServer call, and
                                    // its outcome is read back from IsOK, Mensaje and MensajeDev.
                                    Tran_Exec_SqlServer(BD, sValuesForm);
                                    if (IsOK)
                                        _oResp.OK_EN(_P.code_5);
                                    else if (MensajeDev.Contains(_Validate.errorDataDuplicate_253))
                                        _oResp.InternalServerError_EN(_Validate.errorDataDuplicate_253);
                                    else
                                        _oResp.InternalServerError_EN(Mensaje);
                                }
                                catch (Exception)
                                {
                                    // Exceptions while building or running the batch become
                                    // code_26, with no trace entry.
                                    _oResp.InternalServerError_EN(_P.code_26);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Failures outside the inner block get code_158 and their message is
                            // traced; the finally trace uses code_159 here rather than code_59.
                            _oResp.InternalServerError_EN(_P.code_158);
                            OnTraza(_sExcepcion + e.Message);
                        }
                        finally
                        {
                            OnTraza(string.Concat(_sMethod, _P.code_159));
                        }
                        return _oResp;
                    });
            task.Start();
            return task;
        }
        /// <summary>
        /// Inserts one customization description per list item in a single batch. A null or empty
        /// list fails with code_31, and nothing is run. Items are appended in list order, so
        /// repeated items produce repeated fragments.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> CreateCustom(List<CustomFormula_Model> oList)
        {
            var task = new Task<TInfo_Anonymous_DTO>(
                    delegate
                    {
                        _oResp = new TInfo_Anonymous_DTO();
                        OnTraza(_P.code_150 + _sMethod + _P.code_153);
                        try
                        {
                            if (THelperValidate.TIsNullOrEmpty(oList))
                                _oResp.InternalServerError_EN(_P.code_31);

                            if (_oResp.IsOK)
                            {
                                string sValues = string.Empty;
                                string sOneValuesCustom = string.Empty;

                                foreach (var item in oList)
                                {
                                    sOneValuesCustom = Formula_SQL.PostCustomDescrip;
                                    sOneValuesCustom = sOneValuesCustom.Replace("$descrip$", SqlText(item.descrip));

                                    sValues += sOneValuesCustom;
                                }

                                // Any failure reported for the batch becomes code_56; Mensaje is
                                // not passed on to the caller here.
                                Tran_Exec_SqlServer(BD, sValues);
                                if (IsOK)
                                    _oResp.OK_EN(_P.code_5);
                                else
                                    _oResp.InternalServerError_EN(_P.code_56);
                            }
                        }
                        catch (Exception e)
                        {
                            _oResp.InternalServerError_EN(_P.code_58);
                            OnTraza(_sExcepcion + e.Message);
                        }
                        finally
                        {
                            OnTraza(string.Concat(_sMethod, _P.code_59));
                        }
                        return _oResp;
                    });
            task.Start();
            return task;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal: it's becomes
        /// it''s. A null input stays null, and String.Replace with a null replacement removes the
        /// placeholder from the template.
        /// </summary>
        private static string SqlText(string sValue)
        {
            return sValue?.Replace("'", "''");
        }
        /// <summary>
        /// Lists the office's formulas and attaches their header customization ids. Table 0 holds
        /// the formulas and table 1 the links. Table 1 is converted again for every formula, and
        /// each row whose IdFormula matches adds its IdCustom. Example: formula 7 with link rows
        /// (7,3), (8,4) and (7,5) gets 3 and 5.
        /// </summary>
        private TInfo_Anonymous_DTO GetOperation()
        {
            _oResp = new TInfo_Anonymous_DTO();
            OnTraza(_P.code_57);
            try
            {
                DataSet oDataSet = Get_DataSet_SqlServer(BD, Formula_SQL.GetListOfFormula.Replace("$office$", BOffice));
                if (IsOK)
                {
                    if (!THelperValidate.TIsNullOrEmptyTable(oDataSet.Tables[0]))
                    {
                        var oListForms = THelperConvert.TDataTableToListOrDefault<Formula>(oDataSet.Tables[0]);
                        foreach (var item in oListForms)
                        {
                            if (!THelperValidate.TIsNullOrEmptyTable(oDataSet.Tables[1]))
                            {
                                var oListCustomForms = THelperConvert.TDataTableToListOrDefault<FormulaCustom>(oDataSet.Tables[1]);
                                foreach (var fc in oListCustomForms)
                                {
                                    if (item.id == fc.IdFormula)
                                        item.Idpersonalization.Add(fc.IdCustom);
                                }
                            }
                        }
                        _oResp.Data = oListForms;
                    }
                    else
                        _oResp.Data = oDataSet.Tables[0];
                }
                else
                    _oResp.InternalServerError_EN(_P.code_56);
            }
            catch (Exception e)
            {
                // Exceptions become code_55 and are traced, while a failed query alone gives
                // code_56.
                _oResp.InternalServerError_EN(_P.code_55);
                OnTraza(_sExcepcion + e.Message);
            }
            finally
            {
                OnTraza(string.Concat(_sMethod, _P.code_59));
            }
            return _oResp;
        }
        /// <summary>
        /// Returns the first table of the customization query unmapped; no $office$ substitution is
        /// made for it.
        /// </summary>
        private TInfo_Anonymous_DTO GetCustomOperation()
        {
            _oResp = new TInfo_Anonymous_DTO();
            OnTraza(_P.code_57);
            try
            {
                string sSQLQuery = Formula_SQL.GetCustom;

                DataSet oDataSet = Get_DataSet_SqlServer(BD, sSQLQuery);
                if (IsOK)
                    _oResp.Data = oDataSet.Tables[0];
                else
                    _oResp.InternalServerError_EN(_P.code_56);
            }
            catch (Exception e)
            {
                _oResp.InternalServerError_EN(_P.code_55);
                OnTraza(_sExcepcion + e.Message);
            }
            finally
            {
                OnTraza(string.Concat(_sMethod, _P.code_59));
            }
            return _oResp;
        }
        /// <summary>
        /// Same pattern as GetCustomOperation, except that the office is substituted into the
        /// cost-difference query before it runs; the first table is returned as is.
        /// </summary>
        private TInfo_Anonymous_DTO CostMonitoringOperation()
        {
            _oResp = new TInfo_Anonymous_DTO();
            OnTraza(_P.code_57);
            try
            {
                string sSQLQuery = Formula_SQL.GetCodItemByDiferentCost.Replace("$office$", BOffice);

                DataSet oDataSet = Get_DataSet_SqlServer(BD, sSQLQuery);
                if (IsOK)
                    _oResp.Data = oDataSet.Tables[0];
                else
                    _oResp.InternalServerError_EN(_P.code_56);
            }
            catch (Exception e)
            {
                _oResp.InternalServerError_EN(_P.code_55);
                OnTraza(_sExcepcion + e.Message);
            }
            finally
            {
                OnTraza(string.Concat(_sMethod, _P.code_59));
            }
            return _oResp;
        }
        #endregion
    }
}
