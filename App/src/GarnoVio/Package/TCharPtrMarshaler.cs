using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace GarnoVio.Package
{
    /// <summary>
    /// Single shared instance handed out by GetInstance; it keeps no per-call state, so every call
    /// can reuse it.
    /// </summary>
    public sealed class TCharPtrMarshaler : ICustomMarshaler
    {

        #region "Constructor"

        public TCharPtrMarshaler()
        {
        }

        #endregion

        #region "Declaración de varialbes y constantes"

        //Es la única instancia del objeto, el cual está "instanciado" en la memoria. 
        /* esto es para que solo ocupe el espacio en memoria de una unica instancia 
         y no esten creando nuevas instancias.*/
        static readonly TCharPtrMarshaler marshaler = new TCharPtrMarshaler();

        #endregion



        //paso de datos no administrados a administrados.
        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            string strRetVal = "";
            if (pNativeData == IntPtr.Zero)
                return null;
            // Byte count is the length of the ANSI decode up to the first null, so the terminator
            // is not copied.
            int iLen = Marshal.PtrToStringAnsi(pNativeData).Length;
            byte[] bDatos = new byte[iLen];

            Marshal.Copy(pNativeData, bDatos, 0, iLen);

            System.Text.EncodingInfo[] encodings = System.Text.Encoding.GetEncodings();

            // Only every eighth installed encoding, starting at index four, is tried.
            for (int i = 4; i < encodings.Length; i = i + 8)
            {
                string strData = encodings[i].GetEncoding().GetString(bDatos);
                // The first encoding whose text contains "Í" wins.
                if (strData.Contains("Í"))
                {
                    strRetVal = strData;
                    break;
                }
            }

            // If no encoding matched, strRetVal stays empty and the plain ANSI decode is returned
            // instead.
            if (strRetVal.Trim().Length > 12)
                return strRetVal;
            else
                return Marshal.PtrToStringAnsi(pNativeData); // Convert to ASCII default :(          

        }


        //paso de datos administrados a no administrados -- hardcode de retorno nula para este caso en particular
        public IntPtr MarshalManagedToNative(object oManagedObj)
        {
            // Managed-to-native always passes a null pointer.
            return IntPtr.Zero;
        }
        

        public int GetNativeDataSize()
        {
            // Pointer size: 4 bytes in a 32-bit process, 8 in a 64-bit one.
            return IntPtr.Size;
        }



        #region MISC

        /// <summary>
        /// paso de datos entre entornos. En este caso este método solo devuelve la instancia, éste método siempre se llama, 
        /// así el objeto que esté sobre el método get no le pase parámetros.
        /// ICustomMarshaler
        /// </summary>
        /// <param name="sCookie"></param>        
        /// <returns></returns>
        public static ICustomMarshaler GetInstance(string sCookie)
        {
            // The cookie is ignored; the same instance is always returned.
            return marshaler;
        }

        /// <summary>
        /// Does nothing; this marshaler allocates no native memory here.
        /// </summary>
        public void CleanUpNativeData(IntPtr pNativeData)
        {
        }
        public void CleanUpManagedData(object oManagedObj)
        {
        }



        #endregion



    }
}
