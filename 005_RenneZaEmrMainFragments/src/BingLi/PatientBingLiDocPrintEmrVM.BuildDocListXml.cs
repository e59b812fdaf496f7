/*
 * Serializes DocList into one XML string: a DocItem root with a fixed GUID, then one DocGroup per
 * document holding its position, ID, sign-refresh flag, template-lock value and local file path.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using RenneZa.His.Models;
using RenneZa.Emr.Models;
using RenneZa.BribeFen;
using BribeFen;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
	public partial class PatientBingLiDocPrintEmrVM : PatientBingLiDocumentEmrVM
	{
		
		private string BuildDocListXml()
		{
			var sb = new StringBuilder();
			sb.Append("<DocItem>");
			sb.Append("<GUID>³ÊÏÖµ¥ÔöË÷Òý</GUID>");
			for (int i = 0; i < DocList.Count; i++)
			{
				dynamic doc = DocList[i];
				sb.Append("<DocGroup>");
				// Position is 1-based, so the third document gets GUID 3.
				sb.Append($"<GUID>{(i + 1)}</GUID>");
				sb.Append($"<ID>{doc.ID}</ID>");

				int nIsRefreshSignFlag = 0;
				// The flag becomes 1 if signing is complete or SignCode is "1"; a null SignCode
				// leaves it 0.
				if (doc.IsEmrFileSignComplete || "1".Equals(doc.SignCode))
				{
					nIsRefreshSignFlag = 1;
				}
				sb.Append($"<RefreshSignFlag>{nIsRefreshSignFlag}</RefreshSignFlag>");

				// Locked templates write 2, others 0.
				int nIsTempLock = doc.IsTemplateLock ? 2 : 0;
				sb.Append($"<IsTempLock>{nIsTempLock}</IsTempLock>");

				sb.Append($"<LocalFileName>{doc.FilePath}</LocalFileName>");
				sb.Append("</DocGroup>");
			}
			sb.Append("</DocItem>");
			return sb.ToString();
		}
	}
}
