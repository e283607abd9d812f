/*
 * Groups three plain data shapes for a label configuration under one outer class: a create shape
 * without id or active flag, an update shape with a string id and an active flag, and a detail
 * shape with an integer id, active flag and DateTime.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.SimplitPOS.Model
{
    public class ConfigLabelModel
    {
        public class PostConfigLabel
        {
            public string name { get; set; }
            public int initialDigit { get; set; }
            public int productDigit { get; set; }
            public int quantityDigit { get; set; }
        }
        public class PutConfigLabel
        {
            /// <summary>
            /// Unlike GetConfigLabelDetail, the id here is a string, not an int.
            /// </summary>
            public string id { get; set; }
            public string name { get; set; }
            public int initialDigit { get; set; }
            public int productDigit { get; set; }
            public int quantityDigit { get; set; }
            public bool active { get; set; }
        }
        public class GetConfigLabelDetail
        {
            public int id { get; set; }
            public string name { get; set; }
            public int initialDigit { get; set; }
            public int productDigit { get; set; }
            public int quantityDigit { get; set; }
            public bool active { get; set; }
            public DateTime date { get; set; }

        }
    }
}
