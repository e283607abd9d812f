/*
 * Loads the tax list from the project database through the inherited dataset helper and returns it
 * in an anonymous response. The query runs inside a self-started Task so callers can await it.
 */
using System;
using CalvoTia.Config;
using GarnoVio.Project.Sql;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;

namespace GarnoVio.Project.BLL
{
    public class TaxesBLL:TBase_GarnoVioProject
    {
        public TaxesBLL()
        {

        }
        public TaxesBLL(string sKey):base(sKey)
        {

        }
        public TaxesBLL(string sKey, string sLang) : base(sKey, sLang)
        {

        }
        #region GetTaxes
        public Task<TInfo_Anonymous_DTO> GetTaxes()
        {
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                
                try
                {
                    // Only the table named RESULTS is returned; if the dataset has no such table,
                    // the indexer yields null.
                    _oResp.Data = Get_DataSet_SqlServer(BD, TaxesSQL.GetTaxes).Tables["RESULTS"];

                }
                catch (Exception)
                {
                    // Any failure is reduced to the fixed message e, and nothing is logged.
                    _oResp.InternalServerError_EN("e");
                }
               
                return _oResp;
            });

            oTask.Start();
            return oTask;
        }
        #endregion
        #region Destructor
        ~TaxesBLL()
        {

        }
        #endregion

    }
}
