/*
 * Holds the state of one settlement record as a mutable set of fields: strings, decimal amounts, a
 * nullable time, two lists of nested records and two fixed-size arrays. It computes nothing
 * itself. Callers fill and read it through the properties, and each property reads or writes its
 * own backing field directly. The constructor is the only code that allocates anything: it gives
 * the two arrays twenty slots each. The lists and every string field stay null until a caller
 * assigns them.
 */
namespace RenneZa.His.YiBao.Model
{
	using RenneZa.His.Models.Db;
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Inherits from YBObject. Every accessor below carries NoInlining, which stops the JIT from
	/// inlining it, so each get and set runs as a real method call. The value stored or returned is
	/// still just the field.
	/// </summary>
	public class YBZhuYuanJieSuan : YBObject
	{
		private string id;

		private string yiBaoId;

		private string idType;

		private string idNo;

		private string name;

		private string zhuYuanNo;

		private string jieSuanId;

		/// <summary>
		/// Amounts use decimal, so sums of them keep exact base-10 fractions without binary
		/// rounding. Each starts at 0 until a caller sets it.
		/// </summary>
		private decimal cost;

		private decimal ybTongChouCost;

		private decimal ybGeRenCost;

		private decimal ybOtherCost;

		private decimal ybTotalPay;

		private decimal geRenCash;

		private string ybShowText;

		private decimal hospitalPay;

		private decimal fundPaymentCost;

		/// <summary>
		/// The constructor does not create this list, so it is null until a caller assigns one, and
		/// readers must check it before iterating.
		/// </summary>
		private System.Collections.Generic.List<YbZyJsxx01> jsxx01List;

		/// <summary>
		/// Like the list above, this has no default instance, so Properties returns null on a fresh
		/// object.
		/// </summary>
		private System.Collections.Generic.List<YBJieSuanPropertyGroup> properties;

		private string ybPayType;

		private string insureType;

		private string xianZhong;

		private decimal ybBigCost;

		private decimal ybTongChouCost2nd;

		private decimal ybGeRenBalance;

		/// <summary>
		/// The constructor sets this to a 20-element array, so indexes 0 to 19 are valid on a new
		/// object and every element starts at 0.
		/// </summary>
		private decimal[] rnArray;

		/// <summary>
		/// The constructor gives this 20 entries, the same length as rnArray on a new object.
		/// </summary>
		private string[] rcArray;

		/// <summary>
		/// Nullable, so an unset time is told apart from DateTime.MinValue; it stays null until
		/// assigned.
		/// </summary>
		private System.Nullable<System.DateTime> jieSuanTime;

		private string bingZhongType;

		private string bingZhong;

		private string bingZhongCode;

		private string poorObject;

		public string Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return id;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				id = value;
			}
		}

		public string YiBaoId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return yiBaoId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				yiBaoId = value;
			}
		}

		public string IDType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return idType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				idType = value;
			}
		}

		public string IDNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return idNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				idNo = value;
			}
		}

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return name;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				name = value;
			}
		}

		public string ZhuYuanNo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return zhuYuanNo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				zhuYuanNo = value;
			}
		}

		public string JieSuanId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return jieSuanId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				jieSuanId = value;
			}
		}

		public decimal Cost
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return cost;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				cost = value;
			}
		}

		public decimal YBTongChouCost
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ybTongChouCost;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ybTongChouCost = value;
			}
		}

		public decimal YBGeRenCost
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ybGeRenCost;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ybGeRenCost = value;
			}
		}

		public decimal YBOtherCost
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ybOtherCost;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ybOtherCost = value;
			}
		}

		public decimal YBTotalPay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ybTotalPay;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ybTotalPay = value;
			}
		}

		public decimal GeRenCash
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return geRenCash;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				geRenCash = value;
			}
		}

		public string YBShowText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ybShowText;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ybShowText = value;
			}
		}

		public decimal HospitalPay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return hospitalPay;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				hospitalPay = value;
			}
		}

		public decimal FundPaymentCost
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return fundPaymentCost;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				fundPaymentCost = value;
			}
		}

		/// <summary>
		/// The getter returns the stored reference itself, not a copy, so adding to the returned
		/// list changes this object's list.
		/// </summary>
		public List<YbZyJsxx01> Jsxx01List
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return jsxx01List;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				jsxx01List = value;
			}
		}

		/// <summary>
		/// Returns null on a new object, because nothing here creates the list.
		/// </summary>
		public List<YBJieSuanPropertyGroup> Properties
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return properties;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				properties = value;
			}
		}

		public string YBPayType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ybPayType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ybPayType = value;
			}
		}

		public string InsureType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return insureType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				insureType = value;
			}
		}

		public string XianZhong
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return xianZhong;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				xianZhong = value;
			}
		}

		public decimal YBBigCost
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ybBigCost;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ybBigCost = value;
			}
		}

		public decimal YBTongChouCost2nd
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ybTongChouCost2nd;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ybTongChouCost2nd = value;
			}
		}

		public decimal YBGeRenBalance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ybGeRenBalance;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ybGeRenBalance = value;
			}
		}

		/// <summary>
		/// The getter hands out the array itself, so writing RNArray[i] through it changes this
		/// object. The setter does not check length, so it can replace the 20-slot array with one
		/// of another size, or with null.
		/// </summary>
		public decimal[] RNArray
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return rnArray;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				rnArray = value;
			}
		}

		/// <summary>
		/// The setter can replace the 20-slot array with an array of any length, or with null.
		/// </summary>
		public string[] RCArray
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return rcArray;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				rcArray = value;
			}
		}

		/// <summary>
		/// Returns null until a time has been assigned; callers should test HasValue before reading
		/// Value.
		/// </summary>
		public DateTime? JieSuanTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return jieSuanTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				jieSuanTime = value;
			}
		}

		public string BingZhongType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return bingZhongType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				bingZhongType = value;
			}
		}

		public string BingZhong
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return bingZhong;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				bingZhong = value;
			}
		}

		public string BingZhongCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return bingZhongCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				bingZhongCode = value;
			}
		}

		public string PoorObject
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return poorObject;
			}
			// This setter is internal, so code outside this assembly can read PoorObject but
			// cannot assign it. It is the only property in the class with a restricted setter.
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set
			{
				poorObject = value;
			}
		}

		/// <summary>
		/// Apart from the two arrays, the constructor leaves every field at its default: null for
		/// references and 0 for decimals.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public YBZhuYuanJieSuan()
		{
			// new decimal[20] fills all twenty slots with 0.
			rnArray = new decimal[20];
			// Each entry is written as an empty string rather than left null. On a new object,
			// code can therefore call string members on rcArray[k], for k from 0 to 19, without a
			// null check.
			rcArray = new string[20]
			{
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				""
			};
		}
	}
}
