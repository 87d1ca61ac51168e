/*
 * Data holder for one stored-file record: original and saved names, extension, size, stored path,
 * and the table name plus record id the file is attached to. Two read-only extras derive values,
 * one always empty and one joining the upload root with the stored path.
 */
using EVNOTRA.Dictionary;

namespace EVNOTRA.FileLib
{
    public class FileBaseEntity
    {

        #region 属性
        private int m_id;

        private string m_FileOldName;
        private string m_FileSaveName;
        private string m_FileExt;
        /// <summary>
        /// An int, so sizes beyond int.MaxValue bytes cannot be held.
        /// </summary>
        private int m_FileSaveSize;
        private string m_FileSavePath;

        private string m_ContractTableName;
        private int m_ContractTableRecordId;

        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string FileOldName
        {
            get { return m_FileOldName; }
            set { m_FileOldName = value; }
        }

        public string FileSaveName
        {
            get { return m_FileSaveName; }
            set { m_FileSaveName = value; }
        }

        public string FileExt
        {
            get { return m_FileExt; }
            set { m_FileExt = value; }
        }
        /// <summary>
        /// 保存文件长度
        /// </summary>
        public int FileSaveSize
        {
            get { return m_FileSaveSize; }
            set { m_FileSaveSize = value; }
        }

        /// <summary>
        /// 存储在文件库的路径
        /// </summary>
        public string FileSavePath
        {
            get { return m_FileSavePath; }
            set { m_FileSavePath = value; }
        }
        /// <summary>
        /// 上传的合同表名
        /// </summary>
        public string ContractTableName
        {
            get { return m_ContractTableName; }
            set { m_ContractTableName = value; }
        }

        /// <summary>
        /// 记录编号
        /// </summary>
        public int ContractTableRecordId
        {
            get { return m_ContractTableRecordId; }
            set { m_ContractTableRecordId = value; }
        }
        #endregion
        #region 附加属性
        public string DownAddress
        {
            get
            {
                // Always returns an empty string whatever the other fields hold.
                return "";
            }
        }

        public string FilePhySicsFullPath
        {
            get
            {

                // Plain concatenation with no separator inserted, so the stored path must start
                // with one unless the configured root already ends with one; a null stored path
                // yields just the root.
                return WebConfig.WritUploadFolderPhysicsFullPath + m_FileSavePath;

            }
        }
        #endregion
    }
}
