using System;
using System.Linq.Expressions;


namespace GarnoVio.Package.LINQ
{
    /// <summary>
    /// CONDICIONES PARA FILTROS
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TExpressionRule<T> where T : class
    {

        Func<T, Boolean> _txpBookmark;
        /// <summary>
        /// With this constructor Expression stays null, so Evaluate or the conversion has no
        /// delegate to call.
        /// </summary>
        public TExpressionRule() { }
        /// <summary>
        /// The expression is compiled once here, and Evaluate and the conversion reuse the
        /// delegate.
        /// </summary>
        public TExpressionRule(Expression<Func<T, Boolean>> oExp) => Expression = oExp.Compile();

        /// <summary>
        /// The setter is private, so the rule cannot change after construction.
        /// </summary>
        public Func<T, Boolean> Expression {
            get { return this._txpBookmark; }
            private set { _txpBookmark = value; }
        }

        /// <summary>
        /// CONVERTIR A METODO
        /// </summary>
        /// <param name="oItem"></param>
        public static implicit operator Func<T, Boolean>(TExpressionRule<T> oItem) => oItem.Expression;



        /// <summary>
        /// PARA IMPLEMENTAR CONFDICIOND E ARRGLO
        /// </summary>
        /// <param name="oItem"></param>
        /// <returns></returns>
        public Boolean Evaluate(T oItem) => this.Expression.Invoke(oItem);

        ~TExpressionRule()
        {
        }
    }
}
