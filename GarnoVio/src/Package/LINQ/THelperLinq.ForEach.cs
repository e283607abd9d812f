using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GarnoVio.Package.LINQ
{
    public static partial class THelperLinq
    {
        /// <summary>
        /// Ejecuta el delegado sobra la IEnumerable
        /// </summary>
        /// <param name="iEnumerable"></param>
        /// <param name="act"></param>
        public static void TForEach<T>(this IEnumerable<T> iEnumerable,
                                       Action<T> act)
        {
            // Enumeration is eager and stops at the first exception thrown by act. Elements
            // already handled stay handled.
            foreach (T item in iEnumerable)
            {
                act(item);
            }
        }

        /// <summary>
        /// Ejecuta n acciones secuencialmente sobre la IEnumerable
        /// </summary>
        /// <param name="iEnumerable"></param>
        /// <param name="act"></param>
        public static void TForEach<T>(this IEnumerable<T> iEnumerable,
                                       params Action<T>[] act)
        {
            // The actions run in array order on each element before the next element starts. With
            // items a, b and actions f, g the order is f(a), g(a), f(b), g(b).
            iEnumerable.TForEach(item =>
            {
                // A call with no actions leaves an empty array, so the source is still enumerated
                // but nothing runs on it.
                act.TForEach(action => action(item));
            });
        }

        /// <summary>
        /// Ejecuta el delegado indicado siempre que se cumpla la condición sobre la IEnumerable
        /// </summary>
        /// <param name="iEnumerable"></param>
        /// <param name="condicion"></param>
        /// <param name="act"></param>
        public static void TForEachIf<T>(this IEnumerable<T> iEnumerable,
                                         Func<T, bool> condicion,
                                         Action<T> act)
        {
            // The condition is called exactly once for each element, in source order. Any side
            // effects in it happen for every element, not just the matching ones.
            foreach (T item in iEnumerable)
            {
                if (condicion(item))
                {
                    act(item);
                }
            }
        }

        /// <summary>
        /// Ejecuta el delegado indicado siempre que no se cumpla la condición sobre la IEnumerable
        /// </summary>
        /// <param name="iEnumerable"></param>
        /// <param name="condicion"></param>
        /// <param name="act"></param>
        public static void TForEachIfNot<T>(this IEnumerable<T> iEnumerable,
                                            Func<T, bool> condicion,
                                            Action<T> act)
        {
            // This has the same single pass as TForEachIf, with the test negated.
            foreach (T item in iEnumerable)
            {
                if (!condicion(item))
                {
                    act(item);
                }
            }
        }

        /// <summary>
        /// Ejecuta la acción desde el índice indicado sobre la IEnumerable
        /// </summary>
        /// <param name="iEnumerable"></param>
        /// <param name="indice"></param>
        /// <param name="act"></param>
        public static void TForEachFrom<T>(this IEnumerable<T> iEnumerable,
                                           int indice,
                                           Action<T> act)
        {
            // Count() and ElementAt(idx) are called on every pass, so a sequence that is not a
            // list is walked again each time, and a lazy source is re-run on each call. A negative
            // indice gives no guard here, and ElementAt then throws ArgumentOutOfRangeException;
            // an indice at or past the count runs nothing.
            for (int idx = indice; idx < iEnumerable.Count(); idx++)
            {
                act(iEnumerable.ElementAt(idx));
            }
        }

        /// <summary>
        /// Ejecuta la acción desde el índice indicado mientras se cumple la condición sobre la IEnumerable
        /// </summary>
        /// <param name="iEnumerable"></param>
        /// <param name="indice"></param>
        /// <param name="condicion"></param>
        /// <param name="act"></param>
        public static void TForEachFromIf<T>(this IEnumerable<T> iEnumerable,
                                             int indice,
                                             Func<T, bool> condicion,
                                             Action<T> act)
        {
            // The loop stops at the first element from indice that fails the condition, so later
            // matching elements are never reached. For the values 5, 6, 1, 7 from index 0 with
            // "greater than 4", the action runs on 5 and 6 only.
            for (int idx = indice;
                 idx < iEnumerable.Count() && condicion(iEnumerable.ElementAt(idx));
                 idx++)
            {
                act(iEnumerable.ElementAt(idx));
            }
        }

        /// <summary>
        /// Ejecuta la acción desde el índice indicado mientras no se cumple la condición sobre la IEnumerable
        /// </summary>
        /// <param name="iEnumerable"></param>
        /// <param name="indice"></param>
        /// <param name="condicion"></param>
        /// <param name="act"></param>
        public static void TForEachFromIfNot<T>(this IEnumerable<T> iEnumerable,
                                                int indice,
                                                Func<T, bool> condicion,
                                                Action<T> act)
        {
            // This is the mirror of TForEachFromIf: it stops at the first element that meets the
            // condition. For 1, 2, 9, 3 with "greater than 4", the action runs on 1 and 2 only.
            for (int idx = indice;
                 idx < iEnumerable.Count() && !condicion(iEnumerable.ElementAt(idx));
                 idx++)
            {
                act(iEnumerable.ElementAt(idx));
            }
        }

        /// <summary>
        /// Ejecuta la acción sobre los elementos que cumplen la condición sobre la IEnumerable
        /// </summary>
        /// <param name="iEnumerable"></param>
        /// <param name="condicion"></param>
        /// <param name="act"></param>
        public static void TForEachWhere<T>(this IEnumerable<T> iEnumerable,
                                            Func<T, bool> condicion,
                                            Action<T> act)
        {
            // ToList runs the filter over the whole source before any action runs, so an action
            // that changes the source collection does not break this loop. It still receives only
            // the elements that matched at the time of the filtering.
            iEnumerable.Where(cond => condicion(cond))
                .ToList()
                .ForEach(item =>
                {
                    act(item);
                });
        }

        /// <summary>
        /// Ejecuta unas acciones sobre los elementos que cumplen la condición sobre la IEnumerable
        /// </summary>
        /// <param name="iEnumerable"></param>
        /// <param name="condicion"></param>
        /// <param name="actions"></param>
        public static void TForEachWhere<T>(this IEnumerable<T> iEnumerable,
                                            Func<T, bool> condicion,
                                            Action<T>[] actions)
        {
            // A null actions array throws only if at least one element matches, because the array
            // is not touched until then.
            iEnumerable.Where(cond => condicion(cond))
                .ToList()
                .ForEach(item =>
                {
                    // The loop runs from TGetIndexInicial up to that value plus Length, so it
                    // covers every action only when that start is 0. A null entry in the array
                    // throws NullReferenceException when the loop reaches it.
                    for (int idx = actions.TGetIndexInicial();
                         idx < actions.TGetIndexInicial() + actions.Length;
                         idx++)
                    {
                        actions[idx](item);
                    }
                });
        }

        /// <summary>
        /// Recorre todos los elementos de la colección de yields devolviendo el primer elemento
        /// que cumpla con el cumplimiento en el método
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="iEnumerable"></param>
        /// <param name="condicion"></param>
        /// <returns></returns>
        public static IEnumerable<T> TForEachReturnIf<T>(this IEnumerable<T> iEnumerable,
                                                         Func<T, bool> condicion)
        {
            // The method holds yield return, so these checks run only when enumeration starts and
            // not at the call. A null argument therefore throws at the first MoveNext, not where
            // the method is called.
            if (THelperValidate.TIsNull(iEnumerable))
            {
                throw THelperInfoEstatus.ArgumentNull("lowerEnumerales");
            }

            if (THelperValidate.TIsNull(condicion))
            {
                throw THelperInfoEstatus.ArgumentNull("condicion");
            }

            // Every element that meets the condition is returned, not only the first one, and the
            // source is enumerated again on each enumeration of the result.
            foreach (var item in iEnumerable)
            {
                if (condicion(item))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Recorre todos los elementos de la colección de yields devolviendo el primer elemento
        /// que no cumpla con el cumplimiento en el método
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="iEnumerable"></param>
        /// <param name="condicion"></param>
        /// <returns></returns>
        public static IEnumerable<T> TForEachReturnIfNot<T>(this IEnumerable<T> iEnumerable,
                                                            Func<T, bool> condicion)
        {
            if (THelperValidate.TIsNull(iEnumerable))
            {
                throw THelperInfoEstatus.ArgumentNull("lowerEnumerales");
            }

            if (THelperValidate.TIsNull(condicion))
            {
                throw THelperInfoEstatus.ArgumentNull("condicion");
            }

            foreach (var item in iEnumerable)
            {
                if (!condicion(item))
                {
                    yield return item;
                }
            }
        }



        /// <summary>
        /// Recorre todos los elementos de la colección de yields sobra la IEnumerable
        /// devolviendo el elemento si se cumple con el cumplimiento en el método
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="iEnumerable"></param>
        /// <param name="condicion"></param>
        /// <param name="accion"></param>
        /// <returns></returns>
        public static IEnumerable<T> TForEachReturnElementIfNot<T>(this IEnumerable<T> iEnumerable,
                                                                   Func<T, bool> condicion,
                                                                   Action<T> accion)
        {
            if (THelperValidate.TIsNull(iEnumerable))
            {
                throw THelperInfoEstatus.ArgumentNull("lowerEnumerales");
            }

            if (THelperValidate.TIsNull(condicion))
            {
                throw THelperInfoEstatus.ArgumentNull("condicion");
            }

            if (THelperValidate.TIsNull(accion))
            {
                throw THelperInfoEstatus.ArgumentNull("accion");
            }


            // Only the elements that fail the condition get the action and are yielded. It runs
            // once for each enumeration of the result.
            foreach (var item in iEnumerable)
            {
                if (!condicion(item))
                {
                    accion(item);

                    yield return item;
                }
            }
        }

        /// <summary>
        /// Recorre todos los elementos de la colección de yields sobra la IEnumerable 
        /// devolviendo el elemento si se cumple con el cumplimiento en el método
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="iEnumerable"></param>
        /// <param name="condicion"></param>
        /// <param name="accionTrue"> </param>
        /// <param name="accionFalse"></param>
        /// <returns></returns>
        public static IEnumerable<T> TForEachReturnElementIfNot<T>(this IEnumerable<T> iEnumerable,
                                                                   Func<T, bool> condicion,
                                                                   Action<T> accionTrue,
                                                                   Action<T> accionFalse)
        {
            if (THelperValidate.TIsNull(iEnumerable))
            {
                throw THelperInfoEstatus.ArgumentNull("lowerEnumerales");
            }

            if (THelperValidate.TIsNull(condicion))
            {
                throw THelperInfoEstatus.ArgumentNull("condicion");
            }

            if (THelperValidate.TIsNull(accionTrue))
            {
                throw THelperInfoEstatus.ArgumentNull("accionTrue");
            }

            if (THelperValidate.TIsNull(accionFalse))
            {
                throw THelperInfoEstatus.ArgumentNull("accionFalse");
            }


            // Here accionTrue runs when the condition is false and accionFalse runs when it is
            // true. Every element is yielded whichever branch runs.
            foreach (var item in iEnumerable)
            {
                if (!condicion(item))
                {
                    accionTrue(item);
                }
                else
                {
                    accionFalse(item);
                }

                yield return item;
            }
        }
    }
}
