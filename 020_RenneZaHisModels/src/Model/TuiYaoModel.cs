/*
 * Holds item details for one entry as plain field-backed properties, plus an optional
 * ZyYaoFangPrescriptionDetail row passed to the constructor. DrugBackCount is the only property
 * with logic. When a row is attached, its setter bounds the count by the row's MaxBackCoun and
 * writes the result back to the row's BackCount, keeping both in step; without a row the count is
 * stored as given.
 */
using RenneZa.His.Models.View;
using System.Runtime.CompilerServices;

namespace RenneZa.His.Models.Model
{
    public class TuiYaoModel
    {
        /// <summary>
        /// Null when the parameterless constructor is used; DrugBackCount then skips the bound
        /// check and the write-back.
        /// </summary>
        private ZyYaoFangPrescriptionDetail detailRow;

        public TuiYaoModel()
        {
        }

        public TuiYaoModel(ZyYaoFangPrescriptionDetail detailRow)
        {
            this.detailRow = detailRow;
        }

        /// <summary>
        /// A method rather than a property; it returns the row given to the constructor, or null.
        /// </summary>
        public ZyYaoFangPrescriptionDetail DetailRow()
        {
            return detailRow;
        }

        public bool IsGotFocus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.isGotFocus;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.isGotFocus = value;
            }
        }
        private bool isGotFocus;

        public string ItemCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.itemCode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.itemCode = value;
            }
        }
        private string itemCode;

        public string ItemName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.itemName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.itemName = value;
            }
        }
        private string itemName;

        public string Spec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.spec;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.spec = value;
            }
        }
        private string spec;

        /// <summary>
        /// Held as text, so no parsing or numeric check happens here.
        /// </summary>
        public string Price
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.price;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.price = value;
            }
        }
        private string price;

        public string DrugStockId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.drugStockId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.drugStockId = value;
            }
        }
        private string drugStockId;

        public string Unit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.unit;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.unit = value;
            }
        }
        private string unit;

        /// <summary>
        /// The getter returns the last stored value, which can differ from what was assigned when a
        /// row is attached.
        /// </summary>
        public int DrugBackCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this._drugBackCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                // MaxBackCoun is read on every set, so a change to the row's maximum takes effect
                // at the next assignment.
                if (detailRow != null)
                {
                    int drugCount = detailRow.MaxBackCoun;
                    if (drugCount >= value)
                    {
                        // With MaxBackCoun 5, setting 3 stores 3, 0 stores 1, and 7 takes the else
                        // branch and stores 5; zero becomes 1 only on this branch.
                        _drugBackCount = value == 0 ? 1 : value;
                    }
                    else
                    {
                        _drugBackCount = drugCount;
                    }
                    // Copies the bounded value into the row, so the row's BackCount always matches
                    // this model after a set.
                    detailRow.BackCount = _drugBackCount;
                }
                else
                {
                    // Without a row, any value, including 0 or a negative one, is stored
                    // unchanged.
                    _drugBackCount = value;
                }
            }
        }
        private int _drugBackCount;

        /// <summary>
        /// A plain long that defaults to 0, and it is not connected to detailRow.
        /// </summary>
        public long Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this._Id;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this._Id = value;
            }
        }
        private long _Id;
    }
}
