/*
 * Exercises the ad modules against a live database: ad position classes as a tree, ad positions,
 * and their sales. Each one goes through add, read, update, paging and delete. Rows carry a random
 * eight-character key, so the like-conditions and lookups match only this run's rows. Add answers
 * with a status text that holds the new id. NewId checks that text and pulls the id out, and the
 * later steps look rows up by that id.
 */
using System;
using EVNOTRA.AD;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>Ad position classes, ad positions and their sales through AD/*.</summary>
	public class ADTests
	{
		/// <summary>
		/// The first 8 hex characters of a new Guid, used as a title suffix so a where clause
		/// ending in this key matches only this run's rows.
		/// </summary>
		static string Key() { return Guid.NewGuid().ToString("N").Substring(0, 8); }

		/// <summary>
		/// Add answers "保存成功," followed by the new id. The prefix is 5 characters, so "保存成功,42"
		/// gives 42, and any other answer fails the assertion first.
		/// </summary>
		static int NewId(string result)
		{
			Assert.StartsWith("保存成功,", result);
			return int.Parse(result.Substring(5));
		}

		static int AddClass(string title, int parentid)
		{
			AdPosittionClassEntity e = new AdPosittionClassEntity();
			e.title = title; e.parentid = parentid; e.content = "c";
			return NewId(AdPosittionClassModule.Add(e));
		}

		[Fact]
		public void ClassTree_AddUpdateMovePathTitlesPageDelete()
		{
			string k = Key();
			int root = AddClass("Top" + k, 0), other = AddClass("Side" + k, 0), child = AddClass("Left" + k, root);

			AdPosittionClassEntity c = AdPosittionClassModule.GetEntity(child);
			Assert.Equal(root, c.parentid);
			c.title = "Banner" + k;
			Assert.Equal("保存成功", AdPosittionClassModule.update(c));
			// Paths join titles from the root down with "-". Id 0 is no row and gives the fixed
			// top-level label instead.
			Assert.Equal("Top" + k + "-Banner" + k, AdPosittionClassModule.GetPath(child));
			Assert.Equal("[顶级]", AdPosittionClassModule.GetPath(0));
			Assert.True(AdPosittionClassModule.IsHaveChild(root));
			Assert.Single(AdPosittionClassModule.GetChilds(root));
			Assert.Equal("Top" + k + ",Side" + k, AdPosittionClassModule.GetTitlesByIds(root + "," + other + ","));

			// ChangeParentId reports whether the move was made. After it, child hangs under other
			// and root has no children.
			Assert.True(AdPosittionClassModule.ChangeParentId(child, other));
			Assert.False(AdPosittionClassModule.ChangeParentId(other, child));   // not under its own child
			// update refuses to make a class its own parent, so the stored parent stays other.
			c.parentid = child;
			Assert.NotEqual("保存成功", AdPosittionClassModule.update(c));
			Assert.False(AdPosittionClassModule.IsHaveChild(root));
			Assert.Equal("Side" + k + "-Banner" + k, AdPosittionClassModule.GetPath(child));

			string where = "title like '%" + k + "'";
			// Root, other and child all end with the key, so three rows match. Page 2 of size 2
			// with order flag 0 then holds only the third added, child.
			Assert.Equal(3, AdPosittionClassModule.GetRecordNumByCondition(where));
			TestWeb.Request();
			AdPosittionClassEntity[] page2 = AdPosittionClassModule.GetEntitys("*", 2, 2, "id", 0, where);
			Assert.Single(page2);
			Assert.Equal(child, page2[0].id);

			Assert.Equal("删除成功", AdPosittionClassModule.Delete(child));
			Assert.Null(AdPosittionClassModule.GetEntity(child));
		}

		[Fact]
		public void Position_AddUpdateGetPageDelete()
		{
			string k = Key();
			AdPositionEntity e = new AdPositionEntity();
			e.adtitle = "Head" + k; e.adFileName = "head.gif"; e.adwidth = "468"; e.adheight = "60"; e.adprice = 120.5;
			int id = NewId(AdPositionModule.Add(e));

			e = AdPositionModule.GetEntity(id);
			Assert.Equal("head.gif", e.adFileName);
			// 120.5 and 99.25 are exact in binary, so the double compares equal after the round
			// trip.
			Assert.Equal(120.5, e.adprice);
			e.adprice = 99.25; e.addesc = "top of page";
			Assert.Equal("保存成功", AdPositionModule.update(e));
			e = AdPositionModule.GetEntity(id);
			Assert.Equal(99.25, e.adprice);
			Assert.Equal("top of page", e.addesc);

			TestWeb.Request();
			AdPositionEntity[] page = AdPositionModule.GetEntitys("*", 10, 1, "id", 1, "adtitle='Head" + k + "'");
			Assert.Equal(id, Assert.Single(page).id);
			Assert.Equal("删除成功", AdPositionModule.Delete(id));
			Assert.Equal(0, AdPositionModule.GetRecordNumByCondition("id=" + id));
		}

		[Fact]
		public void Sell_AddUpdateGetDelete()
		{
			string k = Key();
			AdPositionSelEntity e = new AdPositionSelEntity();
			e.adpositionid = 7; e.userid = 3; e.adurl = "http://ad.example/" + k;
			e.starttime = new DateTime(2024, 1, 1); e.endtime = new DateTime(2024, 2, 1);
			e.adprice = 10; e.totalmoney = 310; e.AllreadyPayMoney = 100; e.paystyle = 1;
			int id = NewId(AdPositionSellModule.Add(e));

			e = AdPositionSellModule.GetEntity(id);
			Assert.Equal(new DateTime(2024, 2, 1), e.endtime);
			Assert.Equal(310, e.totalmoney);
			e.AllreadyPayMoney = 310; e.adhtml = "<img>";
			Assert.Equal("保存成功", AdPositionSellModule.update(e));
			// Raw SQL finds the sale by its keyed adurl, which shows that update wrote
			// AllreadyPayMoney and the adhtml markup as given.
			e = AdPositionSellModule.GetEntitysBySql("select * from systb_AdPositionSell where adurl='http://ad.example/" + k + "'")[0];
			Assert.Equal(310, e.AllreadyPayMoney);
			Assert.Equal("<img>", e.adhtml);

			Assert.Equal("删除成功", AdPositionSellModule.Delete(id));
			Assert.Null(AdPositionSellModule.GetEntity(id));
		}
	}
}
