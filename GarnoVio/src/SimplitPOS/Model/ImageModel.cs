/*
 * Holds the data shapes for item images. They cover counts of items with and without images, an
 * upload payload that carries a Base64 image, item records whose image address is stored in an
 * encrypted form, and image search results with suggestions. The outer class only groups these
 * nested types.
 */
using CalvoTia.Config;
using System;
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class ImageModel
    {
        GeneralConfig gc = new GeneralConfig();

        public class Indicator
        {
            public int itemQty { get; set; }
            public int imageQty { get; set; }
            public int itemNoImage { get; set; }
        }

        public class PostImage
        {
            public string id { get; set; }
            public int type { get; set; }
            public string imageB64 { get; set; }
            public int opt { get; set; }
        }

        public class Item
        {
            GeneralConfig gc = new GeneralConfig();

            public string id { get; set; }
            public string name { get; set; }
            public int type { get; set; }
            public string urlImage {
                // Each read decrypts the stored value and puts gc.GetDomain() in front of it. If
                // the stored value is null, concatenation adds nothing, so the result is the
                // domain alone. The setter stores its input unchanged, so a caller must assign the
                // encrypted form.
                get { return gc.GetDomain() + (_urlImage == null ? null : GarnoVio.Package.THelper_Encrypt_Compress.TDecrypting(_urlImage));}
                set { _urlImage = value; } }

            private string _urlImage = "";
            public List<ImageModel.ValueV2> suggest { get; set; }
        }

        public class BotImage
        {
            public string ItemId { get; set; }
            public int Type { get; set; }
            public string Key { get; set; }
        }

        public class TaWebSearchImageModel
        {
            public string _type { get; set; }
            public List<ImageModel.ValueV2> value { get; set; }
        }

        public class TaWebSearchImageModelV2
        {
            public string _type { get; set; }
            public List<ImageModel.ValueV2> hits { get; set; }
        }

        public class ValueV2
        {
            public string webformatURL { get; set; }
            /// <summary>
            /// Reading or writing url goes straight to webformatURL, so both names always hold the
            /// same value.
            /// </summary>
            public string url { get{ return webformatURL; } set{ webformatURL = value;} }
        }

        public class Value
        {
            public string url { get; set; }
        }

        public class ImageSuggest
        {
            public string name { get; set; }
            public List<ImageModel.Value> suggest { get; set; }
        }

    }
}
