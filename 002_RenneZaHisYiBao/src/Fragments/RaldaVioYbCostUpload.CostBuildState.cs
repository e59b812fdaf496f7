/*
 * Turns one dynamic diagnosis record into a YBDiagnosis added to the shared diagnoses list,
 * preferring insurance names and codes, and appends a message to zdError when its insurance code
 * is empty.
 */
using log4net;
using System;
using System.Xml.Serialization;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
	public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
	{
		private sealed partial class CostBuildState
		{
			internal void AppendDiagnosis(dynamic zd)
			{
				// Unlisted codes keep "1"; "1" maps to "2", while "2" and "3" both map to "3".
				string text = "1";
				if ("1".Equals(zd.DiaTypeCode))
				{
					text = "2";
				}
				else if ("2".Equals(zd.DiaTypeCode))
				{
					text = "3";
				}
				else if ("3".Equals(zd.DiaTypeCode))
				{
					text = "3";
				}
				diagnoses.Add(new YBDiagnosis
				{
					Type = text,
					Name = !string.IsNullOrEmpty(zd.YbDiaName) ? zd.YbDiaName : zd.DiaName,
					ICDCode = !string.IsNullOrEmpty(zd.YbDiaCode) ? zd.YbDiaCode : zd.DiaCode,
					InStatus = zd.InStatus,
					DischargedStatus = zd.OutStatus,
					Date = (DateTime)zd.DiaInDate
				});
				// The diagnosis is still added when empty.
				if (string.IsNullOrEmpty(zd.YbDiaCode))
				{
					zdError = zdError + string.Format("诊断{0}({1})的医保编码为空\r\n", zd.DiaName, zd.DiaCode);
				}
			}
		}
	}
}
