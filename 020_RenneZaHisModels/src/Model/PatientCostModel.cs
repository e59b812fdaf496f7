/*
 * Extends ZyRegisterInfo with cost, settlement, insurance and second-audit values for a patient,
 * most of them kept in the inherited storage rather than in fields of its own. Each property's
 * getter and setter call the inherited getter helper and SetValue with the same key, taken from
 * kgbOBx7BanbFa22Hp9.ol99ukmDA for a fixed number, so a getter returns what its setter stored
 * under that key. Non-nullable properties read through typed helpers such as GetDecimal,
 * GetString, GetInt and GetBool. Nullable ones cast the object that GetValue returns.
 * InsuplcAdmdvs alone is backed by a private field instead.
 */
using System;
using RenneZa.His.Models.Db;
using System.Runtime.CompilerServices;
using btFy13pd5uf4WC4h18;

namespace RenneZa.His.Models.Model
{
    /// <summary>
    /// The key numbers used below are all distinct within this class, so no two properties read or
    /// overwrite the same stored entry; giving a new property a number already used here would make
    /// the two properties alias each other.
    /// </summary>
    public class PatientCostModel : ZyRegisterInfo
    {
        /// <summary>
        /// Non-nullable, so it is read through GetDecimal rather than by a cast; OtherFare and
        /// HospPay are decimal? instead and cast the object from GetValue under their own keys.
        /// </summary>
        public decimal Balance
        {
            // NoInlining keeps every accessor in this class an actual method call that the JIT
            // does not fold into its caller.
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetDecimal(kgbOBx7BanbFa22Hp9.ol99ukmDA(7302));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                // The setter must pass the same number as the getter, 7302, or a balance that was
                // written would not be the one read back.
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7302));
            }
        }
        public string CurBingQing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7320));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7320));
            }
        }
        /// <summary>
        /// The cast to long? succeeds only when the object stored under 7346 is null or a boxed
        /// long; a boxed int or any other type there throws InvalidCastException on read.
        /// </summary>
        public long? SettlementId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (long?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7346));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7346));
            }
        }
        public string Eino
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7374));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7374));
            }
        }
        /// <summary>
        /// Follows the same nullable long pattern as SettlementId, under key 7386, so the same rule
        /// on the stored type applies.
        /// </summary>
        public long? ZyDoctorIdLong
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (long?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7386));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7386));
            }
        }

        /// <summary>
        /// Key 6456 lies below the 7300 to 7970 range that most properties here use, as do
        /// IsSelected (8), EnterDeptName (2788) and MedicalTypeName (3126).
        /// </summary>
        public long? Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (long?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(6456));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(6456));
            }
        }

        /// <summary>
        /// Because of the cast to DateTime?, only null or a boxed DateTime may be stored under
        /// 7418; a date held as a string would throw when read.
        /// </summary>
        public DateTime? CalcDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (DateTime?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7418));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7418));
            }
        }

        /// <summary>
        /// Typed DateTime? and cast the same way as CalcDate, so callers assign a date here, not an
        /// amount, whatever the name suggests.
        /// </summary>
        public DateTime? MonthFare
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (DateTime?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7438));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7438));
            }
        }

        /// <summary>
        /// A nullable amount, so unlike Balance a stored null reads back as null; the stored object
        /// must be a boxed decimal, not a double or an int, for the cast to succeed.
        /// </summary>
        public decimal? OtherFare
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (decimal?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7460));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7460));
            }
        }
        /// <summary>
        /// Same nullable decimal pattern as OtherFare, under key 7482.
        /// </summary>
        public decimal? HospPay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (decimal?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7482));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7482));
            }
        }

        /// <summary>
        /// A plain text value read through GetString under key 7500; nothing here checks its
        /// format.
        /// </summary>
        public string PayOrderNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7500));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7500));
            }
        }
        
        /// <summary>
        /// Cast to int?, so a boxed long stored under 7524 would not unbox and would throw
        /// InvalidCastException.
        /// </summary>
        public int? SettlementPayType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (int?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7524));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7524));
            }
        }

        /// <summary>
        /// Non-nullable and read through GetInt, so the value returned when nothing is stored under
        /// 7562 is decided by that helper, not here.
        /// </summary>
        public int CfCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetInt(kgbOBx7BanbFa22Hp9.ol99ukmDA(7562));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7562));
            }
        }

        /// <summary>
        /// Uses key 8, far below the range of the other keys in this class.
        /// </summary>
        public bool IsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetBool(kgbOBx7BanbFa22Hp9.ol99ukmDA(8));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(8));
            }
        }

        /// <summary>
        /// Also read through GetInt, so its handling of an empty entry under 7580 matches
        /// CfCount's.
        /// </summary>
        public int Days
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetInt(kgbOBx7BanbFa22Hp9.ol99ukmDA(7580));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7580));
            }
        }

        public string ZhuYuanStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7592));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7592));
            }
        }

        /// <summary>
        /// Read through GetBool, unlike IsInitYB, which is bool? and cast from GetValue.
        /// </summary>
        public bool NeedChargeMonthFare //是否需要收取住院证费
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetBool(kgbOBx7BanbFa22Hp9.ol99ukmDA(7622));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7622));
            }
        }

        public bool IsCalculated //是否计价了
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetBool(kgbOBx7BanbFa22Hp9.ol99ukmDA(7664));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7664));
            }
        }

        /// <summary>
        /// Key 7692; set and read like the other GetBool flags in this class.
        /// </summary>
        public bool IsShowColor //是否有无分摊的费用项目
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetBool(kgbOBx7BanbFa22Hp9.ol99ukmDA(7692));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7692));
            }
        }

        /// <summary>
        /// Has three states (null, true, false); the cast requires the stored object to be null or
        /// a boxed bool.
        /// </summary>
        public bool? IsInitYB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (bool?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7718));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7718));
            }
        }

        /// <summary>
        /// Returned as the raw object with no cast, so any object can be assigned and callers must
        /// cast it to the type that was stored.
        /// </summary>
        public object YiBaoProperties
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7738));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7738));
            }
        }

        /// <summary>
        /// Key 2788; like LeaveDeptName, a plain string with no link to any department id.
        /// </summary>
        public string EnterDeptName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(2788));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(2788));
            }
        }

        /// <summary>
        /// AreaType and AreaTypeName use separate keys (7772, 7792), so setting one does not update
        /// the other.
        /// </summary>
        public string AreaType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7772));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7772));
            }
        }

        public string AreaTypeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7792));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7792));
            }
        }

        public string LeaveDeptName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7820));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7820));
            }
        }

        public string MedicalTypeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(3126));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(3126));
            }
        }

        /// <summary>
        /// Kept in the private field below rather than in the inherited storage, so GetValue and
        /// SetValue never see it and it starts as null on each new instance.
        /// </summary>
        public string InsuplcAdmdvs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return this.insuplcAdmdvs;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                this.insuplcAdmdvs = value;
            }
        }
        private string insuplcAdmdvs;

        public string InsuTypeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7850));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7850));
            }
        }

        /// <summary>
        /// Audit2ndId, Audit2ndUserName and Audit2ndTime are independent entries; setting one
        /// leaves the others unchanged.
        /// </summary>
        public string Audit2ndId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7878));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7878));
            }
        }

        /// <summary>
        /// Typed as a string rather than a bool, so callers compare its text and GetBool is not
        /// involved.
        /// </summary>
        public string IsAudit2nd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7902));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7902));
            }
        }

        public string Audit2ndUserName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return GetString(kgbOBx7BanbFa22Hp9.ol99ukmDA(7926));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7926));
            }
        }
        /// <summary>
        /// Like CalcDate, cast from GetValue, so only null or a boxed DateTime under 7962 reads
        /// back without an exception.
        /// </summary>
        public DateTime? Audit2ndTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return (DateTime?)GetValue(kgbOBx7BanbFa22Hp9.ol99ukmDA(7962));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]set
            {
                SetValue(value, kgbOBx7BanbFa22Hp9.ol99ukmDA(7962));
            }
        }
    }
}
