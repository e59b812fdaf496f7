using System.Collections.Generic;

namespace BribeFen.Model
{
	/// <summary>
	/// ページ化出力を行うクラス
	/// </summary>
	public class TPaged<T>
	{
		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public TPaged()
		{
		}

		/// <summary>
		/// 値ありコンストラクタ
		/// </summary>
		public TPaged(int total, List<T> list)
		{
			// Total is stored independently of the list; nothing checks it against list.Count, and
			// a null list stays null.
			Total = total;
			DataList = list;
		}

		/// <summary>
		/// 件数
		/// </summary>
		public int Total { get; set; }
		/// <summary>
		/// データ内容一覧
		/// </summary>
		public List<T> DataList { get; set; }
	}
}
