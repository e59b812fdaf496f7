using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    /// <remarks>
    /// 点击右边按钮定义该类代码。
    /// <img alt="" src="ms-appx:///Assets/Images/ybzyjsxx01_api-z.png" />
    /// </remarks>
    public class YbZyJsxx01Api : YbZyJsxx01AutoApi
    {
    }
}
