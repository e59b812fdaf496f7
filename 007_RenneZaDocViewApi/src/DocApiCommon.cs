/*
 * Sets up the document API for one module. RegisterDocApiUrl first copies the current HIS session
 * values into DocSysParam. It then registers a factory of API clients under the parentModule key.
 * FileApi later reads the file client back from that registration, so it depends on
 * RegisterDocApiUrl having run first for the same module.
 */
using RenneZa.DocView.Api.Cache;
using RenneZa.DocView.Common;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.DocView.Api
{
	public class DocApiCommon
	{
		public static void RegisterDocApiUrl(string parentModule, string urlRoot,string fileUrlRoot)
		{
            // A null hospital code becomes "32" and a null user name becomes an empty string. The
            // user id, department id and hospital name are copied as they are.
            DocSysParam.HospitalCode = HIS.his.HospitalCode ?? "32";
            DocSysParam.UserId = HIS.his.UserId;
            DocSysParam.UserName = HIS.his.UserName ?? "";
            DocSysParam.DepartmentIdInt = HIS.his.DepartmentIdInt;
            DocSysParam.HospitalName = HIS.his.HospitalName;

            WdCachedDocViewApiFactory cachedDocViewApiFactory = WdCachedDocViewApiFactory.CreateFactory(parentModule, urlRoot, fileUrlRoot);
            // When HisLocalCacheUtil.IsOutLineRuning is set, the cached factory is registered in
            // place of the direct clients built below.
            if (HisLocalCacheUtil.IsOutLineRuning)
            {
                WdDocViewApiFactory.RegisterUrl(parentModule, cachedDocViewApiFactory);
            }
            else
            {
			    // Every client uses urlRoot except DocFileApi, which takes fileUrlRoot, so file
			    // transfers go to their own root.
			    var documentSettings = new WdDocViewApiFactory(
			        new DictDeMacroApi(parentModule, urlRoot),						// 可编辑 宏
			        new DictDocHeaderFooterApi(parentModule, urlRoot),				// 可编辑 页眉脚
			        new DictPaperApi(parentModule, urlRoot),						// 可编辑 纸张页边距
			        new DictDocTmplApi(parentModule, urlRoot),						// 可编辑 文档模版
			        new DictDocTmplContentApi(parentModule, urlRoot),				// 可编辑 文档模版
			        new DictDeDocTmplApi(parentModule, urlRoot),					// 可编辑 文档模版-可编辑
			        new DocInfoApi(parentModule, urlRoot),							// 文档
			        new DocContentApi(parentModule, urlRoot),						// 文档内容
			        new DocHistoryApi(parentModule, urlRoot),          // 文档历史病程
			        new DocFileApi(parentModule, fileUrlRoot),						// 文档文件
			        new DictStandardApi(parentModule, urlRoot),						// 标准
			        new DictDeListApi(parentModule, urlRoot),						// 可编辑 列表
			        new DictDeListItemApi(parentModule, urlRoot),					// 可编辑 列表元素
			        new DictDeDateNumberTextApi(parentModule, urlRoot),				// 可编辑 只有数字日期
			        new DictDeSyllabusApi(parentModule, urlRoot),					// 可编辑 大纲
			        new DictDeComplexApi(parentModule, urlRoot),					// 可编辑自由格式元素构成格式
			        new DictDeComplexOptionApi(parentModule, urlRoot)				// 可编辑 自由格式中选项      
			    );
			    WdDocViewApiFactory.RegisterUrl(parentModule, documentSettings);
            }
		}

		/// <summary>
		/// Returns the file client of whichever factory RegisterDocApiUrl stored for this
		/// parentModule, cached or direct.
		/// </summary>
		public static IDocFileApi FileApi(string parentModule)
		{
			return WdDocViewApiFactory.Get(parentModule).DocFileApi;
		}
	}
}
