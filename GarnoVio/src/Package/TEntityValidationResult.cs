/*
 * Collects data-annotation validation errors and turns them into a status DTO for a response. Each
 * Result method replaces the stored Errors list with its argument, so HasError and Count then
 * reflect only the latest call. With errors present, the DTO gets the error count, message text
 * and BadRequest; with none, a fresh DTO is returned untouched.
 */
namespace GarnoVio.Package
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Net;

    using GarnoVio.Package.DTO;

    public class TEntityValidationResult
    {
        #region Propiedades

        public IList<ValidationResult> Errors { get; private set; }
        public bool HasError
        {
            get
            {
                return Errors.Count > 0;
            }
        }
        public int Count
        {
            get
            {
                return Errors.Count;
            }
        }

        #endregion

        #region Constructores

        public TEntityValidationResult()
        {
        }

        /// <summary>
        /// A null argument yields an empty list, so HasError reads false instead of failing.
        /// </summary>
        public TEntityValidationResult(IList<ValidationResult> oErrors = null)
        {
            Errors = oErrors ?? new List<ValidationResult>();
        }

        ~TEntityValidationResult()
        {
        }

        #endregion

        #region Functions Errors Entity Model Binder

        /// <summary>
        /// The error count covers every error, but the loop stops after one message: three errors
        /// give Error 3 with only the first message.
        /// </summary>
        public TInfoEstatus_DTO ResultError(IList<ValidationResult> oErrors = null)
        {
            TInfoEstatus_DTO oResultErrors = new TInfoEstatus_DTO();

            Errors = oErrors ?? new List<ValidationResult>();

            if (HasError)
            {
                oResultErrors.Error = Errors.Count;

                foreach (ValidationResult error in Errors)
                {
                    oResultErrors.Mensaje += error.ErrorMessage + System.Environment.NewLine;
                    break;
                }

                oResultErrors.StatusCode = HttpStatusCode.BadRequest;
            }

            return oResultErrors;
        }

        /// <summary>
        /// Appends every message, each followed by a newline, so three errors give three lines.
        /// </summary>
        public TInfoEstatus_DTO ResultErrorAll(IList<ValidationResult> oErrors = null)
        {
            TInfoEstatus_DTO oResultErrors = new TInfoEstatus_DTO();

            Errors = oErrors ?? new List<ValidationResult>();

            if (HasError)
            {
                oResultErrors.Error = Errors.Count;

                foreach (ValidationResult error in Errors)
                {
                    oResultErrors.Mensaje += error.ErrorMessage + System.Environment.NewLine;
                }

                oResultErrors.StatusCode = HttpStatusCode.BadRequest;
            }

            return oResultErrors;
        }

        #endregion

    }
}
