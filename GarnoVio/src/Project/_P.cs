namespace GarnoVio.Project
{
    /// <summary>
    /// Message texts of the formula (recipe) BLL, by message number.
    /// </summary>
    public static class _P
    {
        public const string code_5 = "Registro exitoso.";
        public const string code_26 = "Error ejecutando la consulta.";
        public const string code_31 = "No se recibieron datos.";
        public const string code_39 = "Error consultando la receta.";
        public const string code_51 = "El código del artículo es requerido.";
        public const string code_55 = "Error consultando la lista de recetas.";
        public const string code_56 = "No se pudo procesar la información en la base de datos.";
        public const string code_57 = "Consultando la lista de recetas.";
        public const string code_58 = "Error inesperado consultando la receta.";
        public const string code_59 = ": fin.";
        public const string code_150 = "Inicio de ";
        public const string code_153 = ".";
        public const string code_158 = "Error inesperado guardando la receta.";
        public const string code_159 = ": fin.";
        public const string code_160 = "La receta no tiene detalle.";
        public const string code_161 = "El código del artículo de la receta es requerido.";
        public const string code_162 = "El precio de la receta es requerido.";
    }

    /// <summary>
    /// Validation texts of the formula BLL; errorDataDuplicate_253 is the part of SQL Server's
    /// duplicate-key message the BLL looks for.
    /// </summary>
    public static class _Validate
    {
        public const string notDataText_251 = "No hay datos para el artículo indicado.";
        public const string errorDataDuplicate_253 = "duplicate key";
    }
}
