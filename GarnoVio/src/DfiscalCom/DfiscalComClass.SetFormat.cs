/*
 * Builds one outgoing message from 28 numeric arguments, sends it and reports the outcome as a
 * uint code. The method uses the class's shared message buffer in a fixed order: PurgeMessage,
 * then a fixed leading field, then one AddMessageField call per argument in parameter order, then
 * SendSerialMessage. After sending, it polls GetCommunicationState until the state is no longer 2
 * and returns GetLastCommError. If any argument fails its range check, nothing is sent and
 * 0x80000000 is returned.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace DfiscalCom
{
    public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass
    {
        /// <summary>
        /// Parameter order is field order in the message, so reordering or inserting parameters
        /// changes what is sent. The last two parameters are optional and are sent only when they
        /// differ from their defaults.
        /// </summary>
        public uint ConfigurarFormato(
            byte bParam1, 
            byte bParam2, 
            byte bParam3, 
            byte bParam4, 
            byte bParam5, 
            byte bParam6, 
            byte bParam7,
            byte bParam8,
            byte bParam9, 
            byte bParam10, 
            byte bParam11, 
            byte bParam12, 
            byte bParam13,
            byte bParam14,
            byte bParam15, 
            byte bParam16, 
            byte bParam17,
            byte bParam18, 
            byte bParam19,
            byte bParam20,
            byte bParam21, 
            byte bParam22, 
            byte bParam23, 
            byte bParam24, 
            byte bParam25, 
            byte bParam26, 
            short bParam27 = -1, 
            byte bParam28 = 0)
        {
            string sField;
            // Runs before any field is added, and every field below is appended after whatever
            // state this leaves in the message.
            PurgeMessage();
            // The leading field is a single character, yet it is added with the fixed length
            // argument 0x3BC, not its text length as the argument fields are.
            sField = Strings.ChrW(0x3EB3).ToString();
            uint uiRet = AddMessageField(ref sField, 0x3BC);

            // Ranges are 1–99 for parameters 1–2, 1–50 for 3–7, 1–4 for 8, 1–7 for 9–10, 1–4 for
            // 11–24, 1–28 for 25, 1–2 for 26 and −1 to 20160 for 27. Because bytes cannot be
            // negative, 0 is the value that fails a lower bound; for example bParam9 = 8 or
            // bParam3 = 0 sends control to the else branch. bParam28 is not checked, so any byte
            // value passes.
            if ((bParam1 >= 1) && (bParam1 <= 99) && (bParam2 >= 1) && (bParam2 <= 99) && 
                (bParam3 >= 1) && (bParam3 <= 50) && (bParam4 >= 1) && (bParam4 <= 50) && (bParam5 >= 1) && (bParam5 <= 50) &&
                (bParam6 >= 1) && (bParam6 <= 50) && (bParam7 >= 1) && (bParam7 <= 50) && (bParam8 >= 1) && (bParam8 <= 4) && 
                (bParam9 >= 1) && (bParam9 <= 7) && (bParam10 >= 1) && (bParam10 <= 7) && (bParam11 >= 1) && (bParam11 <= 4) && 
                (bParam12 >= 1) && (bParam12 <= 4) && (bParam13 >= 1) && (bParam13 <= 4) && (bParam14 >= 1) && (bParam14 <= 4) && 
                (bParam15 >= 1) && (bParam15 <= 4) && (bParam16 >= 1) && (bParam16 <= 4) && (bParam17 >= 1) && (bParam17 <= 4) && 
                (bParam18 >= 1) && (bParam18 <= 4) && (bParam19 >= 1) && (bParam19 <= 4) && (bParam20 >= 1) && (bParam20 <= 4) && 
                (bParam21 >= 1) && (bParam21 <= 4) && (bParam22 >= 1) && (bParam22 <= 4) && (bParam23 >= 1) && (bParam23 <= 4) && 
                (bParam24 >= 1) && (bParam24 <= 4) && (bParam25 >= 1) && (bParam25 <= 28) && (bParam26 >= 1) && (bParam26 <= 2) && 
                (bParam27 >= -1) && (bParam27 <= 20160))
            {
                // Each field is the unpadded decimal text of its argument, and its length argument
                // is that text's digit count: 7 becomes "7" with length 1, and 42 becomes "42"
                // with length 2.
                sField = Conversions.ToString(bParam1);
                // The result of each append overwrites uiRet. Only the result of the last call
                // reaches the caller, so a failed append in the middle is not returned on its own.
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam1))));
                sField = Conversions.ToString(bParam2);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam2))));
                sField = Conversions.ToString(bParam3);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam3))));
                sField = Conversions.ToString(bParam4);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam4))));
                sField = Conversions.ToString(bParam5);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam5))));
                sField = Conversions.ToString(bParam6);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam6))));
                sField = Conversions.ToString(bParam7);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam7))));
                sField = Conversions.ToString(bParam8);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam8))));
                sField = Conversions.ToString(bParam9);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam9))));
                sField = Conversions.ToString(bParam10);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam10))));
                sField = Conversions.ToString(bParam11);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam11))));
                sField = Conversions.ToString(bParam12);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam12))));
                sField = Conversions.ToString(bParam13);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam13))));
                sField = Conversions.ToString(bParam14);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam14))));
                sField = Conversions.ToString(bParam15);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam15))));
                sField = Conversions.ToString(bParam16);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam16))));
                sField = Conversions.ToString(bParam17);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam17))));
                sField = Conversions.ToString(bParam18);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam18))));
                sField = Conversions.ToString(bParam19);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam19))));
                sField = Conversions.ToString(bParam20);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam20))));
                sField = Conversions.ToString(bParam21);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam21))));
                sField = Conversions.ToString(bParam22);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam22))));
                sField = Conversions.ToString(bParam23);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam23))));
                sField = Conversions.ToString(bParam24);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam24))));
                sField = Conversions.ToString(bParam25);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam25))));
                sField = Conversions.ToString(bParam26);
                uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam26))));

                // −1 is the default and marks this field as absent; any other in-range value,
                // including 0, is appended. For example 20160 becomes "20160" with length 5.
                if (bParam27 != -1)
                {
                    sField = Conversions.ToString(bParam27);
                    uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam27))));
                }

                // 0 is the default and marks this field as absent; any value from 1 to 255 is
                // appended as 1 to 3 digits.
                if (bParam28 != 0)
                {
                    sField = Conversions.ToString(bParam28);
                    uiRet = AddMessageField(ref sField, Convert.ToUInt32(Len(Conversions.ToString(bParam28))));
                }

                // Sending happens only after every field is appended, so all fields, including the
                // optional ones, must be added above this call.
                uint msgAux = SendSerialMessage();
                // The loop polls with no delay and no limit, so the call blocks until
                // GetCommunicationState returns something other than 2.
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 2);

                // The value returned on success comes from GetLastCommError, not from the poll
                // state or from any AddMessageField result.
                uiRet = GetLastCommError();
            }
            else
            {
                // By this point PurgeMessage and the leading field have already run, but nothing
                // has been sent.
                uiRet = 0x80000000;
            }
            return uiRet;
        }
    }
}
