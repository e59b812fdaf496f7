/*
 * Carries the fields of a token reply, which Newtonsoft.Json fills through each property's
 * JsonProperty name, for example "access_token" into AccessToken. Every value is held as a string,
 * expires_in included, so a caller must parse ExpiresIn before using it as a number.
 */
namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
	using Newtonsoft.Json;
	using System.Runtime.CompilerServices;

	public class IFlytekToken
	{
		private string tokenType;
		private string accessToken;
		private string scope;
		/// <summary>
		/// Kept as text, so nothing here converts it or checks it against a clock.
		/// </summary>
		private string expiresIn;
		private string code;
		private string message;

		/// <summary>
		/// The token reply's result code; "0" is success.
		/// </summary>
		[JsonProperty("code")]
		public string Code
		{
			get { return this.code; }
			set { this.code = value; }
		}

		/// <summary>
		/// Binds "message"; this class does not check it or Code.
		/// </summary>
		[JsonProperty("message")]
		public string Message
		{
			get { return this.message; }
			set { this.message = value; }
		}

		[JsonProperty("token_type")]
		public string TokenType
		{
			// Only TokenType, AccessToken, Scope and ExpiresIn mark their accessors NoInlining;
			// Code and Message use plain accessors.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.tokenType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.tokenType = value;
			}
		}

		[JsonProperty("access_token")]
		public string AccessToken
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.accessToken;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.accessToken = value;
			}
		}

		[JsonProperty("scope")]
		public string Scope
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.scope;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.scope = value;
			}
		}

		[JsonProperty("expires_in")]
		public string ExpiresIn
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.expiresIn;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.expiresIn = value;
			}
		}
	}
}
