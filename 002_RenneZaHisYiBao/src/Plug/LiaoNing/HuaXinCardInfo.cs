/*
 * Holds the five string values of a read card (insured-place code, certificate number, card
 * number, card identifier and person name) as a plain mutable object that HuaXinReadCard.ReadCard
 * fills from the card-reading reply. Each property reads and writes its own private backing field
 * directly, with no validation or conversion, so any value may be null when the reply lacks that
 * key.
 */
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public class HuaXinCardInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HuaXinCardInfo()
        {
        }

        /// <summary>
        /// Backing field for InsuplcAdmdvs; it stays null until the setter runs.
        /// </summary>
        private string InsuplcAdmdvs1;


        public string InsuplcAdmdvs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.InsuplcAdmdvs1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.InsuplcAdmdvs1 = value;
            }
        }

        private string Certno1;

        public string Certno
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.Certno1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.Certno1 = value;
            }
        }

        private string CardNo1;

        public string CardNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.CardNo1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.CardNo1 = value;
            }
        }

        /// <summary>
        /// Backing field for CardSn, which ReadCard fills from its own reply key, separate from the
        /// card number.
        /// </summary>
        private string CardSn1;

        public string CardSn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.CardSn1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.CardSn1 = value;
            }
        }

        private string PsnName1;

        public string PsnName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.PsnName1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.PsnName1 = value;
            }
        }
    }
}
