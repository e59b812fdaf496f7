namespace RenneZa.ThirdParty.Interface.Utils {
	/// <summary>
	/// 提供soap的两种版本
	/// </summary>
	public enum SoapVersion {

		/// <summary>
		/// Soap11 is 0 and Soap12 is 1; reordering changes stored int values.
		/// </summary>
		Soap11,

		Soap12

	}
}
