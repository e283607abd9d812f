/*
 * A generic list backed by one plain array whose length is the item count, with no spare capacity.
 * Add, Insert, RemoveAt and Remove each build a new array one slot larger or smaller, copy the
 * kept items into it, then swap it into the field. Remove finds the item with Array.IndexOf and
 * passes its position to RemoveAt. The indexer, CopyTo and the enumerator all read whatever array
 * is current, and Clear swaps in an empty one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GarnoVio.Package.Collections
{
    /// <summary>
    /// COLECCION DE OBJETOS
    /// </summary>
    public class GarnoVioList<T> : IEnumerable<T>, IEnumerable, IList<T>, ICollection<T>
    {
        // MEMBRIA DE CLASE ///////////////////////////////
        public const Int32 MAX_COUNT = 0;
        /// <summary>
        /// This is the only state, and every mutating method replaces the reference instead of
        /// resizing in place, so its Length is what Count reports.
        /// </summary>
        private T[] ArrayList = new T[0];

        // PACKAGE API === === === === === === === === === === = 
        public GarnoVioList() { }
        public GarnoVioList(Int32 nCount)
        {
            ArrayList = new T[0];

            if (nCount <= 0)
                throw new ArgumentNullException(@"Count can be negative number.");

            // The list starts with nCount default-valued slots, so Count is nCount at once and a
            // later Add appends after them instead of filling them; zero or a negative count
            // throws before this line.
            ArrayList = new T[nCount];
        }

        public T this[Int32 nIndex]
        {
            get
            {
                if (ArrayList == null)
                    throw new InvalidOperationException("List is not initialized.");

                // RANGO DE VALORES.
                if (nIndex < 0 || ArrayList.Length <= nIndex)
                    throw new ArgumentException(@"Index is out of range.");

                return ArrayList[nIndex];
            }
            // Only existing slots from 0 to Count - 1 can be set, so assigning through the indexer
            // never grows the list.
            set
            {
                if (ArrayList == null)
                    throw new InvalidOperationException("List is not initialized.");

                // RANGO DE VALORES.
                if (nIndex < 0 || ArrayList.Length <= nIndex)
                    throw new ArgumentNullException(@"Index is out of range.");

                ArrayList[nIndex] = value;
            }
        }

        public Int32 Count
        {
            get
            {
                if (ArrayList == null)
                    throw new InvalidOperationException("List is not initialized.");

                return ArrayList.Length;
            }
        }

        public Boolean IsReadOnly { get { return false; } }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public Boolean Contains(T oItem)
        {
            if (ArrayList == null)
                throw new InvalidOperationException("List is not initialized.");

            // Contains rejects null, while IndexOf below accepts it and can return the position of
            // a default null slot left by the sized constructor.
            if (oItem == null)
                throw new ArgumentNullException(@"Item can not be NULL.");

            return Array.IndexOf(ArrayList, oItem) != -1 ? true : false;
        }
        public IEnumerator<T> GetEnumerator()
        {
            // The field is read once when enumeration starts, so a change made during a foreach
            // swaps in a new array and the loop keeps walking the old one without error.
            foreach (var oItem in ArrayList)
            {
                yield return oItem;
            }
        }
        public Int32 IndexOf(T oItem)
        {
            if (ArrayList == null)
            {
                throw new ArgumentNullException(@"List is not initialized.");
            }
            return Array.IndexOf(this.ArrayList, oItem);
        }
        public Boolean Remove(T oItem)
        {
            if (ArrayList == null)
                throw new InvalidOperationException("List is not initialized.");

            if (oItem == null)
                throw new ArgumentNullException(@"Item can not be NULL.");

            // An empty list has nothing to remove, so it returns false.
            if (ArrayList.Length == 0)
                return false;
            
            // Only the first equal item is removed; later duplicates stay in the list.
            var nIndex = Array.IndexOf(ArrayList, oItem);
            if (nIndex < 0)
            {
                return false;
            }

            RemoveAt(nIndex);

            return true;
        }

        public void Add(T oItem)
        {
            if (ArrayList == null)
                throw new InvalidOperationException("List is not initialized.");

            // INCREMTENA EL ARRAY.
            var arcNewArray = new T[ArrayList.Length + 1];
            // Each Add copies every existing item, so building n items one by one copies n(n-1)/2
            // elements in total, for example 45 for ten items.
            ArrayList.CopyTo(arcNewArray, 0);

            // DEFINIR LA NUEVA POSICION
            arcNewArray[arcNewArray.Length - 1] = oItem;

            // REEMPLAZA 
            ArrayList = arcNewArray;
        }

        /// <summary>
        /// All slots, including those made by the sized constructor, are dropped, leaving Count at
        /// zero.
        /// </summary>
        public void Clear() => ArrayList = new T[0];

        public void CopyTo(T[] oArray, Int32 _oArraynIndex)
        {
            if (ArrayList == null)
                throw new InvalidOperationException("List is not initialized.");

            if (oArray == null)
                throw new ArgumentNullException("Array is not initialized.");

            if (_oArraynIndex < 0 || oArray.Length <= _oArraynIndex)
                throw new ArgumentException("Out of range.");


            // Array.CopyTo throws if the destination has fewer than Count slots from the given
            // index on.
            ArrayList.CopyTo(oArray, _oArraynIndex);
        }

        public void Insert(Int32 nIndex, T oItem)
        {
            if (ArrayList == null)
                throw new InvalidOperationException("List is not initialized.");
            // The index may point at an existing item or at Count, which appends the item.
            // Add also appends.
            if (nIndex < 0 || ArrayList.Length < nIndex)
                throw new ArgumentException(@"Index is out of range.");
            if (oItem == null)
                throw new ArgumentNullException(@"Item can not be NULL.");

            // 1 , 2, 3 , NUEVO VALOR 3.
            var arcNewArray = new T[ArrayList.Length + 1];

            // RECONSTRUIR.
            Array.Copy(ArrayList, 0, arcNewArray, 0, nIndex);
            // For [a,b,c] with x at index 1, a is copied to slot 0, b and c shift to slots 2 and
            // 3, and x fills slot 1, giving [a,x,b,c]; with nIndex equal to Count this copies
            // nothing and x lands last.
            Array.Copy(ArrayList, nIndex, arcNewArray, nIndex + 1, (ArrayList.Length - nIndex));

            // SE AGREGO 
            arcNewArray[nIndex] = oItem;

            ArrayList = arcNewArray;

        }


        /// <summary>
        /// REMUEVER UNA POSICION EN ESPECIFICO.
        /// </summary>
        /// <param name="nIndex"></param>
        public void RemoveAt(Int32 nIndex)
        {
            if (ArrayList == null)
                throw new InvalidOperationException("List is not initialized.");

            if (nIndex < 0 || ArrayList.Length <= nIndex)
                throw new ArgumentException(@"Index is out of range.");

            var arcNewArray = new T[ArrayList.Length - 1];

            // 1, 2, 3, 4 - Remover 3.  
            Array.Copy(ArrayList, 0, arcNewArray, 0, nIndex);
            // For [a,b,c,d] removing index 2, a and b are copied first, then Length - 2 - 1 = 1
            // item, d, moves from slot 3 to slot 2, giving [a,b,d].
            Array.Copy(ArrayList, (nIndex + 1), arcNewArray, nIndex, ArrayList.Length - nIndex - 1);

            ArrayList = arcNewArray;
        }

        ~GarnoVioList()
        {
        }
    }
}
