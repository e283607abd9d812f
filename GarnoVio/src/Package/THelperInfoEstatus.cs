/*
 * Builds TInfoEstatus_DTO status values and raises exceptions for the package. Each DTO factory
 * pairs an error number, a message, an HTTP status code and a TTypeError, plus a developer message
 * in the longer forms. Short forms fix the number and type. Long forms take the number and message
 * in either order and default the status and type. Helpers typed to return Exception throw inside
 * their own body, while ToException and the Exception extensions only build values.
 */
using System;
using System.Net;
using GarnoVio.Package.DTO;
namespace GarnoVio.Package
{
    public static class THelperInfoEstatus
    {

        public static TInfoEstatus_DTO ErrorObjEmpty(string sMensaje)
        {
            return new TInfoEstatus_DTO(1001, sMensaje, HttpStatusCode.NotFound, TTypeError.Err_ObjEmpty);
        }

        /// <summary>
        /// This overload and the next differ only in parameter order, so ErrorObjEmpty(5, "x") and
        /// ErrorObjEmpty("x", 5) build the same DTO.
        /// </summary>
        public static TInfoEstatus_DTO ErrorObjEmpty(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.NotFound, TTypeError oErrType = TTypeError.Err_ObjEmpty, string sMensajeDev = "")
        {
            return new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, oErrType, sMensajeDev);
        }

        public static TInfoEstatus_DTO ErrorObjEmpty(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.NotFound, TTypeError oErrType = TTypeError.Err_ObjEmpty, string sMensajeDev = "")
        {
            return new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, oErrType, sMensajeDev);
        }

        /// <summary>
        /// Each helper here declares Exception as its return type but throws itself, so in "throw
        /// THelperInfoEstatus.NoMatch()" the outer throw is never reached. MoreThanOneElement,
        /// MoreThanOneMatch, NoElements and NoMatch all throw InvalidOperationException, so a catch
        /// cannot tell them apart by type.
        /// </summary>
        public static Exception ArgumentException() { throw new System.ArgumentException(); }
        public static Exception ArgumentNull() { throw new System.ArgumentNullException(); }
        public static Exception ArgumentOutOfRange() { throw new System.ArgumentOutOfRangeException(); }
        public static Exception MoreThanOneElement() { throw new System.InvalidOperationException(); }
        public static Exception MoreThanOneMatch() { throw new System.InvalidOperationException(); }
        public static Exception NoElements() { throw new System.InvalidOperationException(); }
        public static Exception NoMatch() { throw new System.InvalidOperationException(); }
        public static Exception NotSupported() { throw new System.NotSupportedException(); }
        public static Exception NotImplemented() { throw new System.NotImplementedException(); }

        /// <summary>
        /// For ArgumentNull and ArgumentOutOfRange the single string goes to the .NET constructor
        /// that takes a parameter name, not a message.
        /// </summary>
        public static Exception ArgumentException(string sMensaje) { throw new System.ArgumentException(sMensaje); }
        public static Exception ArgumentNull(string sMensaje) { throw new System.ArgumentNullException(sMensaje); }
        public static Exception ArgumentOutOfRange(string sMensaje) { throw new System.ArgumentOutOfRangeException(sMensaje); }
        public static Exception MoreThanOneElement(string sMensaje) { throw new System.InvalidOperationException(sMensaje); }
        public static Exception MoreThanOneMatch(string sMensaje) { throw new System.InvalidOperationException(sMensaje); }
        public static Exception NoElements(string sMensaje) { throw new System.InvalidOperationException(sMensaje); }
        public static Exception NoMatch(string sMensaje) { throw new System.InvalidOperationException(sMensaje); }
        public static Exception NotSupported(string sMensaje) { throw new System.NotSupportedException(sMensaje); }
        public static Exception NotImplemented(string sMensaje) { throw new System.NotImplementedException(sMensaje); }


        /// <summary>
        /// Takes a string and throws a plain Exception; overload resolution separates it from the
        /// Exception extension TException below by its first parameter type.
        /// </summary>
        public static Exception TException(string sMensaje)
        {
            throw new Exception(sMensaje);
        }

        /// <summary>
        /// ExInternalServerError and ExNotFound both throw a plain System.Exception with no status
        /// code attached, so catching code sees no difference between them beyond the message.
        /// </summary>
        public static Exception ExInternalServerError()
        {
            throw new System.Exception();
        }
        public static Exception ExInternalServerError(string sMensaje)
        {
            throw new Exception(sMensaje);
        }

        public static Exception ExNotFound()
        {
            throw new System.Exception();
        }
        public static Exception ExNotFound(string sMensaje)
        {
            throw new Exception(sMensaje);
        }

        /// <summary>
        /// Unlike the helpers above, this returns the exception without throwing it, using the
        /// object's ToString as the message. Called on a null reference, obj.ToString() throws
        /// NullReferenceException.
        /// </summary>
        public static Exception ToException(this object obj)
        {
            return new System.Exception(obj.ToString());
        }

        /// <summary>
        /// Uses the parameterless constructor, so every field value comes from the DTO's own
        /// defaults.
        /// </summary>
        public static TInfoEstatus_DTO NewInfoEstatus()
        {
            return new TInfoEstatus_DTO();
        }

        /// <summary>
        /// Defaults to OK and Err_NA, so InfoEstatus(7, "x") yields a non-zero number with a
        /// success status unless the caller passes one.
        /// </summary>
        public static TInfoEstatus_DTO InfoEstatus(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.OK, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            return new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, oErrType, sMensajeDev);
        }

        public static TInfoEstatus_DTO InfoEstatus(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.OK, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            return new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, oErrType, sMensajeDev);
        }

        /// <summary>
        /// Wraps a caught exception with the number defaulting to 1, ex.Message as the message,
        /// InternalServerError and Err_Exception. The stack trace and any inner exception are not
        /// carried into the DTO.
        /// </summary>
        public static TInfoEstatus_DTO TException(this Exception ex, int nError = 1)
        {
            return new TInfoEstatus_DTO(nError, ex.Message, HttpStatusCode.InternalServerError, TTypeError.Err_Exception);
        }

        /// <summary>The same, with where it happened as the developer's text.</summary>
        public static TInfoEstatus_DTO TException(this Exception ex, string sMensajeDev)
        {
            return new TInfoEstatus_DTO(1, ex.Message, HttpStatusCode.InternalServerError, TTypeError.Err_Exception, sMensajeDev);
        }

        /// <summary>
        /// The short form fixes 1002 and Err_Exception, while the two long forms default the type
        /// to Err_NA.
        /// </summary>
        public static TInfoEstatus_DTO InternalServerError(string sMensaje)
        {
            return new TInfoEstatus_DTO(1002, sMensaje, HttpStatusCode.InternalServerError, TTypeError.Err_Exception);
        }
        public static TInfoEstatus_DTO InternalServerError(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.InternalServerError, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            return new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, oErrType, sMensajeDev);
        }
        public static TInfoEstatus_DTO InternalServerError(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.InternalServerError, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            return new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, oErrType, sMensajeDev);
        }

        /// <summary>
        /// Fixes 1003 and Err_NotFound, whereas the long forms default to Err_NA, so NotFound("x")
        /// and NotFound("x", 1003) differ in type.
        /// </summary>
        public static TInfoEstatus_DTO NotFound(string sMensaje)
        {
            return new TInfoEstatus_DTO(1003, sMensaje, HttpStatusCode.NotFound, TTypeError.Err_NotFound);
        }
        public static TInfoEstatus_DTO NotFound(int nError, string sMensaje, HttpStatusCode oStatusCode = HttpStatusCode.NotFound, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            return new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, oErrType, sMensajeDev);
        }
        public static TInfoEstatus_DTO NotFound(string sMensaje, int nError, HttpStatusCode oStatusCode = HttpStatusCode.NotFound, TTypeError oErrType = TTypeError.Err_NA, string sMensajeDev = "")
        {
            return new TInfoEstatus_DTO(nError, sMensaje, oStatusCode, oErrType, sMensajeDev);
        }

        /// <summary>
        /// Number 0 with an empty message; OK(string) below differs only by carrying a message.
        /// </summary>
        public static TInfoEstatus_DTO OK()
        {
            return new TInfoEstatus_DTO(0, "", HttpStatusCode.OK, TTypeError.Err_NA);
        }

        public static TInfoEstatus_DTO OK(string sMensaje)
        {
            return new TInfoEstatus_DTO(0, sMensaje, HttpStatusCode.OK, TTypeError.Err_NA);
        }
        /// <summary>
        /// Accepted and Created both use number 0 and an empty message. Created passes
        /// HttpStatusCode.OK, so its fields equal those of OK().
        /// </summary>
        public static TInfoEstatus_DTO Accepted()
        {
            return new TInfoEstatus_DTO(0, "", HttpStatusCode.Accepted, TTypeError.Err_NA);
        }
        public static TInfoEstatus_DTO Created()
        {
            return new TInfoEstatus_DTO(0, "", HttpStatusCode.OK, TTypeError.Err_NA);
        }

    }

}
