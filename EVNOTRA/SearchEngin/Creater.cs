/*
 * Builds and maintains a Lucene.Net full-text index of ParseDataEntity page records. GetDocuement
 * turns an entity into a document of stored, analyzed fields. CreateNewIndexFromdb clears the
 * index at the configured indexpath and refills it from every id that ParseDataModule.GetAddIds
 * returns. The single-record add, existence check and delete each act on documents by their id
 * field. Lucene allows one open writer per directory, so each method closes its writer before the
 * next one opens. Calls into this class must not overlap on the same folder.
 */
using System;
using System.Data;
using Lucene.Net ;
using Lucene.Net.Documents  ;
using Lucene.Net.Index  ;
using Lucene.Net.Analysis ;
using Lucene.Net.Store ;
using Lucene.Net.Util ;
using Lucene.Net.Analysis.Standard ;
using EVNOTRA.Dictionary ;
using EVNOTRA.Spider;

namespace EVNOTRA.SearchEngin
{
	/// <summary>
	/// Creater 的摘要说明。
	/// </summary>
	public class Creater
	{
		public Creater()
		{
        }

        /// <summary>
        /// 从实体生成索引可用的document
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static Document GetDocuement(ParseDataEntity entity)
        {
            Lucene.Net.Documents.Document doc = new Lucene.Net.Documents.Document();
            // id is analyzed with StandardAnalyzer. Lookups by Term("id", ...) elsewhere match
            // because a digits-only id analyzes to the same single token.
            doc.Add(new Lucene.Net.Documents.Field("id", entity.id.ToString(), Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
            doc.Add(new Lucene.Net.Documents.Field("url", entity.url, Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
            doc.Add(new Lucene.Net.Documents.Field("title", entity.title, Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
            // HTML is turned into plain text before indexing, so markup is neither searchable nor
            // stored.
            doc.Add(new Lucene.Net.Documents.Field("content", EVNOTRA.Html.ConvertHtml.ConvertHTML2Text(entity.content), Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
            doc.Add(new Lucene.Net.Documents.Field("classname", entity.classname, Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
            doc.Add(new Lucene.Net.Documents.Field("keyword", entity.keyword, Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
            // The date and PageRank are indexed as their ToString text, not as numeric fields.
            doc.Add(new Lucene.Net.Documents.Field("contentdate", entity.contentdate.ToString(), Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
            doc.Add(new Lucene.Net.Documents.Field("PageRank", entity.PageRank.ToString(), Lucene.Net.Documents.Field.Store.YES, Lucene.Net.Documents.Field.Index.ANALYZED));
            return doc;
        }
        /// <summary>
        /// 判断索引文件夹存在与否
        /// </summary>
        /// <param name="indexPath"></param>
        /// <returns></returns>
        public static bool IsExistIndexFolder(string indexPath)
        { 
            try
            {
                // APPEND mode fails when the folder holds no index, so false means no openable
                // index, not just a missing folder.
                Lucene.Net.Index.IndexWriter writer = new IndexWriter(FSDirectory.Open(indexPath), new IndexWriterConfig(LuceneVersion.LUCENE_48, new StandardAnalyzer(LuceneVersion.LUCENE_48)) { OpenMode = OpenMode.APPEND });
                // The probe writer is closed at once so it does not hold the directory's write
                // lock.
                writer.Dispose();
                return true;
            }
            catch(System.Exception )
            {
                return false;
            }
        }
        /// <summary>
        /// 根据指定路径创建一个新索引数据库
        /// </summary>
        /// <param name="indexPath"></param>
        public static void CreateNewIndex(string indexPath)
        {
            //首先判断目录是否存在，不存在则新建目录
            EVNOTRA.ConsoleInfo.showinfo.ShowInfo("检查并创建索引保存的文件夹");
            // The folder is created before the writer opens the directory.
            EVNOTRA.FileLib.FSO.CreatDir(indexPath) ;
            EVNOTRA.ConsoleInfo.showinfo.ShowInfo("检查并创建索引保存的文件夹完毕");
            EVNOTRA.ConsoleInfo.showinfo.ShowInfo("开始重建索引");
            //创建一个写入器

            IndexWriter writer=new IndexWriter(FSDirectory.Open(indexPath), new IndexWriterConfig(LuceneVersion.LUCENE_48, new StandardAnalyzer(LuceneVersion.LUCENE_48)) { OpenMode = OpenMode.CREATE });
            // CREATE mode replaces whatever index was already in the folder with an empty one.
            try
            {
                // Closing the writer commits the empty index, which later APPEND opens need. If
                // this step fails, the failure is only logged.
                writer.ForceMerge(1);
                writer.Dispose();
                EVNOTRA.ConsoleInfo.showinfo.ShowInfo("重建空索引文件成功");
            }
            catch(System.Exception e)
            {
                EVNOTRA.ConsoleInfo.showinfo.ShowInfo("重建空索引文件失败");
                Console.WriteLine(e.StackTrace);
            }
        }
        /// <summary>
        /// 根据一个新的页面数据表，重建索引，供管理员调用，有较大的操作代价
        /// </summary>
        public static void CreateNewIndexFromdb()
        {
            string strindexpath = EVNOTRA.Dictionary.ConfigHelper.GetConfigString("indexpath");
            // The index is wiped first, and that writer is closed before the APPEND writer below
            // opens, because only one writer may hold the folder.
            CreateNewIndex(strindexpath);
            EVNOTRA.ConsoleInfo.showinfo.ShowInfo("打开索引");
            IndexWriter writer = new IndexWriter(FSDirectory.Open(strindexpath), new IndexWriterConfig(LuceneVersion.LUCENE_48, new StandardAnalyzer(LuceneVersion.LUCENE_48)) { OpenMode = OpenMode.APPEND });
            try
            {
                // The ids come back as a comma-separated string.
                string strAddIds = EVNOTRA.Spider.ParseDataModule.GetAddIds();
                // Empty entries are dropped. For example, "3,8," gives the parts 3 and 8.
                string[] strids = strAddIds.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                for(int index = 0; index < strids.Length; index++)
                {
                    // A part that is not a number throws here and ends the rebuild, but the writer
                    // is still closed in finally.
                    int id=Convert.ToInt32(strids[index].ToString());
                    ParseDataEntity entity = ParseDataModule.GetEntity(id);
                    Lucene.Net.Documents.Document doc = GetDocuement(entity);
                    writer.AddDocument(doc);
                    // The log line is the loop index joined directly to the URL, followed by "
                    // ok".
                    EVNOTRA.ConsoleInfo.showinfo.ShowInfo(index.ToString() + entity.url + "   ok");
                }

                try
                {
                    // A failed merge is only logged. The added documents are still committed when
                    // the writer is closed.
                    writer.ForceMerge(1);
                }
                catch(System.Exception e)
                {
                    Console.WriteLine(e.StackTrace);
                }
            }
            finally
            {
                // The finally block releases the write lock even when loading an entity or adding
                // a document throws.
                writer.Dispose();
            }
            EVNOTRA.ConsoleInfo.showinfo.ShowInfo("重建索引完毕");
        }
        /// <summary>
        /// 添加单条记录到索引中
        /// </summary>
        /// <param name="entity">实体记录</param>
        /// <param name="IndexFolderPath">索引文件夹</param>
        public static void AddSingleParseDataEntityIntoIndex(ParseDataEntity entity, string IndexFolderPath)
        {
            // Creates an empty index first if none can be opened, so the APPEND writer below can
            // open.
            if(!IsExistIndexFolder(IndexFolderPath))
            {
                CreateNewIndex(IndexFolderPath);
            }
            IndexWriter writer = null;
            // This method uses the folder passed by the caller, while the existence check and
            // delete use the indexpath config key.
            writer = new IndexWriter(FSDirectory.Open(IndexFolderPath), new IndexWriterConfig(LuceneVersion.LUCENE_48, new StandardAnalyzer(LuceneVersion.LUCENE_48)) { OpenMode = OpenMode.APPEND });
            try
            {
                Lucene.Net.Documents.Document doc = GetDocuement(entity);
                writer.AddDocument(doc);
                try
                {
                    // The index is merged to one segment after every single add, which rewrites
                    // the whole index each time.
                    writer.ForceMerge(1);
                }
                catch (System.Exception e)
                {
                    Console.WriteLine(e.StackTrace);
                }
            }
            finally
            {
                writer.Dispose();
            }
        }
        /// <summary>
        /// 判断数据记录是否存在与某个索引数据库中
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static bool IsExistSingleParseDataEntityInIndex(ParseDataEntity entity)
        {
            // Looks the id up in the index named by indexpath, the one CreateNewIndexFromdb builds.
            Lucene.Net.Store.Directory dir = FSDirectory.Open(EVNOTRA.Dictionary.ConfigHelper.GetConfigString("indexpath"));
            // Checking first avoids the exception that opening a reader on a folder without an
            // index would throw.
            if (!DirectoryReader.IndexExists(dir))
                return false;
            using (DirectoryReader reader = DirectoryReader.Open(dir))
            {
                // Only whether a hit exists matters, so at most one hit is asked for.
                return new Lucene.Net.Search.IndexSearcher(reader).Search(new Lucene.Net.Search.TermQuery(new Term("id", entity.id.ToString())), 1).TotalHits > 0;
            }
        }
        /// <summary>
        /// 从索引数据库中删除一个单条记录
        /// </summary>
        /// <param name="entity"></param>
        public static void DeleteSingleParseDataEntityFromIndex(ParseDataEntity entity)
        {
            string strindexpath = EVNOTRA.Dictionary.ConfigHelper.GetConfigString("indexpath");
            // Returns without doing anything when there is no index to delete from.
            if (!IsExistIndexFolder(strindexpath))
                return;
            IndexWriter writer = new IndexWriter(FSDirectory.Open(strindexpath), new IndexWriterConfig(LuceneVersion.LUCENE_48, new StandardAnalyzer(LuceneVersion.LUCENE_48)) { OpenMode = OpenMode.APPEND });
            try
            {
                // Deletes every document whose id term matches. The delete is committed when the
                // writer is closed in finally.
                writer.DeleteDocuments(new Term("id", entity.id.ToString()));
            }
            finally
            {
                writer.Dispose();
            }
        }
	}
}
