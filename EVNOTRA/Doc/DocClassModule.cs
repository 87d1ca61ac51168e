/*
 * Reads and writes the document class tree in systb_docclass, where each row points to its parent
 * through parentid and 0 marks the root level. Queries go through
 * CommonSql.ExecuteSqlReturnDataSet with the ConnectionString setting, and rows are mapped by
 * GetEntityByDataRow. Add, update and Delete first make local checks, then run stored procedures
 * that declare an @result output, returning the string from CommonSql.RunProReturnString. The
 * Trans* methods replace {%...%} tags in template text. TransMenuTag lowers each tag first,
 * because the menu replacers search only for lowercase tag text.
 */
using System;
using System.Data;
using System.Data.SqlClient ;
using System.Web ;
using EVNOTRA.DataAccess ;
using EVNOTRA.Common ;
using EVNOTRA.Dictionary ;

namespace EVNOTRA.Doc
{
	/// <summary>
	/// DocClassModule 的摘要说明
	/// </summary>
	public class DocClassModule
	{

		/// <summary>
		 /// 当前类所在子级路径
		/// </summary>
		private string mclasspath="";
		public DocClassModule()
		{
		}

		#region 得到实体

		/// <summary>
		/// ///根据数据行得到实体
		/// </summary>
		/// <param name="datarow"></param>
		/// <returns></returns>
		private static DocClassEntity GetEntityByDataRow(DataRow datarow)
		{
			// Every column named below must exist in the row, since DataRow throws for an unknown
			// column name. Queries feeding this method must therefore select all of them,
			// including through the SelectFieldName of GetEntitys. A null row gives null.
			if (datarow==null)
			{
				return null;
			}
			DocClassEntity entity=new DocClassEntity();
			entity.id=DataFormat.FormatInt32(datarow["id"]);
			entity.parentid=DataFormat.FormatInt32(datarow["parentid"]);
			entity.title=DataFormat.FormatString(datarow["title"]);
			entity.intro=DataFormat.FormatString(datarow["intro"]);
			entity.templateid=DataFormat.FormatInt32(datarow["templateid"]);;
			entity.orderid=DataFormat.FormatInt32(datarow["orderid"]);
			entity.doccount=DataFormat.FormatInt32(datarow["doccount"]);
			entity.type=DataFormat.FormatInt32(datarow["type"]);
			entity.record_memid=DataFormat.FormatInt32(datarow["record_memid"]);
			entity.record_userid=DataFormat.FormatInt32(datarow["record_userid"]);
			entity.record_status=DataFormat.FormatInt32(datarow["record_status"]);
			entity.record_deleted=DataFormat.FormatInt32(datarow["record_deleted"]);
			entity.record_createtime=DataFormat.FormatDateTime(datarow["record_createtime"]);
			entity.record_updatetime=DataFormat.FormatDateTime(datarow["record_updatetime"]);

			return entity;			
		}


		#endregion


		#region 添加,修改,删除


		/// <summary>
		/// ///添加单条记录,返回存储过程的结果信息
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		public static string Add(DocClassEntity entity)
		{
			// Only an exactly empty title is refused before the database is reached; a title made
			// of spaces goes on to the procedure.
			if (entity.title=="")
                return "名称不能为空！";
			// Ten slots: nine inputs plus the @result output; neither id nor record_deleted is
			// sent.
			SqlParameter[] arParms=new SqlParameter[10];

			int m=0;
			arParms[m]=new SqlParameter("@parentid",SqlDbType.Int);
			arParms[m].Value=DataFormat.FormatInt32(entity.parentid);
			m++;
			arParms[m]=new SqlParameter("@title",SqlDbType.NVarChar);
			arParms[m].Value=DataFormat.FormatString(entity.title);
			m++;
			arParms[m]=new SqlParameter("@intro",SqlDbType.NVarChar);
			arParms[m].Value=DataFormat.FormatString(entity.intro);
			m++;
			arParms[m]=new SqlParameter("@templateid",SqlDbType.Int);
			arParms[m].Value=DataFormat.FormatInt32(entity.templateid);
			m++;
			arParms[m]=new SqlParameter("@orderid",SqlDbType.Int);
			arParms[m].Value=DataFormat.FormatInt32(entity.orderid);
			m++;
			arParms[m]=new SqlParameter("@type",SqlDbType.Int);
			arParms[m].Value=DataFormat.FormatInt32(entity.type);
			m++;
			arParms[m]=new SqlParameter("@record_memid",SqlDbType.Int );
			arParms[m].Value=DataFormat.FormatInt32(entity.record_memid);
			m++;
			arParms[m]=new SqlParameter("@record_userid",SqlDbType.Int );
			arParms[m].Value=DataFormat.FormatInt32(entity.record_userid);
			m++;
			arParms[m]=new SqlParameter("@record_status",SqlDbType.Int );
			arParms[m].Value=DataFormat.FormatInt32(entity.record_status);
			m++;
			arParms[m]=new SqlParameter("@result",SqlDbType.NVarChar,200);
			arParms[m].Direction=ParameterDirection.Output;
			// m has reached 9, the index of the @result slot, and is passed with the array, just
			// as Delete passes 1 for its @result slot.
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_docclass_insert",m,arParms);
		}		

		/// <summary>
		/// ///更改单条数据
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		public static string update(DocClassEntity entity)
		{
			// After the title check, the parent chain is walked upward from the requested parent,
			// one GetEntity query per level, until no row is found. For example, moving class 5
			// under class 8 whose parent is 5 visits 8, then 5, and is refused.
			if (entity.title=="")
                return "名称不能为空";
			//上级不能是本类别或其下级，否则 GetPath 沿环递归不止
			for (DocClassEntity p = GetEntity(entity.parentid); p != null; p = GetEntity(p.parentid))
				if (p.id == entity.id) return "上级类别不能是本类别或其下级类别";
			// Nine slots: eight inputs plus @result, with m ending at 8 for the output slot.
			// record_memid and record_userid are not sent on update.
			SqlParameter[] arParms=new SqlParameter[9];
			int m=0;
			arParms[m]=new SqlParameter("@id",SqlDbType.Int);
			arParms[m].Value=DataFormat.FormatInt32(entity.id);
			m++;
			arParms[m]=new SqlParameter("@parentid",SqlDbType.Int);
			arParms[m].Value=DataFormat.FormatInt32(entity.parentid);
			m++;
			arParms[m]=new SqlParameter("@title",SqlDbType.NVarChar);
			arParms[m].Value=DataFormat.FormatString(entity.title);
			m++;
			arParms[m]=new SqlParameter("@intro",SqlDbType.NVarChar);
			arParms[m].Value=DataFormat.FormatString(entity.intro);
			m++;
			arParms[m]=new SqlParameter("@templateid",SqlDbType.Int);
			arParms[m].Value=DataFormat.FormatInt32(entity.templateid);
			m++;
			arParms[m]=new SqlParameter("@orderid",SqlDbType.Int);
			arParms[m].Value=DataFormat.FormatInt32(entity.orderid);
			m++;
			arParms[m]=new SqlParameter("@type",SqlDbType.Int);
			arParms[m].Value=DataFormat.FormatInt32(entity.type);
			m++;
			arParms[m]=new SqlParameter("@record_status",SqlDbType.Int );
			arParms[m].Value=DataFormat.FormatInt32(entity.record_status);
			m++;
			arParms[m]=new SqlParameter("@result",SqlDbType.NVarChar,200);
			arParms[m].Direction=ParameterDirection.Output;
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_docclass_update",m,arParms);
		}


		/// <summary>
		///删除记录
		/// 注意：需要删除的类别下边不能有下属类别和文章
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static string Delete(int id)
		{
			// An id of 0 is refused without any query; a nonexistent nonzero id still reaches the
			// procedure.
			if (id==0)
				return "删除失败";
			//先处理大多数情况
			if(IsHaveChild(id,true))
				return "请先删除下属类别";
			// The child check above counts child rows of every status as long as record_deleted is
			// 0. This line then counts documents with this classid through DocModule.
			if(DocModule.GetRecordNumByCondition("classid="+id.ToString())>0)return "请先删除关联文章";

			SqlParameter[] arParms=new SqlParameter[2];
			arParms[0]=new SqlParameter("@id",SqlDbType.Int);
			arParms[1]=new SqlParameter("@result",SqlDbType.NVarChar,200);

			arParms[0].Value=id;
			arParms[1].Direction=ParameterDirection.Output;
			// Count argument 1 is the index of @result in the two-slot array.
			return CommonSql.RunProReturnString(ConfigHelper.GetConfigString("ConnectionString"),"sysusp_docclass_delete",1,arParms);
		}

		#endregion


		#region 公共方法

		/// <summary>
		///得到记录数
		/// </summary>
		/// <returns></returns>
		public static int GetRecordNumByCondition(string where)
		{
			string strsql="";
			// where is raw SQL text appended after WHERE, so callers build and quote it
			// themselves. A blank condition counts every row, soft-deleted ones included, and a
			// null where throws on Trim.
			if (where.Trim()=="")
			{
				strsql="select count(*) from systb_docclass";
			}
			else
			{
				strsql="select count(*) from systb_docclass where "+where;
			}
			DataSet ds=CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			int counts=0;
			if (ds !=null)
			{
				counts=System.Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
			}
			ds.Dispose();
			return counts;
		}

		/// <summary>
		/// 根据当前ID得到文章数
		/// ///isIncludeChilds ：是否包含子类目下的文章情况
		/// IncludeAllStatus:是否包含所有状态（包括待审核状态,审核通过,待审核变更,审核不通过）
		/// </summary>
		/// <param name="classid"></param>
		/// <param name="IncludeAllStatus"></param>
		/// <returns>记录个数</returns>
		public static int GetDocNumByClassId(int classid,bool isIncludeChilds,bool IncludeAllStatus)
		{
			string where="";
			// With children, the list holds the class id and its direct child ids from
			// GetChildids. Grandchildren are not counted here; GetAllChildids is the recursive
			// form.
			if (isIncludeChilds)
			{
				where=" classid in("+GetChildids(classid,true,IncludeAllStatus)+")";
			}
			else
			{
				where="classid="+classid.ToString();
			}
			// When IncludeAllStatus is false, the same flag has already limited the child classes
			// to record_status=1. Here it also limits the documents to record_status=1.
			if (!IncludeAllStatus)
			{
				where=where+" and record_status=1";
			}

			return DocModule.GetRecordNumByCondition(where);
		}


		/// <summary>
		/// 得到对象(根据ID)
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static DocClassEntity GetEntity(int id)
		{
			// No record_deleted filter, so soft-deleted classes are still found by id; each caller
			// below pays one query per lookup.
			string strsql="select * from systb_docclass where id="+id.ToString();
			return GetEntityBySql(strsql);
		}

		/// <summary>
		/// 根据类别编号得到简介文件名称
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static string GetIndexPageFilePath(int id)
		{

			// Returns "" for an unknown class; otherwise id 12 gives WebConfig.AppPath +
			// "doc/index/12.htm". GetIndexPageHref builds the matching URL under
			// WebSiteUrlRootPath and does not check that the class exists.
			DocClassEntity classinfo=GetEntity(id);
			if (classinfo==null) return "";

            return WebConfig.AppPath + "doc/index/" + id.ToString() + ".htm";
		}

		/// <summary>
		/// 获得栏目简介页超链接（标签） {%docclass.link%}
		/// </summary>
		/// <param name="id"></param>
		/// <param name="blank">true在新窗口打开，false在原窗口打开</param>
		/// <returns></returns>
		public static string GetIndexPageLink(int id,bool blank)
		{
			// The class must exist: GetEntity returns null for an unknown id, and its title is
			// used below without a check. The title becomes the link text, and blank adds
			// target="_blank".
			DocClassEntity classinfo=GetEntity(id);
			string link="";

			if (blank)
			{
				link="<a  target=\"_blank\"  href=\""+GetIndexPageHref(id)+"\">";
			}
			else
			{
				link="<a    href=\""+GetIndexPageHref(id)+"\">";
			}
			link=link +classinfo.title.ToString();
			link=link+"</a>";
			return link;
		}
		
		/// <summary>
		/// 获得栏目简介页超链接（标签） {%docclass.href%}
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static string GetIndexPageHref(int id)
		{
            return WebConfig.WebSiteUrlRootPath + "doc/index/" + id.ToString() + ".htm";
		}
			
		/// <summary>
		/// 获得栏目首列表页超链接（标签） {%docclass.firstlistpagelink%}
		/// </summary>
		/// <param name="id"></param>
		/// <param name="blank">true在新窗口打开，false在原窗口打开</param>
		/// <returns></returns>
		public static string GetFirstListPageLink(int id,bool blank)
		{
			// Same shape as GetIndexPageLink but pointing to page 1 of the class list, with the
			// same requirement that the class exists.
			DocClassEntity classinfo=GetEntity(id);
			string link="";

			if (blank)
			{
				link="<a  target=\"_blank\"  href=\""+GetFirstListPageHref(id)+"\">";
			}
			else
			{
				link="<a    href=\""+GetFirstListPageHref(id)+"\">";
			}
			link=link +classinfo.title.ToString();
			link=link+"</a>";
			return link;
		}

		/// <summary>
		/// 获得栏目首列表页href（标签） {%docclass.firstlistpagehref%}
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static string GetFirstListPageHref(int id)
		{
            // The first list page is page 1, the same URL that GetListPageHref(id, 1) builds.
            return WebConfig.WebSiteUrlRootPath + "doc/list/" + id.ToString() + "/1.htm";
		}

		/// <summary>
		/// 获得栏目内容简介页超链接（标签）    {%classid.form.pagelink(3)%}
		/// </summary>
		/// <param name="classid"></param>
		/// <param name="pageid"></param>
		/// <param name="blank">true在新窗口打开，false在原窗口打开</param>
		/// <returns></returns>
		public static string GetListPageLink(int classid,int pageid,bool blank)
		{
			// No class lookup here: the link text is the href itself. Classid 4, page 2 yields an
			// anchor whose href and text are both the site root + "doc/list/4/2.htm".
			string link="";

			if (blank)
			{
				link="<a  target=\"_blank\"  href=\""+GetListPageHref(classid,pageid)+"\">";
			}
			else
			{
				link="<a    href=\""+GetListPageHref(classid,pageid)+"\">";
			}
			link=link+GetListPageHref(classid,pageid);
			link=link+"</a>";
			return link;
		}

		/// <summary>
		/// 内容列表页href   {%classid.form.pagehref(1)%}
		/// </summary>
		/// <param name="classid"></param>
		/// <param name="pageid"></param>
		/// <returns></returns>
		public static string GetListPageHref(int classid,int pageid)
		{
            return WebConfig.WebSiteUrlRootPath + "doc/list/" + classid + "/" + pageid + ".htm";
		}

		/// <summary>
		/// 根据类目名称得到实体
		/// </summary>
		/// <param name="title"></param>
		/// <returns></returns>
		public static DocClassEntity GetEntity(string title)
		{
			// Single quotes are doubled so the title stays inside the SQL literal. The match is
			// exact, soft-deleted rows are included, and with duplicate titles only the first row
			// returned is kept.
			string strsql="select * from systb_docclass where title='"+title.ToString().Replace("'","''")+"'";
			return GetEntityBySql(strsql);
		}

		/// <summary>
		/// 根据指定名称判断是否存在相应分类
		/// </summary>
		/// <param name="title">类目名称</param>
		/// <returns>true:存在,false:不存在</returns>
		public static bool CheckExistByTitle(string title)
		{
			// Also true for a soft-deleted class with this title, because the title lookup does
			// not filter on record_deleted.
			DocClassEntity tempentity=GetEntity(title);
			if (tempentity==null)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		
		/// <summary>
		/// /根据sql语句得到一个实体
		/// </summary>
		/// <param name="strsql"></param>
		/// <returns></returns>
		private static DocClassEntity GetEntityBySql(string strsql)
		{
			DataSet ds=CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			DocClassEntity entity;
			// Only the first row is mapped; zero rows give null.
			if (ds.Tables[0].Rows.Count>0)
			{
				entity=GetEntityByDataRow(ds.Tables[0].Rows[0]);
			}
			else
			{
				entity=null;
			}
			ds.Dispose();
			return entity;
		}

		/// <summary>
		/// ///根据参数得到分页的实体集合
		/// </summary>
		/// <returns></returns>
		public static DocClassEntity[] GetEntitys(string SelectFieldName,int PageSize,int PageIndex,string orderfldName,int OrderType,string strWhere)
		{
			// PageSql.GetPageSql builds the paging query from these arguments; SelectFieldName
			// must cover every column that GetEntityByDataRow reads.
			string strSql=PageSql.GetPageSql("systb_docclass",SelectFieldName,PageSize,PageIndex,orderfldName,OrderType,strWhere);
			DataSet ds=CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strSql);
			// A null DataSet gives null while no rows give an empty array, so callers can tell the
			// two apart.
			if (ds!=null)
			{
				int len=ds.Tables[0].Rows.Count;
				DocClassEntity[] entitys=new DocClassEntity[len];
				if (len>0)
				{
					for (int i=0;i<len;i++)
					{
						entitys[i]=GetEntityByDataRow(ds.Tables[0].Rows[i]);
					}
				}
				ds.Dispose();
				return entitys;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 获得记录列表
		/// </summary>
		/// <returns></returns>
		public static DocClassEntity[] GetAllClassEntitys()
		{
			// Includes soft-deleted classes and is ordered by title, not by orderid.
			string strsql="select * from systb_docclass order by title asc";
			return GetEntitysBySql(strsql);
		}
	
		/// <summary>
		/// /根据sql语句得到所有实体
		/// </summary>
		/// <param name="strsql"></param>
		/// <returns></returns>
		public static DocClassEntity[] GetEntitysBySql(string strsql)
		{
			DataSet ds=CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			if (ds!=null)
			{
				int len=ds.Tables[0].Rows.Count;
				DocClassEntity[] entitys=new DocClassEntity[len];
				if (len>0)
				{
					for (int i=0;i<len;i++)
					{
						entitys[i]=GetEntityByDataRow(ds.Tables[0].Rows[i]);
					}
				}
				ds.Dispose();
				return entitys;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 根据类目编号得到返回实体数组
		/// </summary>
		/// <param name="classid"></param>
		/// <returns></returns>
		public static DocClassEntity[] GetEntitysByClassid(int classid,bool IncludeAllStatus)
		{
			string strsql="";
			if (IncludeAllStatus)
			{
				// Direct children only. Soft-deleted rows are excluded, and when IncludeAllStatus
				// is false, so is any row whose record_status is not 1.
				strsql="select * from systb_docclass where record_deleted=0 and parentid="+classid.ToString();
			}
			else
			{
				strsql="select * from systb_docclass where record_deleted=0 and record_status=1 and parentid="+classid.ToString();
			}
			return GetEntitysBySql(strsql);
		}	
		public static DocClassEntity[] GetEntitysByClassid(int classid)
		{
			// The one-argument form includes every status.
			return GetEntitysByClassid(classid,true);
		}

		/// <summary>
		/// 得到根类目实体数组
		/// </summary>
		/// <returns></returns>
		public static DocClassEntity[] GetRootClassEntitys()
		{
			// Root classes are the children of parentid 0.
			return GetEntitysByClassid(0);
		}

		/// <summary>
		/// 设置所有根类目的 level=0
		/// </summary>
		public static void ReFillAllRootClassLevel()
		{
			string strSql="";
			// Only rows with parentid 0 get [level]=0; levels of deeper classes are not set here.
			strSql=strSql+"update  systb_docclass set [level]=0 where parentid=0";
			CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"),strSql);
		}



		/// <summary>
		/// 得到父类下属子类id
		/// ///IncludeAllStatus:是否包含所有状态（包括待审核状态,审核通过,待审核变更,审核不通过）
		/// </summary>
		/// <param name="ParentClassId">父级类别</param>
		/// <param name="isIncludeSelfParentClassId">是否包含父级类别自己</param>
		/// <returns></returns>
		public static string GetChildids(int ParentClassId,bool isIncludeSelfParentClassId,bool IncludeAllStatus)
		{
			// Returns direct child ids only, as comma-joined text. For parent 3 with children 7
			// and 9 and isIncludeSelfParentClassId true, the loop builds "7,9," and the prefix
			// makes "3,7,9," before StringLib.TrimRightDot is applied.
			string parentids="";
			string strsql="";
			if (IncludeAllStatus)
			{
				strsql="select id  from systb_docclass where record_deleted=0 and  parentid="+ParentClassId.ToString()+" ";
			}
			else
			{
				strsql="select id  from systb_docclass where  record_deleted=0 and record_status=1 and parentid="+ParentClassId.ToString()+" ";
			}

			
			DataSet ds=CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			
			if (ds!=null)
			{
				for (int i=0;i<ds.Tables[0].Rows.Count;i++)
				{
					parentids=parentids+ds.Tables[0].Rows[i][0].ToString()+",";			
				}
			}
			if (isIncludeSelfParentClassId)
			{
				parentids=ParentClassId.ToString().Trim()+","+parentids;
			}
			parentids=StringLib.TrimRightDot(parentids);
			return parentids;
		}

		/// <summary>
		/// 返回与指定接点属于同一级的所有类目节点（包括待审核类目）
		/// </summary>
		/// <returns>同级接点列表数组，DocClassEntity[] </returns>
		public static DocClassEntity[] GetSameLevelEntitys(int ClassId)
		{
			// Gives null for an unknown class. A root class gets every root; any other class gets
			// all children of its parent, itself included, of any status but not soft-deleted.
			DocClassEntity FInfo=GetEntity(ClassId);
			if (FInfo==null) return null;
			if (FInfo.parentid==0)
			{
				return GetRootLevelEntitys();
			}
			else
			{
				return GetChildLevelEntitys(FInfo.parentid);
			}
		}

		/// <summary>
		/// 返回子级栏目
		/// </summary>
		/// <param name="ClassId"></param>
		/// <returns></returns>
		public static DocClassEntity[] GetChildLevelEntitys(int ClassId)
		{
			string strsql="select *  from systb_docclass where record_deleted=0 and   parentid="+ClassId.ToString()+" ";
			return GetEntitysBySql(strsql);
		}


		/// <summary>
		/// 返回上级栏目
		/// </summary>
		/// <param name="ClassId"></param>
		/// <returns></returns>
		public static DocClassEntity[] GetParentLevelEntitys(int ClassId)
		{
			// Goes one level up. For class 9 under 3, where 3 is a root, GetSameLevelEntitys(3)
			// returns the root list; a root class also gets the root list.
			DocClassEntity FInfo=GetEntity(ClassId);
			if (FInfo==null) return null;
			if (FInfo.parentid==0) return GetRootLevelEntitys();
			else return GetSameLevelEntitys(FInfo.parentid);		
		}


		/// <summary>
		/// 根结点
		/// </summary>
		/// <returns></returns>
		public static DocClassEntity[] GetRootLevelEntitys()
		{
			string strsql="select *  from systb_docclass where  record_deleted=0 and  parentid=0";
			return GetEntitysBySql(strsql);
		}


		/// <summary>
		/// 把栏目classid下的所有内容迁移到栏目parentid中;
		/// </summary>
		/// <param name="classid"></param>
		/// <param name="parentid"></param>
		public static bool MoveClassArticle(int classid,int parentid)
		{
			// Moves only documents whose classid equals classid, not those in subclasses, passing
			// both values as SQL parameters. A class with no documents yields false even though
			// the update ran.
			int ret=CommonSql.ExecuteSqlReturnRowsAffected(ConfigHelper.GetConfigString("ConnectionString"),"update systb_doc set classid=@parentid where classid=@classid",new SqlParameter("@parentid",parentid),new SqlParameter("@classid",classid));
			if (ret>0)
			{
				return true;
			}
			else
			{
				return false;
			}
			
		}



		/// <summary>
		/// 判断是否有下级类别
		/// </summary>
		/// <param name="docclass">类目实体</param>
		/// <param name="IncludeAllStatus">是否包含所有状态（包括状态：待审核,审核通过,待审核变更,审核不通过）</param>
		/// <returns></returns>
		public static bool IsHaveChild(DocClassEntity docclass,bool IncludeAllStatus)
		{
			return IsHaveChild(docclass.id,IncludeAllStatus);
		}
		/// <summary>
		/// 判断是否有下级类别
		/// </summary>
		/// <param name="id">类目id</param>
		/// <param name="IncludeAllStatus">是否包含所有状态（包括状态：待审核,审核通过,待审核变更,审核不通过）</param>
		/// <returns></returns>
		public static bool IsHaveChild(int id,bool IncludeAllStatus)
		{
			// Empty text after Trim means no child. With IncludeAllStatus false, a class whose
			// children all have a record_status other than 1 counts as childless.
			if (GetChildids(id,false,IncludeAllStatus).Trim()=="")
			{
				return false;
			}
			else
			{
				return true;
			}
		}



		/// <summary>
		///根据类别编号得到单页模板
		/// </summary>
		/// <param name="id">类别编号</param>
		/// <returns>返回空字符串</returns>
		public static string GetSinglePageTemplateById(int id)
		{

			DocClassEntity finfo=GetEntity(id);
			if (finfo==null) return ""; //这个类不存在
            return "";
		}

		/// <summary>
		/// 根据类别关键字得到编号列表，逗号分割字符串
		/// </summary>
		/// <param name="classtitle"></param>
		/// <returns></returns>
		public static string GetClassIdsByClassTitle(string classtitle)
		{
			// Quotes are doubled and the title is matched as a substring, so the LIKE wildcards %
			// and _ in classtitle also take effect.
			string strsql="select id from systb_docclass where record_deleted=0 and  title like '%"+classtitle.Replace("'","''")+"%' order by id asc";
			return GetAllIdsBySql(strsql);
		}

		/// <summary>
		///得到没有删除的分类 
		/// </summary>
		/// <returns></returns>
		public static string GetAllIds()
		{
			string strsql="select id from systb_docclass where record_deleted=0 order by id asc";
			return GetAllIdsBySql(strsql);
		}

		/// <summary>
		/// The query must return a column named id. Ids are joined with commas in query order, then
		/// passed through StringLib.TrimRightDot.
		/// </summary>
		private static string GetAllIdsBySql(string strsql)
		{
			string ContentIds="";
			DataSet ds=CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsql);
			if (ds!=null)
			{
				int len=ds.Tables[0].Rows.Count;
				if (len>0)
				{
					for (int i=0;i<len;i++)
					{
						ContentIds=ContentIds+ds.Tables[0].Rows[i]["id"].ToString().Trim()+",";
					}
				}
			}
			ds.Dispose();
			return StringLib.TrimRightDot(ContentIds);
		}

		/// <summary>
		///获取路径 相对根目录
		/// </summary>
		/// <param name="classid"></param>
		/// <param name="page"></param>
		/// <returns></returns>
		public static string GetListPageFilePath(int classid,int page)
		{
            return WebConfig.AppPath + "doc/list/" + classid + "/" + page + ".htm";
		}



		/// <summary>
		/// 转换分类结构为 ul 列表形式的菜单
		/// </summary>
		/// <param name="entitys"></param>
		/// <returns></returns>
		public static string TransDocClassEntitysToMenuHtml(DocClassEntity[] entitys)
		{
			// null gives "" and an empty array gives "<ul></ul>". Only entries with record_status
			// 1 become items, and each GetIndexPageLink call queries the class again by id.
			if (entitys==null) return "";
			string result="";

			
			result=result+"<ul>";

			for (int i=0;i<entitys.Length;i++)
			{
				
					if (entitys[i].record_status==1)
					{
						result=result+"<li>";
						result=result+ GetIndexPageLink(entitys[i].id,false);
      
						result=result+"</li>";
					}
				
			}
			result=result+"</ul>";
			return result;
		}
	

		#endregion


		#region 模板标签解释

		/// <summary>
		/// 转换 {%docclass.id%}
		/// </summary>
		/// <param name="template"></param>
		/// <returns></returns>
		public static string TransDocClassTag(string template,int docclassid)
		{
			// An unknown class leaves the template unchanged. Replace is case-sensitive, so
			// mixed-case tags are missed unless lowered first, as TransMenuTag does.
			DocClassEntity entity=GetEntity(docclassid);
			if (entity!=null)
			{
				if (entity.record_status==1)
				{
					template=template.Replace("{%docclass.id%}",entity.id.ToString());
					template=template.Replace("{%docclass.title%}",entity.title);
					template=template.Replace("{%docclass.intro%}",entity.intro);
				    template=template.Replace("{%docclass.recordtime%}",entity.record_createtime.ToShortDateString());
					template=template.Replace("{%docclass.updatetime%}",entity.record_updatetime.ToShortDateString());

					template=template.Replace("{%docclass.link%}",GetIndexPageLink(entity.id,true));
					template=template.Replace("{%docclass.href%}",GetIndexPageHref(entity.id));

					template=template.Replace("{%docclass.firstlistpagelink%}",GetFirstListPageLink(entity.id,true));
					template=template.Replace("{%docclass.firstlistpagehref%}",GetFirstListPageHref(entity.id));

				}
				else
				{
					
					// For a class whose record_status is not 1, the title is still filled in and
					// the other tags become empty. The two first-list-page tags are left in the
					// text, and {%docclass.level%} is only replaced in this branch.
					template=template.Replace("{%docclass.id%}","");
					template=template.Replace("{%docclass.title%}",entity.title);
					template=template.Replace("{%docclass.intro%}","");
					template=template.Replace("{%docclass.level%}","");
					template=template.Replace("{%docclass.recordtime%}","");
					template=template.Replace("{%docclass.updatetime%}","");
					template=template.Replace("{%docclass.link%}","");
					template=template.Replace("{%docclass.href%}","");
				}
			}
			return template;

		}

		/// <summary>
		/// 转换 {%SameLevelMenu%}
		/// </summary>
		/// <param name="template"></param>
		/// <returns></returns>
		public static string TransSameLevelMenuTag(string template,int docclassid)
		{
			DocClassEntity[] entitys=GetSameLevelEntitys(docclassid);
			string menuhtml=TransDocClassEntitysToMenuHtml(entitys);
			string tempstag="{%SameLevelMenu%}";
			// Searches for "{%samelevelmenu%}", which matches only after the template's tags have
			// been lowered.
			template=template.Replace(tempstag.ToLower(),menuhtml);
			return template;

		}

		/// <summary>
		/// 转换 {%RootLevelMenu%}
		/// </summary>
		/// <param name="template"></param>
		/// <returns></returns>
		public static string TransRootLevelMenuTag(string template)
		{
			DocClassEntity[] entitys=GetRootLevelEntitys();
			string menuhtml=TransDocClassEntitysToMenuHtml(entitys);
			string tempstag="{%RootLevelMenu%}";
			template=template.Replace(tempstag.ToLower(),menuhtml);
			return template;

		}


		/// <summary>
		/// 转换 {%ParentLevelMenu%}
		/// </summary>
		/// <param name="template"></param>
		/// <returns></returns>
		public static string TransParentLevelMenuTag(string template,int docclassid)
		{
			DocClassEntity[] entitys=GetParentLevelEntitys(docclassid);
			string menuhtml=TransDocClassEntitysToMenuHtml(entitys);
			string tempstag="{%ParentLevelMenu%}";
			template=template.Replace(tempstag.ToLower(),menuhtml);
			return template;

		}



		/// <summary>
		/// 转换 {%ChildLevelMenu%}
		/// </summary>
		/// <param name="template"></param>
		/// <returns></returns>
		public static string TransChildLevelMenuTag(string template,int docclassid)
		{
			DocClassEntity[] entitys=GetChildLevelEntitys(docclassid);
			string menuhtml=TransDocClassEntitysToMenuHtml(entitys);
			string tempstag="{%ChildLevelMenu%}";
			template=template.Replace(tempstag.ToLower(),menuhtml);
			return template;

		}

		/// <summary>
		/// 转换 {%RootLevelMenu%},{%ParentLevelMenu%},{%SameLevelMenu%},{%ChildLevelMenu%}
		/// </summary>
		/// <param name="template"></param>
		/// <returns></returns>
		public static string TransMenuTag(string template,int docclassid)
		{
			// Lowercases the whole text of each {%...%} tag, so {%SameLevelMenu%} becomes
			// {%samelevelmenu%} and the replacers below match however the tag was cased.
			// TransPageCtrlTag and TransPageListDataTag also search for lowercase tags, so their
			// templates need the same lowering.
			template=System.Text.RegularExpressions.Regex.Replace(template,@"\{%[^%]*%\}",m=>m.Value.ToLower());
			
			// Order is root, parent, same level, child; each replacer queries the class tree even
			// when its tag is absent.
			template=TransRootLevelMenuTag(template);
			template=TransParentLevelMenuTag(template,docclassid);
			template=TransSameLevelMenuTag(template,docclassid);
			template=TransChildLevelMenuTag(template,docclassid);
			return template;
		}


		/// <summary>
		/// 转换 pagectrl
		/// </summary>
		/// <param name="page"></param>
		/// <returns></returns>
		public static string TransPageCtrlTag(string template,int docclassid,int page)
		{
			// Counts only documents directly in this class, of any status, then turns that count
			// into a page count for PageCtrl.
			int numscount=GetDocNumByClassId(docclassid,false,true);
			int numspages=GetPageNumByRecordCount(numscount);
			string tempstag="{%pagectrl%}";
			template=template.Replace(tempstag.ToLower(),PageCtrl.CreatePageCtrl(numspages,page));
			return template;
		}

		/// <summary>
		/// 转换 PageListData
		/// </summary>
		/// <param name="pageid"></param>
		/// <returns></returns>
		public static string TransPageListDataTag(string template,int docclassid,int pageid)
		{
			int pagesize=WebConfig.PageSize;
			// Page size comes from WebConfig.PageSize; the remaining arguments are fixed values
			// passed on to DocModule.GetDocListHtml.
			string docdatalist=DocModule.GetDocListHtml(pageid,docclassid,0,pagesize,20,"id",1,0,0,0,0,"pagelist",0);
			string tempstag="{%PageListData%}";
			template=template.Replace(tempstag.ToLower(),docdatalist);
			return template;
		}

		/// <summary>
		///根据记录个数得到页数
		///注意此处仅仅适用于标签内容
		/// </summary>
		/// <param name="RecordCount"></param>
		/// <returns></returns>
		public static int GetPageNumByRecordCount(int RecordCount)
		{
			int pagesize=WebConfig.PageSize;
			// Ceiling division: 45 records at page size 20 give 2.25, rounded up to 3 pages; 0
			// records give 0 pages.
			double pagenums=Math.Ceiling(System.Convert.ToDouble(RecordCount)/System.Convert.ToDouble(pagesize));
			return System.Convert.ToInt32(pagenums);
		}

		/// <summary>
		/// 返回后台格式化代码
		/// </summary>
		/// <param name="entityid"></param>
		/// <returns></returns>
		public static string GetPath(int entityid)
		{
			// Builds ancestor titles from the top down by recursing on parentid: Tea under Drinks
			// under the root gives "Drinks-Tea". A missing parent row contributes "", so the text
			// then starts with "-". The parent-chain check in update keeps this recursion from
			// cycling.
			if(entityid==0)
			{
				return "[顶级]";
			}
			else
			{

				DocClassEntity entity=GetEntity(entityid);
				if (entity==null) return "";
				if(entity.parentid!=0)
				{
					return GetPath(entity.parentid)+"-"+entity.title;
				}
				else
				{
					return entity.title;
				}
			}			
		}

		/// <summary>
		/// 根据ID得到 classname
		/// </summary>
		/// <param name="ids"></param>
		/// <returns></returns>
		public static string GetTitlesByIds(string ids)
		{
			// Blank input and "0" give "". After trimming, the list may contain only digits,
			// commas and whitespace before it goes inside IN(...); anything else returns "".
			// Soft-deleted classes are left out.
			if (ids.Trim().Length==0)
			{
				return "";
			}
			else if(ids=="0")
			{
				return "";
			}
			ids=StringLib.TrimRightDot(ids);
			if (!System.Text.RegularExpressions.Regex.IsMatch(ids,@"^[\d,\s]*$"))
				return "";
			string strsql="select title from systb_DocClass where  record_deleted=0 and id in("+ids+")";
			return CommonSql.ExecuteSqlReturnColumnStrings(ConfigHelper.GetConfigString("ConnectionString"),strsql,0);
		}

		/// <summary>
		/// 递归得到父类下属所有子类id
		/// ///IncludeAllStatus:是否包含所有状态（包括待审核状态,审核通过,待审核变更,审核不通过）
		/// </summary>
		/// <param name="ParentClassId">父级类别</param>
		/// <param name="isIncludeSelfParentClassId">是否包含父级类别自己</param>
		/// <returns></returns>
		public static string GetAllChildids(int ParentClassId,bool isIncludeSelfParentClassId,bool IncludeAllStatus)
		{
			// Recursive form of GetChildids: each child is expanded again with itself included, so
			// ids come out in pre-order. For 3 → 7 → 8 with the parent included, the order is 3,
			// 7, 8, at one query per class in the subtree. When IncludeAllStatus is false, a child
			// whose record_status is not 1 hides its whole subtree.
			string parentids="";
			string strsqlchild="";
			if (IncludeAllStatus)
			{
				strsqlchild="select id  from systb_docclass where record_deleted=0 and  parentid in ("+ParentClassId.ToString()+") ";
			}
			else
			{
				strsqlchild="select id  from systb_docclass where  record_deleted=0 and record_status=1 and parentid in ("+ParentClassId.ToString()+") ";
			}

			DataSet ds=CommonSql.ExecuteSqlReturnDataSet(ConfigHelper.GetConfigString("ConnectionString"),strsqlchild);
			
			if (ds!=null)
			{
				for (int i=0;i<ds.Tables[0].Rows.Count;i++)
				{
					parentids=parentids+GetAllChildids(System.Convert.ToInt32(ds.Tables[0].Rows[i][0].ToString()),true,IncludeAllStatus)+",";			
				}
			}
			if (isIncludeSelfParentClassId)
			{
				parentids=ParentClassId.ToString().Trim()+","+parentids;
			}
			parentids=StringLib.TrimRightDot(parentids);
			return parentids;
		}

        #endregion

     
	}
}
