/*
 * Carries the outcome of one upload: size, extension, path and file name as plain strings, plus an
 * error message whose emptiness decides IsOk.
 */
using System;
using System.IO;
namespace EVNOTRA.Writ
{
    /// <summary>
    /// 上传后返回实体类
    /// </summary>
    public class WritUpLoadResultEntity
    {
        /// <summary>
        /// Every field starts as "", so a fresh instance already reports success until ERRORINFO is
        /// set.
        /// </summary>
        private string  m_Size="";
        private string  m_Ext="";
        private string  m_Path="";
        private string  m_ERRORINFO="";
        private string m_FileName="";
        /// <summary>
        /// 大小KB
        /// </summary>
        public string Size
        {
            set{m_Size=value;}
            get{return m_Size;}
        }
        /// <summary>
        /// 扩展
        /// </summary>
        public string Ext
        {
            set{m_Ext=value;}
            get{return m_Ext;}
        }
        /// <summary>
        /// 路径
        /// </summary>
        public string Path
        {
            set{m_Path=value;}
            get{return m_Path;}
        }
        /// <summary>
        /// 错误信息 如果成功肯定为""
        /// </summary>
        public string ERRORINFO
        {
            set{m_ERRORINFO=value;}
            get{return m_ERRORINFO;}
        }
        public string FileName
        {
            set{m_FileName=value;}
            get{return m_FileName;}
        }
        /// <summary>
        /// 是否上传成功
        /// </summary>
        public bool IsOk
        { get {return  m_ERRORINFO.Trim()==""?true:false;} }

    }
}
