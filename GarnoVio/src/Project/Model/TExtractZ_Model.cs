/*
 * Holds one record of thirty-four values as plain get/set properties over private backing fields,
 * with no logic beyond the constructor's starting values. The values fall into groups: identifying
 * fields (Id, Model, NAH, NroZ), two timestamps, four parallel sets of double totals, pairs of
 * Ant/Ult integers, several integer and flag fields, and four IGTF doubles. Nothing in the class
 * checks or links these values, so callers decide whether they agree with one another. A new
 * instance has no null fields: strings start empty, dates start at the current local time, and
 * numeric and flag fields start from calls on A.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GarnoVio;

namespace GarnoVio.Project.Model
{
    public class TExtractZ_Model
    {
        /// <summary>
        /// Every backing field carries DebuggerBrowsable Never, so a debugger window lists only the
        /// public properties and not each value twice.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long _id;
        /// <summary>
        /// Sets a starting value for every field so a fresh instance has no nulls, even though most
        /// properties are nullable. Each numeric field gets its own call on A with its own integer
        /// argument, so the starting values are not written as literals here. Callers must
        /// overwrite the fields they rely on, because the constructor fills them only with these
        /// defaults.
        /// </summary>
        public TExtractZ_Model() {
            // Id is a long but is filled from the same integer-typed call used for the int fields;
            // the result widens to long.
            this._id = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32356);
            // Model and NAH start as empty strings rather than null, so string operations on a new
            // instance do not fail, though the setters still accept null later.
            this._model = "";
            this._nah = "";
            this._nroZ = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32360);
            // DateZ and DateIn each read DateTime.Now separately, so the two can differ by a few
            // ticks. Both are local time, not UTC.
            this._dateZ = System.DateTime.Now;
            // All double-typed totals, from TVenEx here through DImpC and the four IGTF fields,
            // come from the same method on A, each with a distinct argument. The arguments step by
            // 8, while those for the integer-typed fields step by 4.
            this._tVenEx = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32364);
            this._tVenA = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32372);
            this._tVenB = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32380);
            this._tVenC = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32388);
            this._vImpA = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32396);
            this._vImpB = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32404);
            this._vImpC = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32412);
            this._tDevEx = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32420);
            this._tDevA = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32428);
            this._tDevB = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32436);
            this._tDevC = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32444);
            this._dImpA = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32452);
            this._dImpB = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32460);
            this._dImpC = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32468);
            // AntCF through UltNC are Nullable<int>. Assigning the integer-typed result wraps it,
            // so HasValue is true for each of them on a new instance.
            this._antCF = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32476);
            this._ultCF = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32480);
            this._antNF = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32484);
            this._ultNF = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32488);
            this._bsf = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32492);
            this._dateIn = System.DateTime.Now;
            this._tipo = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32496);
            this._antNC = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32500);
            this._ultNC = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32504);
            this._cambio = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32508);
            // Error is Nullable<bool>, but the call yields an integer. The comparison maps it to a
            // flag: zero gives false and any other value gives true. The result is never null
            // here.
            this._error = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(32512) != 0;
            this._tVenBaseIGTF = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32516);
            this._tDevBaseIGTF = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32524);
            this._tVenIGTF = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32532);
            this._tDevIGTF = global::A.cf4f07f3745f88504fdb5d5cb65397a24.c0f05fb22cdc4eb924bafbde66e4c0ba6(32540);
        }
        ~TExtractZ_Model() { }
        /// <summary>
        /// Plain read and write with no range check. A negative or zero Id is stored as given.
        /// </summary>
        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _model;
        /// <summary>
        /// No trimming or length check on Model. Whatever the caller assigns, including null, is
        /// returned unchanged.
        /// </summary>
        public string Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _nah;
        public string NAH
        {
            get
            {
                return _nah;
            }
            set
            {
                _nah = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _nroZ;
        /// <summary>
        /// NroZ is a non-nullable int, unlike the later counters, so it can never report a missing
        /// value. It falls back to its constructor value until it is set.
        /// </summary>
        public int NroZ
        {
            get
            {
                return _nroZ;
            }
            set
            {
                _nroZ = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dateZ;
        /// <summary>
        /// DateZ is nullable, so a caller can clear it with null even though the constructor always
        /// fills it.
        /// </summary>
        public System.Nullable<System.DateTime> DateZ
        {
            get
            {
                return _dateZ;
            }
            set
            {
                _dateZ = value;
            }
        }

        /// <summary>
        /// TVenEx, TVenA, TVenB and TVenC form one set of four doubles. TDevEx through TDevC mirror
        /// the same Ex/A/B/C shape, so a change to one set usually needs the matching change in the
        /// other.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tVenEx;
        public System.Nullable<double> TVenEx
        {
            get
            {
                return _tVenEx;
            }
            set
            {
                _tVenEx = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tVenA;
        public System.Nullable<double> TVenA
        {
            get
            {
                return _tVenA;
            }
            set
            {
                _tVenA = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tVenB;
        public System.Nullable<double> TVenB
        {
            get
            {
                return _tVenB;
            }
            set
            {
                _tVenB = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tVenC;
        public System.Nullable<double> TVenC
        {
            get
            {
                return _tVenC;
            }
            set
            {
                _tVenC = value;
            }
        }

        /// <summary>
        /// VImpA, VImpB and VImpC follow the A/B/C split of the TVen set but have no Ex member.
        /// DImpA to DImpC mirror them for the Dev side.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _vImpA;
        public System.Nullable<double> VImpA
        {
            get
            {
                return _vImpA;
            }
            set
            {
                _vImpA = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _vImpB;
        public System.Nullable<double> VImpB
        {
            get
            {
                return _vImpB;
            }
            set
            {
                _vImpB = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _vImpC;
        public System.Nullable<double> VImpC
        {
            get
            {
                return _vImpC;
            }
            set
            {
                _vImpC = value;
            }
        }

        /// <summary>
        /// TDevEx opens the Dev set that matches TVenEx through TVenC one for one. The class keeps
        /// no link between the two sets or with any sum.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tDevEx;
        public System.Nullable<double> TDevEx
        {
            get
            {
                return _tDevEx;
            }
            set
            {
                _tDevEx = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tDevA;
        public System.Nullable<double> TDevA
        {
            get
            {
                return _tDevA;
            }
            set
            {
                _tDevA = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tDevB;
        public System.Nullable<double> TDevB
        {
            get
            {
                return _tDevB;
            }
            set
            {
                _tDevB = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tDevC;
        public System.Nullable<double> TDevC
        {
            get
            {
                return _tDevC;
            }
            set
            {
                _tDevC = value;
            }
        }

        /// <summary>
        /// DImpA through DImpC mirror VImpA through VImpC. As with the other double groups, each
        /// value is stored and returned with no rounding or sign check.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _dImpA;
        public System.Nullable<double> DImpA
        {
            get
            {
                return _dImpA;
            }
            set
            {
                _dImpA = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _dImpB;
        public System.Nullable<double> DImpB
        {
            get
            {
                return _dImpB;
            }
            set
            {
                _dImpB = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _dImpC;
        public System.Nullable<double> DImpC
        {
            get
            {
                return _dImpC;
            }
            set
            {
                _dImpC = value;
            }
        }

        /// <summary>
        /// AntCF and UltCF form an Ant/Ult pair, as do AntNF/UltNF and AntNC/UltNC. The class never
        /// checks that the Ant value is below or equal to its Ult partner.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _antCF;
        public System.Nullable<int> AntCF
        {
            get
            {
                return _antCF;
            }
            set
            {
                _antCF = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _ultCF;
        public System.Nullable<int> UltCF
        {
            get
            {
                return _ultCF;
            }
            set
            {
                _ultCF = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _antNF;
        public System.Nullable<int> AntNF
        {
            get
            {
                return _antNF;
            }
            set
            {
                _antNF = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _ultNF;
        public System.Nullable<int> UltNF
        {
            get
            {
                return _ultNF;
            }
            set
            {
                _ultNF = value;
            }
        }

        /// <summary>
        /// Bsf is a standalone nullable int with no partner field. It starts from its own call on A
        /// and is otherwise a plain holder.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _bsf;
        public System.Nullable<int> Bsf
        {
            get
            {
                return _bsf;
            }
            set
            {
                _bsf = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dateIn;
        /// <summary>
        /// DateIn is separate from DateZ and set independently. Both start at construction time,
        /// but nothing keeps them in order afterwards.
        /// </summary>
        public System.Nullable<System.DateTime> DateIn
        {
            get
            {
                return _dateIn;
            }
            set
            {
                _dateIn = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _tipo;
        /// <summary>
        /// Tipo is a nullable int with no allowed range enforced here. Any int or null can be
        /// assigned.
        /// </summary>
        public System.Nullable<int> Tipo
        {
            get
            {
                return _tipo;
            }
            set
            {
                _tipo = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _antNC;
        public System.Nullable<int> AntNC
        {
            get
            {
                return _antNC;
            }
            set
            {
                _antNC = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _ultNC;
        public System.Nullable<int> UltNC
        {
            get
            {
                return _ultNC;
            }
            set
            {
                _ultNC = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<int> _cambio;
        /// <summary>
        /// Cambio is a nullable int, not a double, so any fraction a caller has would be lost
        /// before it is assigned.
        /// </summary>
        public System.Nullable<int> Cambio
        {
            get
            {
                return _cambio;
            }
            set
            {
                _cambio = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<bool> _error;
        /// <summary>
        /// Error has three states (true, false, null), but the constructor only ever yields true or
        /// false. Null appears only if a caller sets it.
        /// </summary>
        public System.Nullable<bool> Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tVenBaseIGTF;
        /// <summary>
        /// TVenBaseIGTF and TDevBaseIGTF follow the Ven/Dev pairing of the earlier totals. TVenIGTF
        /// and TDevIGTF pair the same way.
        /// </summary>
        public System.Nullable<double> TVenBaseIGTF
        {
            get
            {
                return _tVenBaseIGTF;
            }
            set
            {
                _tVenBaseIGTF = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tDevBaseIGTF;
        public System.Nullable<double> TDevBaseIGTF
        {
            get
            {
                return _tDevBaseIGTF;
            }
            set
            {
                _tDevBaseIGTF = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tVenIGTF;
        /// <summary>
        /// TVenIGTF is stored on its own. The class does not derive it from TVenBaseIGTF, so
        /// callers must keep the base and the amount consistent themselves.
        /// </summary>
        public System.Nullable<double> TVenIGTF
        {
            get
            {
                return _tVenIGTF;
            }
            set
            {
                _tVenIGTF = value;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Nullable<double> _tDevIGTF;
        /// <summary>
        /// TDevIGTF is the last field and, like the rest, is a plain nullable double with no
        /// validation or derived value.
        /// </summary>
        public System.Nullable<double> TDevIGTF
        {
            get
            {
                return _tDevIGTF;
            }
            set
            {
                _tDevIGTF = value;
            }
        }
    }
}
