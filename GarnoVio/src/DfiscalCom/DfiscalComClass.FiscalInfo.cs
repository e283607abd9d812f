/*
 * Runs a fixed command exchange and turns the replies into typed fields. Each public method calls
 * IniciarComando, sends a command string taken from StringTable through EnviarComando, calls
 * IniciarEspera, polls LeerEstado while it returns a set constant, and then reads the outcome with
 * ObtenerResultado. InformacionCF then reads a run of numbered fields with LeerCampo into one
 * reused buffer and parses them into the shared stInformacionCF structure, with a fixed default
 * for any field that fails to convert. AbrirCNF runs only the exchange. LineaCNF can prefix a text
 * line with attribute characters before sending it, and it stores a returned count in stLineaCNF.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;

namespace DfiscalCom
{
    public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass
    {
        /// <summary>
        /// Returns the status from ObtenerResultado when it is nonzero. Otherwise it fills
        /// stInformacionCF from the reply and returns a fixed value from NumericConstants. Because
        /// the fields are copied into a shared member, callers read the results from
        /// stInformacionCF after the call, not from the return value.
        /// </summary>
        public uint InformacionCF()
        {
            // The steps from IniciarComando to ObtenerResultado follow the order that every
            // command in this class uses. The fields are read only after ObtenerResultado reports
            // zero.
            IniciarComando();
            string sField = StringTable.Get(16094);
            uint uiRet = EnviarComando(ref sField, (uint)NumericConstants.Get(5236));
            uint uiSendRet = IniciarEspera();
            // Keeps calling LeerEstado for as long as it returns the value stored under key 5240.
            // ObtenerResultado is reached only after the status changes.
            do
            {
                uiRet = LeerEstado();
            }
            while ((int)uiRet == NumericConstants.Get(5240));
            uiRet = ObtenerResultado();
            // A nonzero result skips every field read, so stInformacionCF keeps the values from
            // the previous call and that status is what the method returns.
            if (uiRet == 0u)
            {
                // A space-filled buffer that LeerCampo writes into. uiLength receives the number of
                // valid characters, and each field is cut with Strings.Mid from the start of the
                // buffer.
                string sValor = new string((char)NumericConstants.Get(5244), NumericConstants.Get(5248));
                uint uiLength = (uint)NumericConstants.Get(5252);
                // LeerCampo picks the field by the index in its third argument. It writes the text
                // into sValor and passes the field's length back through uiLength by ref.
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5256));
                // A field is parsed only when its reported length is above the threshold. If it is
                // not, no assignment happens and the member keeps its value from an earlier call
                // instead of being reset.
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5260)))
                {
                    try
                    {
                        // The checked cast to ushort throws on a negative result. For example,
                        // "-5" gives -5 from ToShort, the cast raises OverflowException, and the
                        // catch stores the default. Text such as "abc" or "70000" makes ToShort
                        // itself throw, with the same outcome.
                        this.stInformacionCF.usTipoDocumento = checked((ushort)Conversions.ToShort(Strings.Mid(sValor, NumericConstants.Get(5264), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        // SetProjectError records the exception in the Visual Basic Err object,
                        // and ClearProjectError removes it again. Once the default is assigned, no
                        // error state is left behind.
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.usTipoDocumento = (ushort)NumericConstants.Get(5268);
                        ProjectData.ClearProjectError();
                    }
                }
                // uiLength is reset before every read because the previous LeerCampo call
                // overwrote it with that field's length.
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5272));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5276)))
                {
                    try
                    {
                        // ToInteger followed by a checked uint cast rejects both non-numeric text
                        // and negative numbers. Either one falls through to the default value.
                        this.stInformacionCF.uiNumeroDocumento = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5280), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiNumeroDocumento = (uint)NumericConstants.Get(5284);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5288));
                // The date field has no length check or try block, so it is always assigned. When
                // LeerCampo reports a length of zero, Mid returns an empty string.
                this.stInformacionCF.sFechaDocumento = Strings.Mid(sValor, NumericConstants.Get(5292), (int)uiLength);
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5296));
                this.stInformacionCF.sHoraDocumento = Strings.Mid(sValor, NumericConstants.Get(5300), (int)uiLength);
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5304));
                // The buyer identifier is kept as text without conversion, and like the date and
                // time it is assigned even when the length is zero.
                this.stInformacionCF.sRucComprador = Strings.Mid(sValor, NumericConstants.Get(5308), (int)uiLength);
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5312));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5316)))
                {
                    try
                    {
                        this.stInformacionCF.usDvComprador = checked((ushort)Conversions.ToShort(Strings.Mid(sValor, NumericConstants.Get(5320), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.usDvComprador = (ushort)NumericConstants.Get(5324);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5328));
                // Strings.Mid takes only uiLength characters, so characters left in the reused
                // sValor buffer by a longer earlier field do not leak into this value.
                this.stInformacionCF.sNombreComprador = Strings.Mid(sValor, NumericConstants.Get(5332), (int)uiLength);
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5336));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5340)))
                {
                    try
                    {
                        // The amount fields from here down all use the same pattern: read by
                        // index, check the length threshold, convert with ToInteger and a checked
                        // uint cast, and fall back to a default on failure. Each one uses its own
                        // field index, threshold, start position and default key.
                        this.stInformacionCF.uiMontoExento = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5344), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoExento = (uint)NumericConstants.Get(5348);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5352));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5356)))
                {
                    try
                    {
                        this.stInformacionCF.uiMontoVenta1 = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5360), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoVenta1 = (uint)NumericConstants.Get(5364);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5368));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5372)))
                {
                    try
                    {
                        this.stInformacionCF.uiMontoImpuesto1 = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5376), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoImpuesto1 = (uint)NumericConstants.Get(5380);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5384));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5388)))
                {
                    try
                    {
                        this.stInformacionCF.uiMontoVenta2 = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5392), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoVenta2 = (uint)NumericConstants.Get(5396);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5400));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5404)))
                {
                    try
                    {
                        this.stInformacionCF.uiMontoImpuesto2 = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5408), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoImpuesto2 = (uint)NumericConstants.Get(5412);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5416));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5420)))
                {
                    try
                    {
                        this.stInformacionCF.uiMontoVenta3 = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5424), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoVenta3 = (uint)NumericConstants.Get(5428);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5432));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5436)))
                {
                    try
                    {
                        this.stInformacionCF.uiMontoImpuesto3 = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5440), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoImpuesto3 = (uint)NumericConstants.Get(5444);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5448));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5452)))
                {
                    try
                    {
                        this.stInformacionCF.uiMontoImpuesto4 = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5456), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoImpuesto4 = (uint)NumericConstants.Get(5460);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5464));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5468)))
                {
                    try
                    {
                        this.stInformacionCF.uiMontoImpuesto5 = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5472), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoImpuesto5 = (uint)NumericConstants.Get(5476);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5480));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5484)))
                {
                    try
                    {
                        this.stInformacionCF.uiMontoDescuento = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5488), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiMontoDescuento = (uint)NumericConstants.Get(5492);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5496));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5500)))
                {
                    try
                    {
                        // The item count uses the ushort conversion path, like the document type
                        // and the buyer check value above.
                        this.stInformacionCF.usCantidadItems = checked((ushort)Conversions.ToShort(Strings.Mid(sValor, NumericConstants.Get(5504), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.usCantidadItems = (ushort)NumericConstants.Get(5508);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5512));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5516)))
                {
                    try
                    {
                        // Conversions.ToByte throws for text outside 0 to 255, for example "300",
                        // so such a value takes the default in the catch.
                        this.stInformacionCF.bIndicadorAnulacion = Conversions.ToByte(Strings.Mid(sValor, NumericConstants.Get(5520), (int)uiLength));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.bIndicadorAnulacion = (byte)NumericConstants.Get(5524);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5528));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5532)))
                {
                    try
                    {
                        this.stInformacionCF.uiNumeroDocumentoReferencia = checked((uint)Conversions.ToInteger(Strings.Mid(sValor, NumericConstants.Get(5536), (int)uiLength)));
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.uiNumeroDocumentoReferencia = (uint)NumericConstants.Get(5540);
                        ProjectData.ClearProjectError();
                    }
                }
                uiLength = (uint)NumericConstants.Get(5252);
                uiRet = LeerCampo(ref sValor, ref uiLength, (uint)NumericConstants.Get(5544));
                if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5548)))
                {
                    try
                    {
                        // Mid does not throw for a position past the end of the text, so this
                        // catch is reached only if the start value from NumericConstants is
                        // invalid for Mid. When that happens the reference serial becomes an empty
                        // string.
                        this.stInformacionCF.sSerialReferencia = Strings.Mid(sValor, NumericConstants.Get(5552), (int)uiLength);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        this.stInformacionCF.sSerialReferencia = "";
                        ProjectData.ClearProjectError();
                    }
                }
                // The return value is replaced with a fixed constant, so the status codes from the
                // individual LeerCampo calls are not passed on to the caller.
                uiRet = (uint)NumericConstants.Get(5556);
            }
            return uiRet;
        }
        /// <summary>
        /// Sends a single command and returns the status from ObtenerResultado after polling. It
        /// reads no fields and does not touch any shared structure.
        /// </summary>
        public uint AbrirCNF()
        {
            IniciarComando();
            string sField = StringTable.Get(16097);
            uint uiRet = EnviarComando(ref sField, (uint)NumericConstants.Get(5560));
            uint uiSendRet = IniciarEspera();
            do
            {
                uiRet = LeerEstado();
            }
            while ((int)uiRet == NumericConstants.Get(5564));
            return ObtenerResultado();
        }
        /// <summary>
        /// Sends one text line, with optional attribute characters in front of it. It returns a
        /// fixed error constant without contacting the unit when the width or type is out of range
        /// for the checked attribute.
        /// </summary>
        public uint LineaCNF(string sLinea, byte bAtributo = 0, byte bTipo = 0, byte bAncho = 0, byte bAlto = 0, bool boImprCaracteres = false)
        {
            uint result;
            // The range check applies only when bAtributo equals the value under key 5568. The
            // single | operators evaluate all four comparisons, and any one of them being true
            // makes the whole check fail.
            if (bAtributo == NumericConstants.Get(5568) && (bAncho > NumericConstants.Get(5572) | bAncho < NumericConstants.Get(5576) | bTipo < NumericConstants.Get(5580) | bTipo > NumericConstants.Get(5584)))
            {
                result = (uint)NumericConstants.Get(5588);
            }
            else
            {
                // A fixed-size, filled buffer that CopiarTexto copies the possibly prefixed line
                // into before it is sent.
                string sValor = new string((char)NumericConstants.Get(5592), NumericConstants.Get(5596));
                IniciarComando();
                string sField = StringTable.Get(16100);
                uint uiRet = EnviarComando(ref sField, (uint)NumericConstants.Get(5600));
                // With bAtributo at zero the text is sent unchanged. A matching attribute value
                // adds a longer prefix, and any other nonzero value adds a two-character prefix.
                if (bAtributo != 0)
                {
                    if (bAtributo == NumericConstants.Get(5604))
                    {
                        if (boImprCaracteres)
                        {
                            // The longer prefix is made of a lead character, the attribute, the
                            // type, a StringTable separator, the width and the height, each
                            // written as a single character code. The lead character and separator
                            // here are chosen because boImprCaracteres is true.
                            sLinea = ((char)NumericConstants.Get(5616)).ToString() + Conversions.ToString(Strings.ChrW((int)bAtributo)) + Conversions.ToString(Strings.ChrW((int)bTipo)) + StringTable.Get(16036) + Conversions.ToString(Strings.ChrW((int)bAncho)) + Conversions.ToString(Strings.ChrW((int)bAlto)) + sLinea;
                        }
                        else
                        {
                            // Same layout as the other branch, but with a different lead character
                            // and separator for when boImprCaracteres is false.
                            sLinea = ((char)NumericConstants.Get(5652)).ToString() + Conversions.ToString(Strings.ChrW((int)bAtributo)) + Conversions.ToString(Strings.ChrW((int)bTipo)) + StringTable.Get(16033) + Conversions.ToString(Strings.ChrW((int)bAncho)) + Conversions.ToString(Strings.ChrW((int)bAlto)) + sLinea;
                        }
                    }
                    else
                    {
                        // The short prefix is just a lead character followed by the attribute
                        // code.
                        sLinea = ((char)NumericConstants.Get(5680)).ToString() + Conversions.ToString(Strings.ChrW((int)bAtributo)) + sLinea;
                    }
                }
                CopiarTexto(ref sLinea, ref sValor);
                // The length passed is Strings.Len of sLinea after any prefix was added, so it
                // counts the prefix characters. For example, a 10-character line with the
                // two-character prefix is sent with a length of 12.
                uiRet = EnviarComando(ref sValor, checked((uint)Strings.Len(sLinea)));
                uint uiSendRet = IniciarEspera();
                do
                {
                    uiRet = LeerEstado();
                }
                while ((int)uiRet == NumericConstants.Get(5684));
                uiRet = ObtenerResultado();
                // The printed-line count is read only on success. On failure stLineaCNF keeps
                // whatever it held before.
                if (uiRet == 0u)
                {
                    string sValor2 = new string((char)NumericConstants.Get(5688), NumericConstants.Get(5692));
                    uint uiLength = (uint)NumericConstants.Get(5696);
                    uiRet = LeerCampo(ref sValor2, ref uiLength, (uint)NumericConstants.Get(5700));
                    if ((ulong)uiLength > (ulong)((long)NumericConstants.Get(5704)))
                    {
                        try
                        {
                            // ToUShort throws for negative, non-numeric or too-large text, and the
                            // catch then stores the default value.
                            this.stLineaCNF.usCantLineasImpresas = Conversions.ToUShort(Strings.Mid(sValor2, NumericConstants.Get(5708), checked((int)uiLength)));
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            this.stLineaCNF.usCantLineasImpresas = (ushort)NumericConstants.Get(5712);
                            ProjectData.ClearProjectError();
                        }
                    }
                }
                // The return value comes from a second call to ObtenerResultado made after the
                // field read, not from the first result or from LeerCampo.
                result = ObtenerResultado();
            }
            return result;
        }
    }
}
