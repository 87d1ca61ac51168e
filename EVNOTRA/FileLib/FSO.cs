/*
 * Static helpers for text files, directories and uploads on the local disk, plus one instance
 * method that counts files. Text is read and written in GB2312. Writes turn forward slashes into
 * backslashes and create the parent directory first, and text read and write failures come back as
 * message text or false instead of exceptions. Uploads take two steps: VerifyUpFile screens one
 * posted file by extension and by a running byte total that the caller carries across files, then
 * BuildUploadFilePath makes a time-stamped relative path. The file count lives in an instance
 * field that GetDirFilesCount resets and a recursive private helper fills.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using EVNOTRA.Common;

namespace EVNOTRA.FileLib
{
	/// <summary>
	/// FSO 的摘要说明。
	/// </summary>
	public class FSO
	{
		public FSO()
		{
		}
		#region 全局变量声明
		/// <summary>
		/// Running total shared by GetDirFilesCount and its recursive helper; it belongs to the
		/// instance, so only one count should run on an instance at a time.
		/// </summary>
		private int m_filesnum;//文件总数

        #endregion
        #region 私有方法

        private void GetDirFilesCount_private(string FileDir, bool isContainChildDir)
        {
            // Adds the files directly in FileDir, then recurses into subfolders only when asked; a
            // folder with 2 files and one subfolder holding 3 gives 5 with children and 2 without.
            m_filesnum += Directory.GetFiles(FileDir).Length;
            if (isContainChildDir)
            {
                foreach (string dir in Directory.GetDirectories(FileDir))
                {
                    GetDirFilesCount_private(dir, true);
                }
            }
        }
        #endregion

        #region  公有方法

        #region 读取文本文件内容字符串
        /// <summary>
        /// 读文本文件内容,返回字符串型变量
        /// </summary>
        /// <param name="path">文件物理位置和文件名</param>
        /// <returns></returns>
        public static StringBuilder GetStringBuilder(string path)
        {
            StringBuilder strb = new StringBuilder();
            // A missing file is not an exception here: the message text itself is returned as the
            // content.
            if (!CheckFileExist(path))
            {
                strb.Append("没有找到文件" + path + "\r\n");
            }
            else
            {
                try
                {

                    // GB2312 matches the encoding WriteStringFile uses, so text written by this
                    // class reads back unchanged.
                    using (StreamReader sr = new StreamReader(path, System.Text.Encoding.GetEncoding("GB2312")))
                    {
                        string str;
                        while ((str = sr.ReadLine()) != null)
                        {
                            // Every line, including the last, gets \r\n appended, so a file
                            // without a final newline comes back with one added.
                            strb.Append(str + "\r\n");
                        }
                        sr.Close();
                    }
                }
                catch
                {
                    // Any read error is folded into the returned text, after whatever lines were
                    // already read.
                    strb.Append("读取文件出错：" + path + "\r\n");
                }
            }
            return strb;
        }
        /// <summary>
        /// 读文件内容 返回文本内容的字符串
        /// </summary>
        /// <param name="path">文件位置</param>
        /// <returns></returns>
        public static string GetString(string path)
        {
            // Same content as GetStringBuilder, including its not-found and error messages.
            return GetStringBuilder(path).ToString();
           
        }
        #endregion

        #region 写文本文件
        /// <summary>
        /// 写文本文件
        /// </summary>
        /// <param name="path">文件名称 详细路径</param>
        /// <param name="content">内容</param>
        /// <param name="isAppendLine">是否增加换行</param>
        /// <returns>写入成功返回真，否则返回假</returns>
        public static bool WriteStringFile(string path, string content, bool isAppendLine)
        {
            try
            {
                // An empty path gives false; a null path throws inside the try and also ends as
                // false.
                if (path.Length == 0)
                {
                    return false;
                }

                // This must run before the directory is derived, because CreatDirByFilePathAndName
                // looks only for backslashes.
                path = path.Replace("/", "\\");	//替换/为\
                CreatDirByFilePathAndName(path); //创建文件所在的目录

                // StreamWriter's second argument selects append mode: true adds to the end of the
                // file and false overwrites it; it does not control line breaks.
                using (System.IO.StreamWriter sw = new StreamWriter(path, isAppendLine, System.Text.Encoding.GetEncoding("GB2312")))
                {
                    // WriteLine always ends the content with a newline.
                    sw.WriteLine(content);
                    sw.Flush();
                    sw.Close();
                }
                return true;
            }
            catch
            {
                // Every exception, including a failure to create the directory, comes back as
                // false.
                return false;
            }
        }
        /// <summary>
        /// 写文本文件-追加
        /// </summary>
        public static void WriteLine(string path, string linecontent)
        {
            // The bool result is discarded, so a failed write passes silently.
            WriteStringFile(path, linecontent, true);
        }
        /// <summary>
        /// 写文本文件-追加 可指定是否增加时间
        /// </summary>
        public static void WriteLine(string path, string linecontent, bool isAddDateTime)
        {
            WriteStringFile(path, linecontent, true);
            if (isAddDateTime)
            {
                // The separator is a second, separate append after the content; its own \r\n plus
                // the newline WriteLine adds leaves a blank line after it.
                WriteStringFile(path, "***************************************" + System.DateTime.Now.ToString() + "\r\n", true);
            }
        }
        /// <summary>
        /// 写文本文件
        /// </summary>
        /// <param name="path">文件名称 详细路径</param>
        /// <param name="content">内容</param>
        /// <returns>写入成功返回真，否则返回假</returns>
        public static bool WriteStringFile(string path, string content)
        {
            // Overwrites the file instead of appending.
            return WriteStringFile(path, content, false);
        } 

        #endregion

        #region 文件和文件夹相关操作
        /// <summary>
        ///  (可带子目录) 获取文件数
        /// </summary>
        /// <param name="FileDir">目录</param>
        /// <param name="isContainChildDir">true带子目录</param>
        /// <returns></returns>
        public int GetDirFilesCount(string FileDir, bool isContainChildDir)
        {
            // Reset first, because the field keeps the previous total between calls.
            m_filesnum = 0;
            GetDirFilesCount_private(FileDir, isContainChildDir);
            return m_filesnum;
        }
		/// <summary>
		/// 检查指定文件夹是否存在
		/// </summary>
		/// <param name="folderName">带路径文件夹名称</param>
		/// <returns></returns>
		public static bool CheckFileDirExist(string folderName)
		{
			return Directory.Exists(folderName);
		}
		/// <summary>
		/// 检查指定文件是否存在
		/// </summary>
		/// <param name="path">文件名称 详细路径</param>
		/// <returns>返回真 或假 </returns>
		public static bool CheckFileExist(string path)
		{
			return File.Exists(path);

		}			
		/// <summary>
		/// 删除指定的文件
		/// </summary>
		/// <param name="path"></param>
		public static void DeleteFile(string path)
		{
			File.Delete(path);
		}
		/// <summary>
		/// 移动文件到
		/// </summary>
		/// <param name="sourcepath"></param>
		/// <param name="aimpath"></param>
		public void MoveFile(string sourcepath,string aimpath)
		{
			// File.Move throws when aimpath already exists; it does not overwrite.
			File.Move(sourcepath,aimpath);
		}

		/// <summary>
		/// 创建文件夹
		/// </summary>
		/// <param name="path"></param>
		public static void CreatDir(string path)
		{
			// Directory.CreateDirectory builds every missing level and does nothing when the
			// folder already exists.
			Directory.CreateDirectory(path);
		}
		/// <summary>
		/// 根据文件详细物理路径创建文件夹。
		/// </summary>
		/// <param name="FilePathAndName">物理路径 如果传入的路径并非文件路径，则最后一个目录名不要带反斜杠，如C:\\abc</param>
		public static void CreatDirByFilePathAndName(string FilePathAndName)
		{
			// Only backslashes count as separators; for C:\abc\x.txt, i is 6 and C:\abc is
			// created.
			int i=FilePathAndName.LastIndexOf("\\");
			// i>1 skips paths with no backslash (i is -1) or with one at position 0 or 1, so a
			// bare file name creates nothing.
			if(i>1)
			{
				string rpath=FilePathAndName.Substring(0,i);
				if(!CheckFileExist(rpath))
				{
					CreatDir(rpath);
				}
				CreatDir(rpath);
			}
		}

		/// <summary>
		/// 查找后缀名--存在返回真
		/// </summary>
		/// <param name="SingleExt">单扩展名 .jpg </param>
		/// <param name="ExtList">扩展名列表 用空格，分号，逗号分隔</param>
		/// <returns></returns>
		public static bool  FindExtInExtList(string SingleExt,string ExtList)
		{
			// An empty or blank list matches nothing.
			if(ExtList.Trim()=="")
				return false;
			// Space, hyphen, and both ASCII and full-width commas and semicolons all act as
			// separators.
			string[] exts=ExtList.Split(new char[]{' ',',',';','-','；','，'});//数组可以有多种符号分隔
			string t_aext;
			foreach(string ext in exts)
			{
				t_aext=ext;
				// Entries without a leading dot get one, so jpg and .jpg both match; the
				// comparison below is case-insensitive through ToUpper.
				if(!t_aext.StartsWith("."))
				{
					t_aext="."+t_aext;
				}
				// Empty tokens from adjacent separators are skipped by testing ext, since t_aext
				// already has a dot. Example: the list "jpg, .png" checked against .PNG splits
				// into jpg, an empty token and .png, and the third one matches.
				if(ext.Length>0 && t_aext.ToUpper()==SingleExt.ToUpper())
				{
					return true;					
				}
			}
			return false;
		}

		/// <summary>
		/// 从全路径中获取文件夹名/或最后文件名
		/// </summary>
		/// <param name="path">路径/db/bladbb/yy.aspx</param>
		/// <returns>yy.aspx</returns>
		public static string GetLastFolderName(string path)
		{		
			// Backslashes are treated as slashes, and the text after the last one is returned.
			// With no separator the whole path comes back, and a trailing separator gives an empty
			// string.
			if(path=="")
				return "";
			string tempstring=path.Replace("\\","/");	
			int nPos=tempstring.LastIndexOf("/");	
			tempstring=tempstring.Substring(nPos+1);		
			return tempstring;
		}//end function 

		/// <summary>
		/// 检查上传文件是否是可以上传的
		/// </summary>
		/// <param name="hpFile"></param>
		/// <param name="strFullPath"></param>
		/// <param name="iTotalLength"></param>
		/// <returns></returns>
		public static string VerifyUpFile(HttpPostedFile hpFile,string strFullPath, ref int iTotalLength)
		{
			// GetFileName drops any directory part contained in the posted FileName.
			string strFileName=System.IO.Path.GetFileName(hpFile.FileName);

			//获取文件扩展名
			string strFileExt=System.IO.Path.GetExtension(hpFile.FileName.TrimEnd('.',' ')).ToUpper();

			//如果文件名无效，则不接受此文件
			if(strFileName.Equals(String.Empty))
				return null;

			//判断上传文件格式是否正确
			if(FindExtInExtList(strFileExt,".EXE,.DLL,.ASP,.ASPX,.ASMX,.ASHX,.ASAX,.ASCX,.AXD,.SVC,.REM,.SOAP,.CSHTML,.VBHTML,.CONFIG"))
			{
				// The extension is taken after trimming trailing dots and spaces, then
				// upper-cased, so x.aspx. is caught as .ASPX; a listed type stops the upload with
				// an exception rather than a null result.
				throw(new Exception("不能上传类型为EXE、DLL、ASP或ASPX等可在服务器上执行的文件！"));
			}

			//判断上传文件的总大小
			iTotalLength = iTotalLength + hpFile.ContentLength;
			//取得最大上传文件大小
			int iMaxFileLength = DataFormat.FormatInt32(System.Configuration.ConfigurationSettings.AppSettings["MaxUploadFileLength"],4);
			// iTotalLength is increased before this check, so the caller's total includes the file
			// that fails. With a limit of 4, two files of 3,145,728 bytes pass at 3,145,728 and
			// fail at 6,291,456, which exceeds 4,194,304.
			if(iTotalLength > 1048576 * iMaxFileLength)
			{
				throw(new Exception("最大只能上传" + iMaxFileLength.ToString() + "MB的文件！"));
			}

			//返回全名
			return System.IO.Path.Combine(strFullPath , strFileName);
		}
		/// <summary>
		/// 建立上传文件的保存路径
		/// </summary>
		/// <param name="strFileName"></param>
		/// <param name="strFileExt"></param>
		/// <returns></returns>
		public static string BuildUploadFilePath(string strFileName,string strFileExt)
		{
			// Spaces are removed from the name before it is used.
			strFileName = strFileName.Replace(" ","");
			string strNewFileName="";
			string yearmonthdaypath = "";
			string totalpath = "";
			string dateTimeKey=System.DateTime.Now.ToString("yyyyMMddHHmmssffff");
			// The 18-digit key ends in the four fraction digits, so taking it modulo 1000 keeps
			// the last three of them; ffff of 1234 gives folder 234, which spreads files over up
			// to 1000 folders.
			yearmonthdaypath=(System.Convert.ToInt64(dateTimeKey) % 1000).ToString();
			string year = System.DateTime.Now.Year.ToString();
			string month = System.DateTime.Now.Month.ToString();
			string day = System.DateTime.Now.Day.ToString();
			// Month and day are not zero-padded, and the path is relative with backslashes; for
			// name "a b" and extension .jpg the result looks like year\month\day\234\ab_<18-digit
			// key>.jpg.
			totalpath="" + year + "\\" + month + "\\" + day + "\\" + yearmonthdaypath + "\\";
			strNewFileName = totalpath + strFileName + "_" + dateTimeKey + strFileExt;
			return strNewFileName;
		}

		#endregion

		#endregion
}//endclass
}
