/*
 * Runs two insurance queries on the Guizhou plug-in and hands every other command to the base
 * class. For each query, it builds a fragment of XML tags from the patient in parameter.Data,
 * wraps it with inputFormat into the shared astr_jysr_xml field, and sends it through CallSvr with
 * a transaction code ("G1500" or "G1050"). The settlement query parses the XML reply's OUTPUT rows
 * into property lists and shows them in a modal dialog. The visit query passes a temp file path
 * instead; the service fills that file with tab-separated GB2312 lines, which are read back into
 * dynamic rows for a list view.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
	public sealed partial class GzWelriRenYbPlug : YBBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnYiBaoCommand(YBCommandParameter parameter)
		{
			if (parameter.Option == YBCommand.结算信息查询)
			{
				// Outpatients fill sbjb from YiBaoDjId and zflx from YBPayType, while inpatients
				// use YiBaoId and YiLiaoType. The other tags come from same-named properties on
				// both types.
				StringBuilder inputXml = new StringBuilder(500);
				YBMenZhenPatient yBMenZhenPatient = parameter.Data as YBMenZhenPatient;
				if (yBMenZhenPatient != null)
				{
					inputXml.Append("<sbjb>").Append(yBMenZhenPatient.YiBaoDjId).Append("</sbjb>")
						.AppendLine();
					inputXml.Append("<dz>").Append(yBMenZhenPatient.YBCenterCode).Append("</dz>")
						.AppendLine();
					inputXml.Append("<zflx>").Append(yBMenZhenPatient.YBPayType).Append("</zflx>")
						.AppendLine();
					inputXml.Append("<jsh>").Append(yBMenZhenPatient.YBJieSuanId).Append("</jsh>")
						.AppendLine();
					inputXml.Append("<kh>").Append(yBMenZhenPatient.InsureType).Append("</kh>")
						.AppendLine();
					// The dz2 tag is added only for a non-local visit whose context has the 异地就诊地
					// key, and it repeats YBCenterCode.
					if (isNonlocal && context.ContainsKey("异地就诊地"))
					{
						inputXml.Append("<dz2>").Append(yBMenZhenPatient.YBCenterCode).Append("</dz2>")
							.AppendLine();
					}
				}
				else
				{
					// If Data is neither patient type, inputXml stays empty and the request is
					// still sent with an empty fragment.
					YBZhuYuanPatient yBZhuYuanPatient = parameter.Data as YBZhuYuanPatient;
					if (yBZhuYuanPatient != null)
					{
						inputXml.Append("<sbjb>").Append(yBZhuYuanPatient.YiBaoId).Append("</sbjb>")
							.AppendLine();
						inputXml.Append("<dz>").Append(yBZhuYuanPatient.YBCenterCode).Append("</dz>")
							.AppendLine();
						inputXml.Append("<zflx>").Append(yBZhuYuanPatient.YiLiaoType).Append("</zflx>")
							.AppendLine();
						inputXml.Append("<jsh>").Append(yBZhuYuanPatient.YBJieSuanId).Append("</jsh>")
							.AppendLine();
						inputXml.Append("<kh>").Append(yBZhuYuanPatient.InsureType).Append("</kh>")
							.AppendLine();
						if (isNonlocal && context.ContainsKey("异地就诊地"))
						{
							inputXml.Append("<dz2>").Append(yBZhuYuanPatient.YBCenterCode).Append("</dz2>")
								.AppendLine();
						}
					}
				}
				// The tag fragment is passed to string.Format as argument 0 of inputFormat. The
				// result is stored in the astr_jysr_xml field, not a local variable.
				astr_jysr_xml = string.Format(inputFormat, inputXml.ToString());
				string value = "";
				// CallSvr returns its failure as a YBException instead of throwing, and fills
				// value through ref. A non-null result is rethrown here, so no reply parsing
				// happens on failure.
				YBException ex = CallSvr(context, "结算信息查询", "G1500", astr_jysr_xml, ref value, false);
				if (ex != null)
				{
					throw ex;
				}
				// XElement.Parse throws if the reply is empty or not well-formed XML.
				XElement xElement = XElement.Parse(value.ToString());
				List<List<YBProperty>> propertyGroups = new List<List<YBProperty>>();
				IEnumerable<XElement> outputRows = xElement.Element("OUTPUT")?.Elements();
				YBPatientGroup yBPatientGroup = new YBPatientGroup
				{
					Name = "基本信息",
					Id = "BaseMessage"
				};
				// Each child element of OUTPUT counts as one settlement record and gets its own
				// group. For example, three children give three property lists.
				foreach (XElement item in outputRows)
				{
					AddGroupProperty(yBPatientGroup, "RY_NAME", item);
					AddGroupProperty(yBPatientGroup, "RY_CODE", item);
					AddGroupProperty(yBPatientGroup, "RY_IDCARD", item);
					AddGroupProperty(yBPatientGroup, "RY_SEX", item);
					AddGroupProperty(yBPatientGroup, "RY_BIRTH", item);
					AddGroupProperty(yBPatientGroup, "RY_PERSON_TYPE", item);
					AddGroupProperty(yBPatientGroup, "RY_DQDLK", item);
					AddGroupProperty(yBPatientGroup, "INSURED_NAME", item);
					AddGroupProperty(yBPatientGroup, "INSURED_ID", item);
					AddGroupProperty(yBPatientGroup, "INSURED_TYPE", item);
					AddGroupProperty(yBPatientGroup, "INSURED_NLNAME", item);
					AddGroupProperty(yBPatientGroup, "AKC263", item);
					AddGroupProperty(yBPatientGroup, "AKC264", item);
					AddGroupProperty(yBPatientGroup, "AKB023", item);
					AddGroupProperty(yBPatientGroup, "AKB024", item);
					AddGroupProperty(yBPatientGroup, "BKC229", item);
					// Each row adds its own group's Properties list, then a new group is made for
					// the next row.
					propertyGroups.Add(yBPatientGroup.Properties);
					yBPatientGroup = new YBPatientGroup
					{
						Name = "基本信息",
						Id = "BaseMessage"
					};
				}
				YBInfoShowFgm2 yBInfoShowFgm = new YBInfoShowFgm2();
				yBInfoShowFgm.Model.Title = "结算信息查询";
				// All collected lists are shown under a single group titled 基本信息.
				YBPropertyGroupShowInfo groupInfo = yBInfoShowFgm.Model.BuildPropertiesGroupShowInfo("基本信息", propertyGroups);
				yBInfoShowFgm.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>
				{
					groupInfo
				};
				// ShowDialog blocks until the user closes the window.
				new FragmentDialogWindow(yBInfoShowFgm, null).ShowDialog();
			}
			else if (parameter.Option == YBCommand.就诊信息查询)
			{
				StringBuilder queryBuilder = new StringBuilder(500);
				// GetTempFileName creates an empty file and returns its path. The path is sent in
				// the path tag so the service can write its results there.
				string tempFileName = System.IO.Path.GetTempFileName();
				string people = "";
				YBMenZhenPatient outpatient = parameter.Data as YBMenZhenPatient;
				if (outpatient != null)
				{
					people = outpatient.Name;
					queryBuilder.Append("<sbjb>").Append(outpatient.YiBaoDjId).Append("</sbjb>")
						.AppendLine();
					queryBuilder.Append("<dz>").Append(outpatient.YBCenterCode).Append("</dz>")
						.AppendLine();
					queryBuilder.Append("<zflx>").Append(outpatient.YBPayType).Append("</zflx>")
						.AppendLine();
					queryBuilder.Append("<path>").Append(tempFileName).Append("</path>")
						.AppendLine();
					if (isNonlocal && context.ContainsKey("异地就诊地"))
					{
						queryBuilder.Append("<dz2>").Append(outpatient.YBCenterCode).Append("</dz2>")
							.AppendLine();
					}
				}
				else
				{
					// Only outpatients are supported for this query, and any other data throws
					// before a request is made.
					throw new Exception("");
				}
				astr_jysr_xml = string.Format(inputFormat, queryBuilder.ToString());
				string value = "";
				YBException ex = CallSvr(context, "就诊信息查询", "G1050", astr_jysr_xml, ref value, false);
				if (ex != null)
				{
					throw ex;
				}
				// The file is read only after CallSvr reports success, and it is decoded as
				// GB2312.
				string[] lines = File.ReadAllLines(tempFileName, Encoding.GetEncoding("GB2312"));
				List<object> visits = new List<object>();
				foreach (string line in lines)
				{
					// Each line must split into at least 21 tab-separated fields, or the indexing
					// below throws.
					string[] fields = line.Split('\t');
					dynamic visit = new ExpandoObject();
					visit.PATIENTNO = fields[0];
					visit.PATIENTNAME = fields[1];
					visit.MALECODE = fields[2];
					visit.SEQNO = fields[3];
					visit.MCARDNO = fields[4];
					visit.SOCIALNO = fields[5];
					visit.INHOSPDATE = fields[6];
					visit.DAYS = fields[7];
					visit.TOTCOST = fields[8];
					visit.PAYLEVEL = fields[9];
					visit.YEARCNT = fields[10];
					visit.ADDFLAG = fields[11];
					visit.PAYAMT = fields[12];
					visit.HOSPCODE = fields[13];
					visit.LECINO = fields[14];
					visit.ILLIDCARD = fields[15];
					visit.ILLNAME = fields[16];
					visit.ILLINESSID = fields[17];
					visit.EXTRA1 = fields[18];
					visit.EXTRA2 = fields[19];
					visit.EXTRA3 = fields[20];
					// These six members are not in the file and get the same default values for
					// every row.
					visit.FLAG1 = "0";
					visit.FLAG2 = "0";
					visit.FLAG3 = "0";
					visit.REMARK = "";
					visit.STATE = "-";
					visit.INDEX = 0;
					visits.Add(visit);
				}
				// The 18 column titles and the 18 widths on the next line are paired in order, so
				// the first column is 80 wide and the second is 60.
				List<string> titles = new List<string>("医院病历号,姓名,性别,就诊序号,门诊慢特病经办号,生育保险号,住院登记日期,住院天数,总费用,给付比例,本医疗机构当年就诊总次数,是否附加金标识,历年封顶线累计已支付,定点医药服务机构编码,参保人个人编码,病人病情的个人身份证件号码,病人病情名称,病人医疗救助证号".Split(','));
				List<string> widths = new List<string>("80,60,40,60,80,80,140,80,80,80,120,80,200,120,80,80,80,80".Split(','));
				// The outpatient's name is passed as the first argument, together with the rows,
				// titles and widths.
				YiBaoCostDetailListFgmVM.Show(people, visits, titles, widths, "", null);
			}
			else
			{
				// Any command other than these two queries falls back to the base implementation.
				base.OnYiBaoCommand(parameter);
			}
		}
	}
}
