/*
 * Plain data holders with no logic. GetTFactSync carries a document's identifiers, its sync
 * outcome, amount and date, while supplier_inventory groups supplier_inventoryKey entries under an
 * id and name.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model {
    public class TFactSync_DTO {
        public TFactSync_DTO() { }

        /// <summary>
        /// Nested class, referenced from outside as TFactSync_DTO.GetTFactSync.
        /// </summary>
        public class GetTFactSync {
            public string uniqueSpId { get; set; }
            public string numberD { get; set; }
            public string bOffice { get; set; }
            public string docType { get; set; }
            public string stationId { get; set; }

            public string message { get; set; }
            public string messageDev { get; set; }
            public Boolean isSync { get; set; }
            public decimal totalAmount { get; set; }
            public DateTime DateRecords { get; set; }
        }
    }

        public class supplier_inventory
        {
            public string id { set; get; }
            public string name { set; get; }

            /// <summary>
            /// Stays null until assigned.
            /// </summary>
            public List<supplier_inventoryKey> key { get; set; }

        }


        public class supplier_inventoryKey {

            public string id { set; get; }
            public string name { set; get; }
            public Boolean active { set; get; }
        }
    }
