/*
 * Two generic delegates over T: a bool predicate and a void action.
 */
using SQLite;
using System.Linq.Expressions;

namespace GarnoVio.Package.LINQ
{
    public delegate bool TLQDelFunc<T>(T oFunc);
    public delegate void TLQDelVoid<T>(T oFunc);
}
