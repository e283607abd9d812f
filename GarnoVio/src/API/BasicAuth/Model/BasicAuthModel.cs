/*
 * Plain data holder for a branch code, a serial, a validation flag and a review date, each
 * property only reading or writing its backing field.
 */
using System;

namespace API.BasicAuth.Model
{
    public class BasicAuthModel
    {
        public BasicAuthModel() { }
        private string sCodSucursal;
        public string codsuscu { get { return sCodSucursal; } set { sCodSucursal = value; } }
        private string sSerialSaint;
        public string serialSaint { get { return sSerialSaint; } set { sSerialSaint = value; } }

        private bool bValidate;
        public bool validate { get { return bValidate; } set { bValidate = value; } }

        private System.DateTime dDate;
        /// <summary>
        /// Until set, dateRev holds DateTime.MinValue.
        /// </summary>
        public DateTime dateRev { get { return dDate; } set { dDate = value; } }




    }
}
