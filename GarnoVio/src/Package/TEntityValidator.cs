/*
 * Runs DataAnnotations validation on any reference-type object and passes the list of
 * ValidationResult entries to TEntityValidationResult. Validar and ValidarErrorAll check every
 * property attribute, while ValidarError checks fewer. The THelperValidation extension methods
 * build a new validator for each call. Because of that, Results and IsValid can only be read when
 * a TEntityValidator instance is used directly.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GarnoVio.Package.DTO;

namespace GarnoVio.Package
{
public class TEntityValidator<T> where T : class
{
    public List<ValidationResult> Results = new List<ValidationResult>();
    private bool _IsValid;

    public bool IsValid { get => _IsValid; private set => _IsValid = value; }

    public TEntityValidationResult Validar(T obj)
    {
        // Results is replaced on every call so errors from an earlier object don't carry over.
        Results = new List<ValidationResult>();
        // A null obj makes the ValidationContext constructor throw ArgumentNullException.
        var context = new ValidationContext(obj, serviceProvider: null, items: null);
        IsValid = Validator.TryValidateObject(obj, context, Results, validateAllProperties: true);
        return new TEntityValidationResult(Results);
    }
    public TInfoEstatus_DTO ValidarError(T obj)
    {
        TEntityValidationResult result = new TEntityValidationResult();
        Results = new List<ValidationResult>();
        var context = new ValidationContext(obj, serviceProvider: null, items: null);
        // With false, Validator checks only Required attributes on properties, so errors from
        // other attributes are not reported.
        IsValid = Validator.TryValidateObject(obj, context, Results, validateAllProperties: false);
        return result.ResultError(Results);
    }

    public TInfoEstatus_DTO ValidarErrorAll(T obj)
    {
        TEntityValidationResult result = new TEntityValidationResult();
        Results = new List<ValidationResult>();
        var context = new ValidationContext(obj, serviceProvider: null, items: null);
        IsValid = Validator.TryValidateObject(obj, context, Results, validateAllProperties: true);
        return result.ResultErrorAll(Results);

    }

    ~TEntityValidator()
    {
    }
}


public static class THelperValidation
{
    public static TEntityValidationResult TValidateObject<T>(this T obj) where T : class
    {
        return new TEntityValidator<T>().Validar(obj);
    }

    public static TInfoEstatus_DTO TValidateResponseError<T>(this T obj) where T : class
    {
        return new TEntityValidator<T>().ValidarError(obj);
    }
    public static TInfoEstatus_DTO TValidateResponseErrorAll<T>(this T obj) where T : class
    {
        return new TEntityValidator<T>().ValidarErrorAll(obj);
    }
}

    
}
