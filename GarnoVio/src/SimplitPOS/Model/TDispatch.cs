/*
 * Holds nested data shapes for dispatch documents, and the outer class has only an empty
 * constructor. DispatchDoc is a document header that carries a list of DocDetailDispatch lines.
 * PostHeaderDispatchDoc is a slimmer header with numeroD, tipofac and user. It carries a list of
 * PostDispatchDoc lines, and each of those has only the line numbers, comment, existen and check.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class TDispatch
    {
        public TDispatch()
        {
        }
        public class DispatchDoc
        {
            public string numeroD { get; set; }
            public string tipoFac { get; set; }
            public string CodClie { get; set; }
            public string Cliente { get; set; }
            public string CodUbic { get; set; }
            public string CodVend { get; set; }
            public string Vendedor { get; set; }
            public string Deposito { get; set; }
            /// <summary>
            /// FechaE and checkedDate are plain strings, not DateTime, so this class does no date
            /// parsing or formatting.
            /// </summary>
            public string FechaE { get; set; }
            public decimal MtoTotal { get; set; }
            public bool isChecked { get; set; }
            public string checkedUser { get; set; }
            public string checkedDate { get; set; }
            /// <summary>
            /// The list is not initialized, so it stays null until assigned and must be checked
            /// before iterating.
            /// </summary>
            public List<DocDetailDispatch> details { get; set; }
        }
        public class DocDetailDispatch
        {
            public string codItem { get; set; }
            public string item { get; set; }
            public string codUbic { get; set; }
            public string deposito { get; set; }
            public decimal cantidad { get; set; }
            public decimal existAnt { get; set; }
            public decimal totalItem { get; set; }
            public int nroLinea { get; set; }
            public int nroLineaC { get; set; }
            public decimal existAct { get; set; }
            public bool check { get; set; }
            public string comment { get; set; }
        }
        public class PostDispatchDoc
        {
            /// <summary>
            /// This is the same nroLinea/nroLineaC pair that DocDetailDispatch carries, so a posted
            /// line can be matched to a detail line by these two numbers.
            /// </summary>
            public int nroLinea { get; set; }
            public int nroLineaC { get; set; }
            public string comment { get; set; }
            public decimal existen { get; set; }
            public bool check { get; set; }
        }
        public class PostHeaderDispatchDoc
        {
            public string numeroD { get; set; }
            public string tipofac { get; set; }
            public string user { get; set; }
            /// <summary>
            /// Like details on DispatchDoc, this list starts as null when it is not assigned.
            /// </summary>
            public List<PostDispatchDoc> detail { get; set; }
        }
    }
}
