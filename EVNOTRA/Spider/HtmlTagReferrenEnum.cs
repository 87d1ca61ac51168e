using System;

namespace EVNOTRA.Spider
{
	/// <summary>
	/// 标签引用类型，值即 HtmlTagReferrense 的 TagReferType
	/// </summary>
	public enum HtmlTagReferrenEnum
	{
		标题 = 0,
		内容 = 1,
		时间 = 2,
		分类 = 3
	}
}
