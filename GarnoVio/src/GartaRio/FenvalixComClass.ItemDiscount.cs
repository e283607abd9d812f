/*
 * Sends one sale item to a device over a serial link as a series of messages. The description goes
 * first, cut into chunks of iCW characters, one message per chunk. Each message is built with
 * NewMessage and AddMessageField, sent with SendSerialMessage, polled with GetCommunicationState
 * while it returns 0x11, and then checked with GetLastCommError. Only if every chunk succeeds is a
 * last message built, holding the type, the quantity/price text, the rounded amount and the tax.
 * Any exception becomes result 0x1352.
 */
using System;
using Microsoft.VisualBasic;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
         public uint ItemDesc(
                               string sDescripcion,
                               string sCantidad,
                               string sPrecio,
                               string sImpuesto,
                               string sTipo,
                               int iCW=40)
        {
            // This is returned only if the chunk loop runs zero times. For example, iCW -40 with
            // an 85-character description gives (84 / -40) + 1 = -1 passes.
            uint uiRes = (uint)0x1300;
            string sLenByte = "".PadRight(1);
            uint uiSec = 0x20;
            Int64 lPrecioCantidad = 0;
            string sPrecioAux = "";

            // An empty or null price or quantity is treated as "1" before anything is sent.
            if (string.IsNullOrEmpty(sPrecio))
                sPrecio = "1";

            if (string.IsNullOrEmpty(sCantidad))
                sCantidad = "1";

            try
            {
                //Parte 1. Envías Descripción

                int iCantFor;
                // Sends one message per started block of iCW characters, and at least one
                // message, of at most iCW characters each. A null description
                // throws and returns 0x1352.
                iCantFor = sDescripcion.Length;
                // Worked example: 85 characters with iCW 40 gives 84 / 40 = 2, plus 1, so 3
                // messages. An iCW of 0 divides by zero and ends in the catch.
                iCantFor = (iCantFor - 1) / iCW;
                iCantFor = iCantFor + 1;

                for (int i = 1; 
                     i <= iCantFor ;
                     i++)
                {
                    //Mensaje nuevo
                    NewMessage();

                    //Enviar control de secuencia
                    string sSecuenciaCaracter = "";
                    // The sequence field is an empty string declared as one byte long.
                    uint uiLenKar = AddMessageField(ref sSecuenciaCaracter, 0x1);

                    //Enviar el campo extendido
                    string sExtFld = Strings.Left(sDescripcion, iCW);
                    uint uilenByte = AddMessageField(ref sExtFld, (uint)Strings.Len(Strings.Left(sDescripcion, iCW)));

                    // Trimming happens only while text remains beyond this chunk. The pass count
                    // was fixed up front, so the last chunk is never trimmed.
                    if (sDescripcion.Length > iCW){
                         //Remover la parte de la descripción que está dentro del mensaje
                        sDescripcion = Strings.Right(sDescripcion, sDescripcion.Length - iCW);
                    }

                    //COM SEND SERIAL MESSAGE
                    uiRes = SendSerialMessage();

                    // A nonzero send result stops the remaining chunks. Because uiRes stays
                    // nonzero, it also skips the totals message and is returned as is.
                    if (uiRes > 0x0)
                        break;

                    //COM GET COMMUNICATION STATE
                    do {                   
                        // Waits as long as the state is 0x11, with no retry limit.
                        uiRes = GetCommunicationState();
                    }
                    while (uiRes == 0x11);

                    // COM GET CANCEL/LAST ERROR
                    uiRes = GetLastCommError();

                    if (uiRes > 0x0)
                        break;

                             
                }

                //Se envía al final la cantidad, el precio, el tipo y el impuesto
                if (uiRes == 0x0)
                {
                    // The round trip through double reformats the text in the current culture, for
                    // example "002000" becomes "2000". Text that is not a number throws and yields
                    // 0x1352.
                    sCantidad = System.Convert.ToString(System.Convert.ToDouble(sCantidad));

                    sPrecio = System.Convert.ToString(System.Convert.ToDouble(sPrecio));

                    // Quantity is scaled by 1/1000. Example: quantity "2000" with price "125"
                    // gives 2 * 125 = 250. Overflow of the checked cast yields 0x1352.
                    lPrecioCantidad = checked((long)System.Math.Round(System.Convert.ToDouble(sCantidad) / 1000 * System.Convert.ToDouble(sPrecio)));

                    // Adds 0.5 to the whole amount and truncates toward zero, so 250 stays 250.
                    lPrecioCantidad = checked((long)System.Math.Round(System.Math.Truncate(lPrecioCantidad + 0.5)));

                    
                    // Amounts above the 32-bit signed maximum are zero-padded to 16 digits.
                    // Smaller ones are space-padded to at least 3.
                    if (lPrecioCantidad > 0x7FFFFFFF){
                        sPrecioAux = System.Convert.ToString(lPrecioCantidad).PadLeft(16,'0');

                        if (sPrecio.Length < 8){
                            // Left-pads to 8 digits with zeros, so "125" becomes "00000125".
                            // Longer text is kept whole.
                            sPrecio = Strings.StrDup(8, "0").Substring(0, 8 - sPrecio.Length) + sPrecio;
                        }

                        if (sCantidad.Length < 8){
                            sCantidad = Strings.StrDup(8, "0").Substring(0, 8 - sCantidad.Length) + sCantidad;
                        }

                        // The last four digits of each value go after a slash. Example: "00002000"
                        // and "00000125" give "0000/2000*0000/0125".
                        sLenByte = sCantidad.Substring(0, sCantidad.Length - 4) + "/" + 
                                   sCantidad.Substring(sCantidad.Length - 4, 4) + "*" + 
                                   sPrecio.Substring(0, sPrecio.Length - 4) + "/" + 
                                   sPrecio.Substring(sPrecio.Length - 4, 4);

                        // Mid from position 3 drops the first two characters, so the example
                        // becomes "00/2000*0000/0125".
                        if (sLenByte.Length > 3)
                            sLenByte = Strings.Mid(sLenByte, 3);
                        else
                            sLenByte = sLenByte.PadRight(3, ' ');

                        //Nuevo mensaje. Secuencia carater para la cantidad y precio = A (0x41)
                        NewMessage();

                        // Field order in the totals message: 'A', type, quantity/price text,
                        // amount, tax.
                        string sSecuenciaCaracter = Strings.ChrW(0x41).ToString();
                        AddMessageField(ref sSecuenciaCaracter, 0x1);
                        // Only one byte is declared for the type. A null sTipo throws and yields
                        // 0x1352.
                        sSecuenciaCaracter = sTipo.Substring(0);
                        uint ui = AddMessageField(ref sSecuenciaCaracter, 0x1);

                        // The whole quantity/price text is written here.
                        AddMessageField(ref sLenByte, (uint)sLenByte.Length);
                        ui = AddMessageField(ref sPrecioAux, (uint)sPrecioAux.Length);

                        sSecuenciaCaracter = sImpuesto.Substring(0);
                        ui = AddMessageField(ref sSecuenciaCaracter, 0x1);
                    }
                    else{

                        // Example: 250 becomes "250" and 7 becomes "  7".
                        sPrecioAux = System.Convert.ToString(lPrecioCantidad).PadLeft(3, ' ');

                        if (sPrecio.Length < 8){
                            sPrecio = Strings.StrDup(8, "0").Substring(0, 8 - sPrecio.Length) + sPrecio;
                        }

                        if (sCantidad.Length < 8){
                            sCantidad = Strings.StrDup(8, "0").Substring(0, 8 - sCantidad.Length) + sCantidad;
                        }


                        sLenByte = sCantidad.Substring(0, sCantidad.Length - 4) + "/" +
                                   sCantidad.Substring(sCantidad.Length - 4, 4) + "*" +
                                   sPrecio.Substring(0, sPrecio.Length - 4) + "/" +
                                   sPrecio.Substring(sPrecio.Length - 4, 4);

                        if (sLenByte.Length > 3)
                            sLenByte = Strings.Mid(sLenByte, 3);
                        else
                            sLenByte = sLenByte.PadRight(3, ' ');

                        //Nuevo mensaje. Secuencia caracter para la cantidad y precio = A (0x41)
                        NewMessage();
                        string sSecuenciaCaracter = Strings.ChrW(0x41).ToString();
                        uint ui = AddMessageField(ref sSecuenciaCaracter, 0x1);

                        sSecuenciaCaracter = sTipo.Substring(0);
                        ui = AddMessageField(ref sSecuenciaCaracter, 0x1);

                        ui = AddMessageField(ref sLenByte, (uint)sLenByte.Length);
                        ui = AddMessageField(ref sPrecioAux, (uint)sPrecioAux.Length);

                        sSecuenciaCaracter = sImpuesto.Substring(0);
                        ui = AddMessageField(ref sSecuenciaCaracter, 0x1);
                    }

                    // A nonzero send result is returned without polling.
                    uiRes = SendSerialMessage();

                    if (uiRes > 0x0)
                        return uiRes;

                    do{
                        uiRes = GetCommunicationState();
                    }
                    while (uiRes == 0x11);

                    // After the wait, the last communication error is the method's result, 0 on
                    // success.
                    return GetLastCommError();
                }
                else
                    return uiRes;

            }
            catch (Exception ex)
            {

                // Every exception, such as non-numeric quantity text, a zero iCW or a null type or
                // tax, is recorded and cleared here and mapped to 0x1352.
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                Exception exception = ex;
                uiRes = (uint)0x1352;
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                return uiRes;
            }

            
        }

        /// <summary>
        /// Implements the interface member by passing all arguments unchanged to the public
        /// ItemDesc.
        /// </summary>
        uint FenvalixComClass._FenvalixComClass.ItemDesc(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW)
        {
            return this.ItemDesc(sDescripcion, sCantidad, sPrecio, sImpuesto, sTipo, iCW);
        }
    }
}
