/*
 * Declares the client data shapes as nested classes under ClientModel. PostClient is an inbound
 * client record checked by data annotations. ClientDetail, ClientDetailApi, ClientOffline and
 * ClientDetailNoGroup are read shapes of a client, ranging from a short contact subset to full
 * credit, balance and agreement data. Agreement, AgreementDetail, Offer and OfferDet describe the
 * deals attached to a client, and the _Internal variants carry the same agreement data under
 * column-style names, with alias properties. Apart from those aliases, the classes only store
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Acts as a namespace-like holder: its own instance has no members, so callers use the nested
    /// types, for example ClientModel.PostClient.
    /// </summary>
    public class ClientModel
    {
        public ClientModel()
        {

        }
        /// <summary>
        /// The validation attributes here only take effect when something runs data-annotation
        /// validation on an instance, such as model binding; plain construction accepts any values.
        /// </summary>
        public class PostClient
        {
            /// <summary>
            /// Must be 5 to 15 characters: "12345" passes, "1234" fails StringLength, and null
            /// passes StringLength but is rejected by Required.
            /// </summary>
            [StringLength(15, MinimumLength = 5)]
            [Required]
            public string id { get; set; }// RIF DE LA EMPRESA
            /// <summary>
            /// Required rejects null, empty and whitespace-only strings by default, and MaxLength
            /// caps the text at 60 characters.
            /// </summary>
            [MaxLength(60)]
            [Required]
            public string name { get; set; } // NOMBRE O RAZON SOCIAL
            [MaxLength(25)]
            [Required]
            public string iD3 { get; set; }// IDENTIFICACION DE PAS PARA SENIAT
            [Required]
            [MaxLength(60)]
            public string address1 { get; set; }
            [MaxLength(60)]
            public string address2 { get; set; }
            [MaxLength(14)]
            public string phone { get; set; }
            [MaxLength(180)]
            [RegularExpression(@"^[_a-zA-Z0-9+-]+(\.[_a-zA-Z0-9+-]+)*@[a-zA-Z0-9-]+(\.[a-zA-Z0-9-]+)*(\.[a-zA-Z]{2,})$")]
            public string email { get; set; }

            /// <summary>
            /// Being a non-nullable int, it always holds a value, 0 when not supplied, so Required
            /// never rejects it; the initializer only makes that default explicit.
            /// </summary>
            [Required]
            public int clientType { get; set; } = 0;

            [Required]
            public int isCredit { get; set; } = 0;

            /// <summary>
            /// stateId, cityId and townId carry no validation, so an unsent value stays 0.
            /// </summary>
            public int stateId { get; set; }
            public int cityId { get; set; }
            public int townId { get; set; }
            public string identifyTypeListId { get; set; }

            public string verifyDigit { get; set; }

            public string regimenTypeListId { get; set; }

            public string taxDetail { get; set; }
            public string responsabilityTypeListId { get; set; }
            public string economicActivity { get; set; }

            public string zipCode { get; set; } = "";
        }

        /// <summary>
        /// Nests the client's agreement and offers in one object, unlike ClientDetailNoGroup, which
        /// repeats the agreement fields on a single flat record.
        /// </summary>
        public class ClientDetail
        {
            public string id { get; set; }
            public string name { get; set; }
            public string iD3 { get; set; }
            public int idType3 { get; set; }
            public int idType { get; set; }
            public int active { get; set; }
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
            public int clientType { get; set; }
            public int pvpType { get; set; }
            public int isCredit { get; set; }
            /// <summary>
            /// creditLimit and balance are float here, while paymentsA is decimal, so float values
            /// can show rounding that decimal amounts do not.
            /// </summary>
            public float creditLimit { get; set; }
            public int creditDays { get; set; }
            public float balance { get; set; }
            public decimal paymentsA { get; set; }
            public int isRetention { get; set; }

            public Agreement agreement { get; set; }
            /// <summary>
            /// Stays null unless filled, so readers must handle a missing list and an empty one.
            /// </summary>
            public List<Offer> offer { get; set; }
        }
        /// <summary>
        /// Holds only the identity and contact fields of ClientDetail, with no credit, pricing or
        /// agreement data.
        /// </summary>
        public class ClientDetailApi
        {
            public string id { get; set; }
            public string name { get; set; }
            public string iD3 { get; set; }
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
        }
        /// <summary>
        /// Differs from ClientDetail: money fields are decimal, and it adds sellerId, discount,
        /// codConv, amountBuyed, type and spLotOF, with no nested agreement or offers.
        /// </summary>
        public class ClientOffline
        {
            public int spLotOF { get; set; }
            public string id { get; set; }
            public string name { get; set; }
            public string id3 { get; set; }
            public int idType3 { get; set; }
            public int typeId { get; set; }
            public int active { get; set; }
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
            public int clientType { get; set; }
            public int pvpType { get; set; }
            public string sellerId { get; set; }
            public int isCredit { get; set; }
            public decimal creditLimit { get; set; }
            public int creditDays { get; set; }
            public decimal discount { get; set; }
            public decimal balance { get; set; }
            public string codConv { get; set; }
            public decimal paymentA { get; set; }
            public decimal amountBuyed { get; set; }
            public int isRetention { get; set; }
            public int type { get; set; }
        }

        /// <summary>
        /// Holds an agreement header; its detail list carries one AgreementDetail per item with
        /// amount ranges and commission.
        /// </summary>
        public class Agreement
        {
            public string id { get; set; }
            public string name { get; set; }
            public string auth { get; set; }
            public string respons { get; set; }
            public int frequency { get; set; }
            public int isFixed { get; set; }
            public int cnvType { get; set; }
            public int isBase { get; set; }
            public decimal clientAmountBuyed { get; set; }
            public List<AgreementDetail> detail { get; set; }
        }

        /// <summary>
        /// since and until are decimals, not DateTime, so they are compared as numbers.
        /// </summary>
        public class AgreementDetail
        {
            public int id { get; set; }
            public string item { get; set; }
            public int cnvType { get; set; }
            public int pvpType { get; set; }
            public string frequency { get; set; }
            public int measure { get; set; }
            public decimal amount { get; set; }
            public decimal amountMax { get; set; }
            public decimal commission { get; set; }
            public decimal since { get; set; }
            public decimal until { get; set; }
        }


        /// <summary>
        /// Shares Agreement's public names through alias properties, so a mapper that fills
        /// idAgreement and nameAg also fills id and name.
        /// </summary>
        public class Agreement_Internal
        {
            public string idAgreement { get; set; }// table frozndte_agre -> id
            /// <summary>
            /// Reads and writes idAgreement itself: setting id to "A1" makes idAgreement "A1" too,
            /// so the two can never differ.
            /// </summary>
            public string id
            {
                get { return this.idAgreement; }
                set { idAgreement = value; }
            }
            public string nameAg { get; set; } // Name Ag is used only internal-sql
            /// <summary>
            /// Same alias pattern as id: name and nameAg share one backing value, so a change
            /// through either name is seen through both.
            /// </summary>
            public string name
            {
                get
                {
                    return this.nameAg;
                }
                set
                {
                    nameAg = value;
                }
            }
            public string auth { get; set; } // across
            public string respons { get; set; } // across

            public int frequency { get; set; } // frozndte_agre.frh_code + frozndte_agre.umanegocio
            public int isFixed { get; set; } // no used
            public int cnvType { get; set; } // frozndte_agre.umanegocio
            public int isBase { get; set; } // no used, stored the id of the price list
            public decimal clientAmountBuyed { get; set; } // frozndte.montADel
            /// <summary>
            /// Typed as the public AgreementDetail list, not AgreementDetail_Internal, so internal
            /// detail rows have to be converted before they go in.
            /// </summary>
            public List<AgreementDetail> detail { get; set; }
        }

        /// <summary>
        /// Object used for the internal-sql
        /// </summary>
        public class AgreementDetail_Internal
        {
            /// <summary>
            /// Backing value for id below: both names read and write the same number.
            /// </summary>
            public int uniNumberItem { get; set; }// table frozndte_agre -> index
            public int id
            {
                get
                {
                    return this.uniNumberItem;

                }
                set
                {
                    uniNumberItem = value;
                }
            }
            public string item { get; set; } // frozndte_agre.detalle, description the offer
            public int cnvType { get; set; } // umanegocio
            public int pvpType { get; set; } // umanegocio
            public string frequency { get; set; } // frh_code
            public int measure { get; set; }  // redondea
            public decimal amount { get; set; } // monto
            public decimal amountMax { get; set; } // monto_max
            public decimal commission { get; set; } // comision
            public decimal since { get; set; } // vigencia_de
            public decimal until { get; set; } // vigencia_a

        }
        /// <summary>
        /// Carries client, agreement header and one agreement item on the same flat record, with
        /// agreement fields named after the _Internal classes.
        /// </summary>
        public class ClientDetailNoGroup
        {
            public string id { get; set; }
            public string name { get; set; }
            public string iD3 { get; set; }
            public int idType3 { get; set; }
            public int idType { get; set; }
            public int active { get; set; }
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
            public int clientType { get; set; }
            public int pvpType { get; set; }
            public int isCredit { get; set; }
            public float creditLimit { get; set; }
            public int creditDays { get; set; }
            public float balance { get; set; }
            public int isRetention { get; set; }

            public string idAgreement { get; set; } // mattdte_agre -> codigo
            public string idAgreCli { get; set; } // mattdte_cli -> cod_agre
            public string nameAg { get; set; } // mattdte_agre -> nombre
            public string auth { get; set; } // across
            public string respons { get; set; } // across
            public int frequency { get; set; } // mattdte_agre -> cod_fh + mattdte_agre -> umanegocio
            public int isFixed { get; set; } // no use
            public int cnvType { get; set; } // mattdte_agre -> umanegocio
            public int isBase { get; set; } // no use
            public int uniNumberItem { get; set; } // mattdte_ofd -> unic_kardec
            public string item { get; set; } // mattdte_ofd -> descrip
            /// <summary>
            /// The Item-suffixed cnvType, pvpType and frequency are the item-level values, kept
            /// apart from the agreement-level cnvType and frequency on the same record.
            /// </summary>
            public int cnvTypeItem { get; set; } // mattdte_ofd -> con_pvp
            public int pvpTypeItem { get; set; } // mattdte_ofd -> con_imp
            public string frequencyItem { get; set; }// mattdte -> cod_fh
            /// <summary>
            /// Stored as a string, not a DateTime, so any date parsing is left to the code that
            /// reads it.
            /// </summary>
            public string dateUV { get; set; } // mattdte -> uv
            public int measure { get; set; }  // mattdte_fh -> redon
            public decimal amount { get; set; } // mattdte_ofd -> resultado
            public decimal amountMax { get; set; } // mattdte_ofd -> precio
            public decimal commission { get; set; } // mattdte_ofd -> porcentaje
            public decimal since { get; set; } // mattdte_ofd -> fecha_de
            public decimal until { get; set; } // mattdte_ofd -> fecha_al
        }

        /// <summary>
        /// Wraps a single offer code.
        /// </summary>
        public class OfferAvailables
        {
            public string codOffer { get; set; }
        }

        /// <summary>
        /// dateE and dateV are non-nullable DateTime, so an unset value is DateTime.MinValue and
        /// never null.
        /// </summary>
        public class Offer
        {
            public string codOffer { get; set; }
            //1 -> Total amount 2-> paymentsA
            public int type { get; set; }
            public DateTime dateE { get; set; }
            public DateTime dateV { get; set; }

            public string frequency { get; set; }
            /// <summary>
            /// Stays null unless filled; each OfferDet also repeats codOffer.
            /// </summary>
            public List<OfferDet> detail { get; set; }
        }

        /// <summary>
        /// Uses float for amount, comisson, since and until, unlike the decimal fields of
        /// AgreementDetail.
        /// </summary>
        public class OfferDet
        {
            public string itemId { get; set; }
            public string codOffer { get; set; }
            public int unicNumber { get; set; }
            public int type { get; set; }
            public int meassure { get; set; }

            public float amount { get; set; }
            public float comisson { get; set; }
            public float since { get; set; }
            public float until { get; set; }

        }

        

        /// <summary>
        /// Property names are lower-case snake_case, so a name-matching serializer maps keys such
        /// as comercial_name and payment_regimen directly, with no renaming attributes.
        /// </summary>
        public class ApiDominicana
        {
            public string rnc { get; set; }
            public string name { get; set; }
            public string comercial_name { get; set; }
            public string category { get; set; }
            public string payment_regimen { get; set; }
            public string status { get; set; }
        }
    }
}
