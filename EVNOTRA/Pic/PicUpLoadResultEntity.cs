using System;
using System.Web;

namespace EVNOTRA.Pic
{
	/// <summary>
	/// PicUpLoadResultEntity
	/// </summary>
	public class PicUpLoadResultEntity
	{
		#region 实体变量
        /// <summary>
        /// Fields start as "" or 0, so a new instance reports IsOk as true.
        /// </summary>
        private int m_imgSize=0;
        private string m_imgExt="";
        private string m_BigImgPath="";
        private string m_SmallImgPath="";
        private string m_ERRORINFO="";
        private string m_FileName="";
		#endregion

        #region 实体属性
		/// <summary>
        /// 获取/设置 图片尺寸
		/// </summary>
		public int imgSize
		{
			set{ m_imgSize=value;}
			get{return m_imgSize;}
		}

		/// <summary>
        /// 获取/设置 扩展名
		/// </summary>
		public string imgExt
		{
			set{ m_imgExt=value;}
			get{return m_imgExt;}
		}

		/// <summary>
        /// 获取/设置 大图所在相对站点路径
		/// </summary>
		public string BigImgPath
		{
			set{ m_BigImgPath=value;}
			get{return m_BigImgPath;}
		}

		/// <summary>
        /// 获取/设置 小图所在相对站点路径
		/// </summary>
		public string SmallImgPath
		{
			set{ m_SmallImgPath=value;}
			get{return m_SmallImgPath;}
		}

		/// <summary>
        /// 获取/设置 错误消息显示内容
		/// </summary>
		public string ERRORINFO
		{
			set{ m_ERRORINFO=value;}
			get{return m_ERRORINFO;}
		}
		
		/// <summary>
        /// 获取/设置 文件名
		/// </summary>
		public string FileName
		{
			set{ m_FileName=value;}
			get{return m_FileName;}
		}

		/// <summary>
		/// 是否成功
		/// </summary>
		public bool IsOk
		{
			// Success means only that ERRORINFO is blank after trimming, so whitespace counts as
			// success. Setting ERRORINFO to null makes this throw.
			get{return (m_ERRORINFO.Trim()==""?true:false);}
		}

		#endregion
	}
}
