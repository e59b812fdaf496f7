/*
 * A dynamic record counts as a match when its diagnosis class, four-character code prefix and flag
 * prefix all line up.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Common;
using Newtonsoft.Json;
using RenneZa.Common;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using RenneZa.Controls;
using log4net;
using System.Windows.Controls;
using System.Windows;

namespace RenneZa.His.YiBao.Fragments
{
	public partial class YiBaoSettlementViewModel: ModalViewModel
	{
		/// <summary>
		/// The dynamic argument binds its members at run time, so a missing member throws.
		/// </summary>
		private  bool IsMatch (  dynamic  obj  )
		{
			// Later checks run only if the class check passes, and Substring throws when either
			// code is shorter than four characters.
			return  (  string.Equals (  obj.DIAG_CLASS ,  $"7])!\t \0x0100000000000000 6!3$& \0x0100000000000000 &(*&"  )  ||  string.Equals (  obj.DIAG_CLASS ,  "V}+x'...$)>8/=6 "  )  )
				&&  string.Equals (  obj.DIAG_CODE.Substring (  0 ,  4  ) ,  obj.MAIN_DIAG_CODE.Substring (  0 ,  4  )  )
				&&  obj.PAT_T_FLAG.ToString (  ).IndexOf (  "<prefix>"  )  ==  0;
		}
	}
}
