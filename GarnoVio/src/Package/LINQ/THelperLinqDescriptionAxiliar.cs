namespace GarnoVio.Package.LINQ
{
    /// <summary>
    /// Texts of THelperLinq's argument checks; callers append the argument and its type.
    /// </summary>
    public static class THelperLinqDescriptionAxiliar
    {
        public const string SourceEmpty = "El origen de datos es nulo:";
        public const string IdenticalGroupMustMatch = "Falta la función que agrupa o compara los elementos: ";
    }
}
