/*
 * Builds SQL text for saving a sale by filling `SalesQuery` templates with values from the sales
 * model, using the string `Replace` calls below. Each nested holder class carries the state that a
 * per-item callback needs, such as the current detail, a transaction id, or text collected so far.
 * Each exposes one method that takes a single discount, serial, tax entry or detail line. That
 * method either appends the filled template to a string or `StringBuilder` field, or overwrites a
 * field. The methods read their public fields, so those fields must be set before the per-item
 * calls, and the collected text is read back from the fields afterwards. Search markers and
 * comparison values all come from the lookup tables aliased as `EncodedStrings` and
 * `EncodedNumbers`.
 */
using System;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.SimplitPOS.Model;
using EncodedStrings = A.cd693e574c368c436d0d4810cfdb997df;
using EncodedNumbers = A.cf4f07f3745f88504fdb5d5cb65397a24;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesSAINTDAL : TBaseProyectDAL
    {        
        /// <summary>
        /// Holds one sales detail plus a running query string, so `AddDiscount` can be called once
        /// per discount entry of that detail and add SQL to the same `query`.
        /// </summary>
        private sealed class DiscountClosure
        {
            public SalesModel.SalesDetail detail;
            public string query;
            /// <summary>
            /// Only one member of this object is read here, as the last value substituted into the
            /// formula template.
            /// </summary>
            public SalesSAINTDAL.cb4517de0996895541fa80a61794441d3 scope;

            public DiscountClosure()
            {
            }

            /// <summary>
            /// Changes the shared detail as a side effect. Appends the discount template followed
            /// by the formula template to `query` only when the discount's `isExist` matches the
            /// table value. Otherwise `query` is left unchanged.
            /// </summary>
            internal void AddDiscount(SalesModel.DiscountExist discount)
            {
                // Writes into the detail object itself, so the change is visible to the caller and
                // to every later call that uses the same detail.
                if (detail.without == EncodedNumbers.c71869971c6ecf7bddc416cb2b436a334(57730)) detail.isExist = EncodedNumbers.c71869971c6ecf7bddc416cb2b436a334(57734);

                if (discount.isExist == EncodedNumbers.c71869971c6ecf7bddc416cb2b436a334(57738))
                {
                    // The discount template and the formula template are filled independently and
                    // appended in this order, so the formula text always follows its discount text
                    // in `query`.
                    string discountQuery = SalesQuery.DiscountExist;
                    discountQuery = discountQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638210), EscapeQuotes(discount.item));
                    discountQuery = discountQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638227), discount.qty.ToString());
                    discountQuery = discountQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638242), discount.isPackage.ToString());
                    // `query` may start as null; string concatenation treats null as empty, so the
                    // first append still works.
                    query += discountQuery;
                    string formulaQuery = SalesQuery.TranInsertTaspItemFormula;
                    formulaQuery = formulaQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638259), EscapeQuotes(discount.item));
                    // Links the formula row to the parent detail through its item id, while the
                    // discount's own item fills the previous marker.
                    formulaQuery = formulaQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638280), EscapeQuotes(detail.itemId));
                    formulaQuery = formulaQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638313), discount.qty.ToString());
                    formulaQuery = formulaQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638336), discount.itemType.ToString());
                    formulaQuery = formulaQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638359), discount.isPackage.ToString());
                    formulaQuery = formulaQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638384), discount.isExist.ToString());
                    formulaQuery = formulaQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638405), scope.ccb0d728120f633a8bef829be019cbf3f.ToString());
                    query += formulaQuery;
                }
            }
        }
        /// <summary>
        /// Collects one filled `serialDeliveryNote` template per serial into `serialQueries`.
        /// </summary>
        private sealed class DeliveryNoteSerialClosure
        {
            /// <summary>
            /// Scratch field that holds only the last serial's filled template; it is overwritten
            /// on every call.
            /// </summary>
            public string serialQuery;
            public string serialQueries;

            public DeliveryNoteSerialClosure()
            {
            }

            /// <summary>
            /// Each call starts from a fresh copy of the template, so earlier serials never leak
            /// into the next one. The separator from the table is appended after every serial,
            /// including the last. With serials A and B the result is template(A), separator,
            /// template(B), separator.
            /// </summary>
            internal void AddSerial(string serial)
            {
                serialQuery = SalesQuery.serialDeliveryNote;
                serialQuery = serialQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638422), EscapeQuotes(serial));
                // `serialQueries` can be null on the first call; concatenation treats it as empty,
                // so no initial value is needed.
                serialQueries = serialQueries + serialQuery + EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(57542);
            }
        }
        /// <summary>
        /// Works the same way as `DeliveryNoteSerialClosure`, but fills the `serialDocEspera`
        /// template instead.
        /// </summary>
        private sealed class WaitingDocSerialClosure
        {
            public string serialQuery;
            public string serialQueries;

            public WaitingDocSerialClosure()
            {
            }

            internal void AddSerial(string serial)
            {
                // Reloading the template on each call keeps the replacement from acting on text
                // already filled by a previous serial.
                serialQuery = SalesQuery.serialDocEspera;
                serialQuery = serialQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638422), EscapeQuotes(serial));
                serialQueries = serialQueries + serialQuery + EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(57542);
            }
        }
        /// <summary>
        /// Fills one `TranTaxItf` template per tax entry for a given transaction and detail.
        /// </summary>
        private sealed class TaxItfClosure
        {
            public string taxQuery;
            public int tranId;
            public SalesModel.SalesDetail detail;

            public TaxItfClosure()
            {
            }

            /// <summary>
            /// `taxQuery` is overwritten rather than appended, so only the most recent tax entry's
            /// text survives. The caller has to read `taxQuery` after each call, or earlier entries
            /// are lost.
            /// </summary>
            internal void AddTaxItf(SalesModel.TaxItf tax)
            {
                taxQuery = SalesQuery.TranTaxItf;
                // This marker key is the same one that `AddDetail` uses for the transaction id, so
                // both templates take `tranId` in the same way.
                taxQuery = taxQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637148), tranId.ToString());
                taxQuery = taxQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638437), EscapeQuotes(tax.taxsId));
                taxQuery = taxQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638452), tax.amount.ToString());
                taxQuery = taxQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3623788), EscapeQuotes(detail.itemId));
                taxQuery = taxQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638465), tax.taxable.ToString());
                taxQuery = taxQuery.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638484), tax.taxAmount.ToString());
            }
        }
        /// <summary>
        /// Builds the detail-line SQL for a whole sale into `builder`, numbering lines through
        /// `lineNumber`. It also keeps the extra query returned by the owner for certain sales
        /// types.
        /// </summary>
        private sealed class DetailBillingClosure
        {
            public int tranId;
            public string numberDoc;
            public SalesSAINTDAL owner;
            public SalesModel.Sales sales;
            public string serialQuery;
            public string company;
            public string extraQuery;
            public System.Text.StringBuilder builder;
            /// <summary>
            /// Running line counter shared across calls; it must hold the start value before the
            /// first `AddDetail` call.
            /// </summary>
            public int lineNumber;
            /// <summary>
            /// When zero, two optional column markers in the template are replaced with a table
            /// value instead of real data; `extraColumnsFlag` does the same for two further
            /// markers.
            /// </summary>
            public int columnsFlag;
            public int extraColumnsFlag;

            public DetailBillingClosure()
            {
            }

            /// <summary>
            /// Fills one copy of `TranDetailBilling` per detail and appends it, plus the shared
            /// separator, to `builder`. Marker order matters: each later `Replace` only affects
            /// markers still present after the earlier ones.
            /// </summary>
            internal void AddDetail(SalesModel.SalesDetail detail)
            {
                string line;
                int previous = lineNumber;
                // The counter is advanced before use, so the first detail gets the start value
                // plus the table step, not the start value itself.
                lineNumber = previous + EncodedNumbers.c71869971c6ecf7bddc416cb2b436a334(57742);
                // Normalises a null date to empty so that the `ToString` call when filling the
                // date marker below does not throw on null.
                if (THelperValidate.TIsNull(detail.expirationDate)) detail.expirationDate = "";
                line = SalesQuery.TranDetailBilling;
                // Applies the same substitution as `EscapeQuotes`, but inline, so a null
                // `itemName` throws here instead of passing through as null.
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637135), detail.itemName.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16021), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(2674994)));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637148), tranId.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637167), lineNumber.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(2677689), numberDoc);
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637190), detail.qty.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3626887), detail.price.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637201), detail.priceO.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637220), detail.cost.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637233), detail.isServ.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637250), detail.isUnit.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637271), detail.discount.ToString());
                // Text fields go through the owner's `TStringQuery`, while numeric and flag fields
                // are inserted with plain `ToString`.
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3623788), owner.TStringQuery(detail.itemId));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637933), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16033));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(135109), detail.amount.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637290), detail.taxAmount.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637313), detail.taxAmountO.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637338), detail.isExempt.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637357), detail.isLot.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637370), detail.isSeri.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637385), detail.isCom.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637400), owner.TStringQuery(detail.expirationDate.ToString()));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637417), owner.TStringQuery(detail.descrip1));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637436), owner.TStringQuery(detail.descrip2));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637455), owner.TStringQuery(detail.descrip3));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637474), owner.TStringQuery(detail.descrip4));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637493), owner.TStringQuery(detail.descrip5));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637512), owner.TStringQuery(detail.descrip6));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637531), owner.TStringQuery(detail.descrip7));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637550), owner.TStringQuery(detail.descrip8));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637569), owner.TStringQuery(detail.descrip9));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637588), owner.TStringQuery(detail.descrip10));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637611), owner.TStringQuery(detail.lotNumber));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637626), detail.ulNumber.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637647), owner.TStringQuery(detail.oType));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(2678150), owner.TStringQuery(detail.oNumber));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637672), owner.TStringQuery(detail.oLine));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637685), detail.typePvp.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637702), owner.TStringQuery(detail.refere));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637717), detail.qtyBo.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637730), owner.TStringQuery(detail.boxName));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637747), detail.volumeWeight.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637758), detail.weight.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637773), detail.priceCurrency.ToString());
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637826), detail.codInst.ToString());
                // Each flag check replaces both of its markers with the same table string, so a
                // template that contains them still receives a value when the columns are turned
                // off.
                if (columnsFlag == 0)
                {
                    line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637849), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(2678867));
                    line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637866), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(2678867));
                }
                if (extraColumnsFlag == 0)
                {
                    line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637889), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(2678867));
                    line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637906), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(2678867));
                }
                // A non-empty `idServer` fills its marker with the server id. Otherwise both
                // markers receive fixed table values, so neither marker is left unfilled either
                // way.
                if (!THelperValidate.TIsNullOrEmpty(detail.idServer))
                {
                    line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637933), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16036));
                    line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637950), owner.TStringQuery(detail.idServer));
                }
                else
                {
                    line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637933), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16033));
                    line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637950), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16003));
                }
                // Serial markers get case-specific text only when the detail has serials; one
                // sales type puts `serialQuery` into the second marker, and every other type puts
                // it into the first. `serialQuery` is expected to be prepared by the caller for
                // this detail.
                if (detail.detSeri.Length != 0)
                {
                    if (sales.salesType == EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(21348))
                    {
                        line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637980), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638011));
                        line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638062), serialQuery);
                    }
                    else
                    {
                        line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637980), serialQuery);
                        line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638062), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638095));
                    }
                }
                // These three replacements act as fallbacks. When the serial branch above already
                // replaced a marker, that marker is gone and this line has no effect on it.
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637980), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638142));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638062), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3638161));
                line = line.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(3637967), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16033));
                // Only the six sales types listed in the table call the owner's helper for this
                // detail. A non-zero status leaves `extraQuery` as it was.
                if (sales.salesType == EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16073) || sales.salesType == EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16076) || sales.salesType == EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16079) || sales.salesType == EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16082) || sales.salesType == EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16085) || sales.salesType == EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16088))
                {
                    (int status, string message, string resultQuery) = owner.c2c1a93abd8ef52583545c91ba25460c9(company, detail, tranId);
                    // `extraQuery` is assigned, not appended, so after several qualifying details
                    // it holds only the last result that came back with status zero.
                    if (status == 0) extraQuery = resultQuery;
                }
                builder.Append(line);
                builder.Append(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(57542));
            }
        }
        /// <summary>
        /// Null-safe substitution used for text values: a null input returns null. When that null
        /// is passed as the new value to `string.Replace`, the marker is removed rather than
        /// filled.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value?.Replace(EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(16021), EncodedStrings.c11bf5b83f0170dfff4e7631a3e738baf(2674994));
        }
        private sealed partial class ConsistencyClosure
        {
            /// <summary>
            /// Fields for a holder that pairs a query string and a counter with a `StringBuilder`;
            /// no method in this part reads or writes them.
            /// </summary>
            public string query;
            public int count;
            public System.Text.StringBuilder builder;

            public ConsistencyClosure()
            {
            }
        }
    }
}
