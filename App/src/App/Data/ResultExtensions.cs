/*
 * Extension methods that each create a new ResultConverter for the value's type and pass the value
 * to it, returning either a converted HTTP result or a status DTO.
 */
using BraneNix.DTO;

namespace App.Data
{
    internal static class ResultExtensions
    {
        public static ConvertedResult ToHttpResult<T>(this T value) where T : class
            => new ResultConverter<T>().ToResult(value);

        public static TInfoEstatus_DTO ToStatusInfo<T>(this T value) where T : class
            => new ResultConverter<T>().ToStatusInfo(value);

        public static TInfoEstatus_DTO ToStatusMessage<T>(this T value) where T : class
            => new ResultConverter<T>().ToStatusMessage(value);
    }
}
