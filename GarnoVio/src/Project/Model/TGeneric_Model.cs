using System;
using System.Collections.Generic;
using GarnoVio.Package;

namespace GarnoVio.Project.Model
{
    /// <summary>
    /// Para retornos y consumos en paginas web
    /// </summary>
    public class TGeneric_Model
    {
        public TGeneric_Model()
        {

        }

        /// <summary>
        /// Desentcriptar un json
        /// </summary>
        /// <param name="sEncrypt">json encriptado</param>
        public TGeneric_Model(String sEncrypt)
        {
            // Only jsonDecrypt is filled; json stays null on this path.
            OnDecrypt(sEncrypt);
        }


        /// <summary>
        /// Para encriptar la respuesta
        /// </summary>
        /// <param name="obj">Objeto a encriptar</param>
        public TGeneric_Model(Object obj)
        {
            OnEncrypt(obj);
        }

        /// <summary>
        /// Para encriptar la respuesta
        /// </summary>
        /// <param name="sMethod">metodo para realizar la apertura de transaccion</param>
        /// <param name="obj">Objeto a encriptar</param>
        public TGeneric_Model(String sMethod, Object obj)
        {
            // method is set before encryption so the envelope carries both the method name and the
            // packed object.
            method = sMethod;
            OnEncrypt(obj);
        }

        /// <summary>
        /// Metodo solicitado en la pagina web
        /// </summary>
        public String method { get; set; }

        /// <summary>
        /// json del objeto del method, o el utilizado para desebncriptar el mismo
        /// </summary>
        public String json { get; set; }

        /// <summary>
        /// Solo disponible para la funcion publica OnDecrypt()
        //  Esto es necesario para reutilizar la estructura de este modelo, solo que para responder con el objeto 
        //  deserealizado la estructura tiene que cambiar y habia campos dentro de esta que no deben enviarse al frontend
        /// </summary>
        internal String jsonDecrypt { get; set; }

        /// <summary>
        /// Traer la estructura deseada en un objeto de .net
        /// </summary>
        public T GetObject<T>() where T : class
        {
            // Reads jsonDecrypt, which only OnDecrypt fills; the json property is never parsed
            // here, so call OnDecrypt first or the result is the helper's default.
            return THelperJson.TDeserializeObjectOrDefault<T>(jsonDecrypt);
        }

        /// <summary>
        /// Same source as GetObject: works on the decrypted text only, so OnDecrypt must run before
        /// it.
        /// </summary>
        public List<T> GetList<T>() where T : class
        {
            return THelperJson.TDeserializeListObjectOrDefault<T>(jsonDecrypt);
        }
        /// <summary>
        /// Encriptar un objeto
        /// </summary>
        /// <param name="obj">Objeto a estructurar</param>
        public void OnEncrypt(Object obj)
        {
            // A null object leaves json unchanged rather than clearing it.
            if (!THelperValidate.TIsNull(obj))
            {
                // A failed serialization yields an empty string, which is then encrypted and
                // compressed; serialization runs before encryption, so json always holds the
                // packed form, never plain text.
                json = THelper_Encrypt_Compress.TEncrypt_Compress(THelperJson.TSerializeObjectOrDefault(obj, ""));
            }
        }

        /// <summary>
        /// Desencriptar un json
        /// </summary>
        /// <param name="sEncrypt">json encriptado</param>
        public void OnDecrypt(String sEncrypt)
        {
            // Null or empty input leaves jsonDecrypt as it was, so GetObject and GetList then see
            // the previous value or null.
            if (!THelperValidate.TIsNullOrEmpty(sEncrypt))
            {
                jsonDecrypt= THelper_Encrypt_Compress.TDeCompress_DeEncrypt(sEncrypt);
            }
        }

        /// <summary>
        /// Decrypts the json property itself, for instances filled by deserialization rather than
        /// through the string constructor.
        /// </summary>
        public void OnDecrypt()
        {
            OnDecrypt(json);
        }
    }
}
