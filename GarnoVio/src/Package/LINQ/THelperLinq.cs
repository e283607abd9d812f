using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarnoVio.Package.LINQ
{
    /// <summary>
    /// Every method here either runs its delegates on the calling thread, or wraps them in a new
    /// Task that is started on the default scheduler. The Async variants that return void hand back
    /// no task, so the caller cannot await them, check their result, or observe their exceptions.
    /// </summary>
    public static partial class THelperLinq
    {
        /// <summary>
        /// Ejecución de acciones mediante TAction, sincrona
        /// </summary>
        /// <param name="oActionExec"></param>
        public static void TRunAsAction(Action oActionExec)
        {
            // Ejection
            try
            {
                // Sync
                oActionExec.Invoke();

            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Ejecución de acciones mediante TAction, asincrona
        /// </summary>
        /// <param name="oActionExec"></param>
        public static void TRunAsActionAsync(Action oActionExec)
        {
            // Ejection
            try
            {
                // Async
                Task xTask = new Task(oActionExec);
                // Start queues the action on the thread pool and returns at once. An exception
                // thrown by the action is stored on this local task, which is then dropped, so it
                // never reaches the caller of TRunAsActionAsync.
                xTask.Start();
            }
            catch (Exception ex) { throw ex; }
        }

        //// Actions
        /// <summary>
        /// Ejecutar ejecución mediante acción en Action<T>, sincrona
        /// Nota: los parametros de entrada debe ser un objeto de tipo primario
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oActionExec"></param>
        public static void TAction<T>(this T obj, Action<T> oActionExec)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oActionExec))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oActionExec");
            }

            // Runs on the calling thread, so any exception from the action goes straight to the
            // caller.
            oActionExec(obj);
        }
        /// <summary>
        /// Ejecutar ejecución mediante acción en Action<T>, asincrona
        /// Nota: los parametros de entrada debe ser un objeto de tipo primario
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oActionExec"></param>
        public static void TActionAsync<T>(this T obj, Action<T> oActionExec)
        {
            // The lambda captures obj and oActionExec, so both are read when the task runs, not
            // when this method is called. If obj is a reference type, changes made to it by the
            // caller after this call may be seen by the action.
            Task xTask = new Task(() =>
            {
                oActionExec(obj);
            });
            // Returns before the action has run. Nothing here waits for the task or keeps a
            // reference to it.
            xTask.Start();
        }

        /// <summary>
        /// Ejecutar ejecución mediante acción en Action<T>[], sincrona
        /// Nota: los parametros de entrada debe ser un objeto de tipo primario
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oActionExec"></param>
        public static void TAction<T>(this T obj, params Action<T>[] oActionExec)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oActionExec))
            {
                THelperInfoEstatus.ArgumentNull("oActionExec");
            }

            // Actions run in array order, one after another. If one action throws, the remaining
            // actions are not run. An empty params array runs nothing.
            for (int i = 0; i < oActionExec.Length; i += 1)
            {
                oActionExec[i](obj);
            }
        }
        /// <summary>
        /// Ejecutar ejecución mediante acción en Action<T>[], asincrona
        /// Nota: los parametros de entrada debe ser un objeto de tipo primario
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oActionExec"></param>
        public static void TActionAsync<T>(this T obj, params Action<T>[] oActionExec)
        {
            // All actions run one after another inside a single background task, not in parallel,
            // so their array order is kept. The array is captured by reference, so writes the
            // caller makes to it before the task runs are seen by the loop.
            Task xTask = new Task(() =>
            {
                for (int i = 0; i < oActionExec.Length; i += 1)
                {
                    oActionExec[i](obj);
                }
            });
            // If an action throws, the loop stops inside the task and the exception stays on the
            // discarded task.
            xTask.Start();
        }

        // Condicionales, IF
        /// <summary>
        /// Aplicar una action por excepcion mediante un predictado pasando acciones como parametro a la validación y condicional a validar
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oActionExec"></param>
        public static void TActionIf<T>(this T obj, Func<T, bool> oPred, Action<T> oActionExec)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oPred))
            {
                var xvRequireException = THelperInfoEstatus.ArgumentNull("oPred");
            }
            if (true == THelperValidate.TIsNull(oActionExec))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oActionExec");
            }

            // The predicate is called exactly once, and only when it returns true does the action
            // run. When it returns false, the method does nothing.
            if (oPred(obj))
            {
                oActionExec(obj);
            }
        }
        /// <summary>
        /// Aplicar una action por excepcion mediante un predictado pasando acciones como parametro a la validación y condicional a validar, asincrono
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oActionExec"></param>
        public static void TActionIfAsync<T>(this T obj, Func<T, bool> oPred, Action<T> oActionExec)
        {
            // Both the predicate and the action run on the background thread, so the predicate
            // sees obj as it is when the task runs.
            Task xTask = new Task(() =>
            {
                if (oPred(obj))
                {
                    oActionExec(obj);
                }
            });
            // Returns before the predicate has been evaluated.
            xTask.Start();
        }

        /// <summary>
        /// Aplicar una acción por condicional ya sea <b>IF</b> o <b>ELSE</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso <b>ELSE</b>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oActionExec"></param>
        /// <param name="oActionElse"></param>
        public static void TActionIf<T>(this T obj, Func<T, bool> oPred, Action<T> oActionExec, Action<T> oActionElse)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oPred))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oPred");
            }
            if (true == THelperValidate.TIsNull(oActionExec))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oActionExec");
            }
            if (true == THelperValidate.TIsNull(oActionElse))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oActionElse");
            }

            // The predicate is evaluated once, and exactly one of the two actions runs.
            if (oPred(obj))
            {
                oActionExec(obj);
            }
            else
            {
                oActionElse(obj);
            }
        }
        /// <summary>
        /// Aplicar una acción por condicional ya sea <b>IF</b> o <b>ELSE</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso <b>ELSE</b>, asincrono
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oActionExec"></param>
        /// <param name="oActionElse"></param>
        public static void TActionIfAsync<T>(this T obj, Func<T, bool> oPred, Action<T> oActionExec, Action<T> oActionElse)
        {
            // The predicate and whichever branch it selects both run inside the same task, so the
            // branch always sees the same evaluation of the predicate.
            Task xTask = new Task(() =>
            {
                if (oPred(obj))
                {
                    oActionExec(obj);
                }
                else
                {
                    oActionElse(obj);
                }
            });
            xTask.Start();
        }

        /// <summary>
        /// Aplicar una acción por condicional NOT mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso contrario
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oActionExec"></param>
        public static void TActionIfNot<T>(this T obj, Func<T, bool> oPred, Action<T> oActionExec)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oPred))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oPred");
            }
            if (true == THelperValidate.TIsNull(oActionExec))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oActionExec");
            }

            // This is the inverse of TActionIf: the action runs only when the predicate returns
            // false.
            if (false == oPred(obj))
            {
                oActionExec(obj);
            }
        }
        /// <summary>
        /// Aplicar una acción por condicional NOT mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso contrario, asincrono
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oActionExec"></param>
        public static void TActionIfNotAsync<T>(this T obj, Func<T, bool> oPred, Action<T> oActionExec)
        {
            Task xTask = new Task(() =>
            {
                // Runs on the background thread. The action runs only when the predicate returns
                // false.
                if (false == oPred(obj))
                {
                    oActionExec(obj);
                }
            });
            xTask.Start();
        }

        /// <summary>
        /// Aplicar una acción por condicional NOT ya sea <b>IF</b> o <b>ELSE</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso <b>ELSE</b>
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oActionExec"></param>
        /// <param name="oActionElse"></param>
        public static void TActionIfNot<T>(this T obj, Func<T, bool> oPred, Action<T> oActionExec, Action<T> oActionElse)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oPred))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oPred");
            }
            if (true == THelperValidate.TIsNull(oActionExec))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oActionExec");
            }
            if (true == THelperValidate.TIsNull(oActionElse))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oActionElse");
            }

            // The branches are swapped compared with TActionIf: oActionExec runs when the
            // predicate is false, and oActionElse runs when it is true.
            if (false == oPred(obj))
            {
                oActionExec(obj);
            }
            else
            {
                oActionElse(obj);
            }
        }
        /// <summary>
        /// Aplicar una acción por condicional NOT ya sea <b>IF</b> o <b>ELSE</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso <b>ELSE</b>, asincrono
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oActionExec"></param>
        /// <param name="oActionElse"></param>
        public static void TActionIfNotAsync<T>(this T obj, Func<T, bool> oPred, Action<T> oActionExec, Action<T> oActionElse)
        {
            Task xTask = new Task(() =>
            {
                // Same swapped branches as the synchronous version, evaluated once inside the
                // task.
                if (false == oPred(obj))
                {
                    oActionExec(obj);
                }
                else
                {
                    oActionElse(obj);
                }
            });
            xTask.Start();
        }

        // Func<> / Void<>

        // Func<>
        /// <summary>
        /// Ejecutar y devolver un valor
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oPred"></param>
        /// <returns></returns>
        public static T ExecuteFunc<T>(Func<T> oPred)
        {
            // Any exception from the delegate is caught and not rethrown; the caller gets
            // default(T) instead. For example, if T is int the result is 0, and if T is a
            // reference type it is null. A caller therefore cannot tell a failure from a delegate
            // that really returned that value.
            try
            {
                // Return
                return oPred();

            }
            catch
            {
                // Return default
                return default(T);
            }

        }

        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una función mediante un predictado,
        /// utilizado en forma <b>IF</b>, en caso de no cumplir pasa al siguiente elemento, asincrono
        /// </summary>
        /// <param name="oData"></param>
        /// <param name="oDel"></param>
        /// <returns></returns>
        public static IEnumerable<T> TApplyFuncDelIfAsync<T>(this IEnumerable<T> oData, TLQDelFunc<T> oDel)
        {
            // The task only builds the iterator; it does not run oDel. Filtering happens later, on
            // whichever thread enumerates the returned sequence.
            Task<IEnumerable<T>> xTask = new Task<IEnumerable<T>>(() =>
            {
                return oData.TApplyFuncDelIf(oDel);
            });
            xTask.Start();

            // Result blocks the calling thread until the task finishes, so this method returns
            // synchronously with the same lazy sequence TApplyFuncDelIf would give.
            return xTask.Result;
        }

        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una función mediante un predictado,
        /// utilizado en forma <b>IF NOT</b>, en caso de cumplir pasa al siguiente elemento, asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oData"></param>
        /// <param name="oDel"></param>
        /// <returns></returns>
        public static IEnumerable<T> TApplyFuncDelIfNotAsync<T>(this IEnumerable<T> oData, TLQDelFunc<T> oDel)
        {
            // As in TApplyFuncDelIfAsync, only construction of the iterator runs on the task. oDel
            // runs when the caller enumerates the result.
            Task<IEnumerable<T>> xTask = new Task<IEnumerable<T>>(() =>
            {
                return oData.TApplyFuncDelIfNot(oDel);
            });
            xTask.Start();

            // Blocks the caller until the task has produced the iterator.
            return xTask.Result;
        }

        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una función mediante un predictado,
        /// utilizado en forma <b>IF</b>, en caso de no cumplir pasa al siguiente elemento
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oData"></param>
        /// <param name="oDel"></param>
        /// <returns></returns>
        public static T TApplyFuncItemDelIf<T>(this IEnumerable<T> oData, TLQDelFunc<T> oDel)
        {
            // Validation
            foreach (T Datos in oData)
            {
                // Enumeration stops at the first item for which oDel returns true, so later items
                // are never passed to oDel.
                if (true == oDel(Datos))
                {
                    return Datos;
                }
            }

            // Reached when no item matches or the input is empty. default(T) cannot be told apart
            // from a matching item whose value is already default, for example 0 or null.
            return default(T);
        }
        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una función mediante un predictado,
        /// utilizado en forma <b>IF</b>, en caso de no cumplir pasa al siguiente elemento, asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oData"></param>
        /// <param name="oDel"></param>
        /// <returns></returns>
        public static T TApplyFuncItemDelIfAsync<T>(this IEnumerable<T> oData, TLQDelFunc<T> oDel)
        {
            // Unlike the sequence variants, the whole search runs inside the task, because
            // TApplyFuncItemDelIf is not lazy.
            Task<T> xTask = new Task<T>(() =>
            {
                return oData.TApplyFuncItemDelIf(oDel);
            });
            xTask.Start();

            // Result blocks the caller until the search is done. If oDel or the enumeration
            // throws, the exception surfaces here wrapped in an AggregateException.
            return xTask.Result;
        }

        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una función mediante un predictado,
        /// utilizado en forma <b>IF NOT</b>, en caso de cumplir pasa al siguiente elemento
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oData"></param>
        /// <param name="oDel"></param>
        /// <returns></returns>
        public static T TApplyFuncItemDelIfNot<T>(this IEnumerable<T> oData, TLQDelFunc<T> oDel)
        {
            // Validation
            foreach (T Datos in oData)
            {
                // Returns the first item for which oDel returns false; later items are not
                // evaluated.
                if (false == oDel(Datos))
                {
                    return Datos;
                }
            }

            // Reached when every item passes oDel or the input is empty.
            return default(T);
        }
        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una función mediante un predictado,
        /// utilizado en forma <b>IF NOT</b>, en caso de cumplir pasa al siguiente elemento, asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oData"></param>
        /// <param name="oDel"></param>
        /// <returns></returns>
        public static T TApplyFuncItemDelIfNotAsync<T>(this IEnumerable<T> oData, TLQDelFunc<T> oDel)
        {
            // The search runs entirely inside the task.
            Task<T> xTask = new Task<T>(() =>
            {
                return oData.TApplyFuncItemDelIfNot(oDel);
            });
            xTask.Start();

            // Blocks until the search is done. Exceptions surface as an AggregateException.
            return xTask.Result;
        }

        // Void<>
        /// <summary>
        /// Ejecutar ejecución mediante acción en TLQDelVoid<T>, sincrona
        /// Nota: los parametros de entrada debe ser un objeto de tipo primario
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDel<T>(this T obj, TLQDelVoid<T> oDel)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oDel))
            {
                THelperInfoEstatus.ArgumentNull("oDel");
            }

            // Runs on the calling thread; exceptions reach the caller.
            oDel(obj);
        }
        /// <summary>
        /// Ejecutar ejecución mediante acción en TLQDelVoid<T>, asincrona
        /// Nota: los parametros de entrada debe ser un objeto de tipo primario
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDelAsync<T>(this T obj, TLQDelVoid<T> oDel)
        {
            // The delegate runs later on the thread pool. Exceptions stay on the discarded task.
            Task xTask = new Task(() =>
            {
                oDel(obj);
            });
            xTask.Start();
        }

        /// <summary>
        /// Ejecutar ejecución mediante acción en TLQDelVoid<T>[], sincrona
        /// Nota: los parametros de entrada debe ser un objeto de tipo primario
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDel<T>(this T obj, params TLQDelVoid<T>[] oDel)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oDel))
            {
                THelperInfoEstatus.ArgumentNull("oDel");
            }

            // Delegates run in array order. If one throws, the rest are skipped. An empty array
            // runs nothing.
            for (int i = 0; i < oDel.Length; i += 1)
            {
                oDel[i](obj);
            }
        }
        /// <summary>
        /// Ejecutar ejecución mediante acción en TLQDelVoid<T>[], asincrona
        /// Nota: los parametros de entrada debe ser un objeto de tipo primario
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDelAsync<T>(this T obj, params TLQDelVoid<T>[] oDel)
        {
            Task xTask = new Task(() =>
            {
                // All delegates run one after another in a single task, keeping array order.
                for (int i = 0; i < oDel.Length; i += 1)
                {
                    oDel[i](obj);
                }
            });
            xTask.Start();
        }

        // Condicionales
        // IF
        /// <summary>
        /// Aplicar una acción por condicional <b>IF</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDelIf<T>(this T obj, Func<T, bool> oPred, TLQDelVoid<T> oDel)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oPred))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oPred");
            }
            if (true == THelperValidate.TIsNull(oDel))
            {
                THelperInfoEstatus.ArgumentNull("oDel");
            }

            // Validation
            if (oPred(obj))
            {
                // Runs only when the predicate returns true; otherwise nothing happens.
                oDel(obj);
            }
        }
        /// <summary>
        /// Aplicar una acción por condicional <b>IF</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar, asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDelIfAsync<T>(this T obj, Func<T, bool> oPred, TLQDelVoid<T> oDel)
        {
            // The predicate and oDel both run on the background thread.
            Task xTask = new Task(() =>
            {
                if (oPred(obj))
                {
                    oDel(obj);
                }
            });
            xTask.Start();
        }

        /// <summary>
        /// Aplicar una acción por condicional ya sea <b>IF</b> o <b>ELSE</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso <b>ELSE</b>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oDel"></param>
        /// <param name="oDelElse"></param>
        public static void TApplyVoidDelIf<T>(this T obj, Func<T, bool> oPred, TLQDelVoid<T> oDel, TLQDelVoid<T> oDelElse)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oPred))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oPred");
            }
            if (true == THelperValidate.TIsNull(oDel))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oDel");
            }
            if (true == THelperValidate.TIsNull(oDelElse))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oDelElse");
            }

            // Validation
            if (oPred(obj))
            {
                // The predicate is called once, and exactly one of oDel or oDelElse runs.
                oDel(obj);
            }
            else
            {
                oDelElse(obj);
            }
        }
        /// <summary>
        /// Aplicar una acción por condicional ya sea <b>IF</b> o <b>ELSE</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso <b>ELSE</b>, asincrona
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oDel"></param>
        /// <param name="oDelElse"></param>
        public static void TApplyVoidDelIfAsync<T>(this T obj, Func<T, bool> oPred, TLQDelVoid<T> oDel, TLQDelVoid<T> oDelElse)
        {
            // The branch selection and the selected delegate run together in the task.
            Task xTask = new Task(() =>
            {
                if (oPred(obj))
                {
                    oDel(obj);
                }
                else
                {
                    oDelElse(obj);
                }
            });
            xTask.Start();
        }

        // IF NOT
        /// <summary>
        /// Aplicar una acción por condicional <b>IF NOT</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDelIfNot<T>(this T obj, Func<T, bool> oPred, TLQDelVoid<T> oDel)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oPred))
            {
                THelperInfoEstatus.ArgumentNull("oPred");
            }
            if (true == THelperValidate.TIsNull(oDel))
            {
                THelperInfoEstatus.ArgumentNull("oDel");
            }

            // Validation
            if (false == oPred(obj))
            {
                // This is the inverse condition: oDel runs only when the predicate returns false.
                oDel(obj);
            }
        }
        /// <summary>
        /// Aplicar una acción por condicional <b>IF NOT</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar, asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDelIfNotAsync<T>(this T obj, Func<T, bool> oPred, TLQDelVoid<T> oDel)
        {
            // Runs on the background thread. oDel runs only when the predicate returns false.
            Task xTask = new Task(() =>
            {
                if (false == oPred(obj))
                {
                    oDel(obj);
                }
            });
            xTask.Start();
        }

        /// <summary>
        /// Aplicar una acción por condicional ya sea <b>IF NOT</b> o <b>ELSE</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso <b>ELSE</b>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oDel"></param>
        /// <param name="oDelElse"></param>
        public static void TApplyVoidDelIfNot<T>(this T obj, Func<T, bool> oPred, TLQDelVoid<T> oDel, TLQDelVoid<T> oDelElse)
        {
            if (true == THelperValidate.TIsNull(obj))
            {
                THelperInfoEstatus.ArgumentNull("obj");
            }
            if (true == THelperValidate.TIsNull(oPred))
            {
                Exception xException = THelperInfoEstatus.ArgumentNull("oPred");
            }
            if (true == THelperValidate.TIsNull(oDel))
            {
                THelperInfoEstatus.ArgumentNull("oDel");
            }
            if (true == THelperValidate.TIsNull(oDelElse))
            {
                THelperInfoEstatus.ArgumentNull("oDelElse");
            }

            // Validation
            if (false == oPred(obj))
            {
                // The branches are swapped compared with TApplyVoidDelIf: oDel runs on false, and
                // oDelElse runs on true.
                oDel(obj);
            }
            else
            {
                oDelElse(obj);
            }
        }
        /// <summary>
        /// Aplicar una acción por condicional ya sea <b>IF NOT</b> o <b>ELSE</b> mediante un predictado pasando acciones como parametro a la validación y condicional a validar o en caso <b>ELSE</b>, asincrona
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="oPred"></param>
        /// <param name="oDel"></param>
        /// <param name="oDelElse"></param>
        public static void TApplyVoidDelIfNotAsync<T>(this T obj, Func<T, bool> oPred, TLQDelVoid<T> oDel, TLQDelVoid<T> oDelElse)
        {
            // Validation
            Task xTask = new Task(() =>
            {
                // Same swapped branches, evaluated once inside the task.
                if (false == oPred(obj))
                {
                    oDel(obj);
                }
                else
                {
                    oDelElse(obj);
                }
            });
            xTask.Start();
        }

        // Aplicaciones Void<>
        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una acción
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oData"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDel<T>(this IEnumerable<T> oData, TLQDelVoid<T> oDel)
        {
            // Validation

            foreach (T Datos in oData)
            {
                // Eager: the whole input is enumerated here, in order. An exception from oDel
                // stops the loop partway, leaving later items unprocessed.
                oDel(Datos);
            }
        }

        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una acción, asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oData"></param>
        /// <param name="oDel"></param>
        public static void TApplyVoidDelAsync<T>(this IEnumerable<T> oData, TLQDelVoid<T> oDel)
        {
            // Enumeration of oData itself happens on the background thread, so the source must
            // tolerate being read from another thread while the caller continues.
            Task xTask = new Task(() =>
            {
                oData.TApplyVoidDel(oDel);
            });
            // Returns before any item has been processed.
            xTask.Start();
        }

        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una acción y devolver el elemento, asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oData"></param>
        /// <param name="oActionExec"></param>
        public static IEnumerable<T> TForEachReturnElementAsync<T>(this IEnumerable<T> oData, Action<T> oActionExec)
        {
            Task<IEnumerable<T>> xTask = new Task<IEnumerable<T>>(() =>
            {
                return oData.TForEachReturnElement(oActionExec);
            });
            xTask.Start();

            return xTask.Result;
        }

        /// <summary>
        /// Aplicar sobre cada elemento del iterador o enumerado la ejecución de una acción mediante un predictado,
        /// utilizado en forma <b>IF</b>, en caso de no cumplir pasa al siguiente elemento, asincrono
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oData"></param>
        /// <param name="oPred"></param>
        /// <param name="oActionExec"></param>
        public static IEnumerable<T> TForEachReturnElementIfAsync<T>(this IEnumerable<T> oData, Func<T, bool> oPred, Action<T> oActionExec)
        {
            // The task only creates the iterator. The predicate and the action run when the caller
            // enumerates the returned sequence.
            Task<IEnumerable<T>> xTask = new Task<IEnumerable<T>>(() =>
            {
                return oData.TForEachReturnElementIf(oPred, oActionExec);
            });
            xTask.Start();

            // Result blocks until the iterator exists, so this returns the same lazy sequence as
            // the synchronous version.
            return xTask.Result;
        }
    }
}
