using System.Collections.Generic;

namespace GarnoVio.Package.LINQ
{
    /// <summary>
    /// Clase principal para manejo de expresiones LINQ.
    /// </summary>
    public static partial class THelperLinq
    {
        #region [ FUNCIONES ]
        /// <summary>
        /// Enumera todos los objetos de una lista.
        /// </summary>
        /// <typeparam name="TObjeto">Objeto de la lista</typeparam>
        /// <param name="ev_ListObjetos">Lista con todos los objetos</param>
        /// <returns>Lista de objetos si se cumple</returns>
        public static IEnumerable<TObjeto> TForeachListaLinq<TObjeto>(IEnumerable<TObjeto> ev_ListObjetos)
        {
            // Because this method is an iterator, the null check runs only when enumeration
            // begins, not when the method is called, so a missing list surfaces at the first
            // MoveNext.
            if (THelperValidate.TIsNull(ev_ListObjetos))
            {
                throw THelperInfoEstatus.ArgumentNull(nameof(ev_ListObjetos));
            }

            // Items are yielded lazily, and the source is walked again on every new enumeration.
            foreach (TObjeto Objeto in ev_ListObjetos)
            {
                yield return Objeto;
            }
        }

        #endregion [ FUNCIONES ]

    }
}
