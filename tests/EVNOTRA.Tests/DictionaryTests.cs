/*
 * Exercises the dictionary tree, area codes and site config variables with their template tags
 * against the database. Dictionary entries form a tree by parentid. Areas link through
 * ParentCodeID to another row's CodeID, not its row id. Tests build small trees under a random key
 * and check ordering, paths, lookups, moves and the refusal of loops, and several delete
 * afterwards. The config tests add key-value entries and expand {%config.key.property%} tags in
 * text, including tags nested in a config's own content and entries that refer to each other.
 */
using System;
using System.Web.UI.WebControls;
using EVNOTRA.Dictionary;
using Xunit;

namespace EVNOTRA.Tests
{
	/// <summary>Dictionary tree, area codes, site config variables and their tags.</summary>
	public class DictionaryTests
	{
		static string Key() { return Guid.NewGuid().ToString("N").Substring(0, 8); }

		static int NewId(string result)
		{
			Assert.StartsWith("保存成功,", result);
			return int.Parse(result.Substring(5));
		}

		static int AddDic(string title, int parentid, int orderid)
		{
			DicEntity e = new DicEntity();
			// levellimit 2 is stored on each entry and read back later by Getlevellimit.
			e.title = title; e.parentid = parentid; e.orderid = orderid; e.levellimit = 2;
			return NewId(DicModule.Add(e));
		}

		[Fact]
		public void Dic_TreeListsPathsAndDropDownList()
		{
			string k = Key();
			int root = AddDic("Colors" + k, 0, 0), red = AddDic("Red" + k, root, 2), blue = AddDic("Blue" + k, root, 1);
			int navy = AddDic("Navy" + k, blue, 0);

			DicEntity[] list = DicModule.GetEntitysOfClassTitle("Colors" + k);
			// Children come ordered by orderid, so blue (1) precedes red (2) even though it was
			// added later.
			Assert.Equal(new[] { blue, red }, Array.ConvertAll(list, e => e.id));
			DropDownList ddl = new DropDownList();
			// The prompt becomes item 0, followed by each child with its title as text and its id
			// as value.
			DicModule.FillEntitysToDropDownList("Colors" + k, ddl, "请选择");
			Assert.Equal(3, ddl.Items.Count);
			Assert.Equal("请选择", ddl.Items[0].Text);
			Assert.Equal("Blue" + k, ddl.Items[1].Text);
			Assert.Equal(red.ToString(), ddl.Items[2].Value);

			Assert.Equal("Colors" + k + "-Blue" + k + "-Navy" + k, DicModule.GetPath(navy));
			Assert.Equal("Blue" + k + "-Navy" + k, DicModule.GetPathWithoutRootName(navy));
			int lost = AddDic("Lost" + k, int.MaxValue, 0);
			Assert.EndsWith("Lost" + k, DicModule.GetPath(lost));
			// A parent that matches no row leaves a path ending with the entry's own title.
			// Without the root name, only that title remains.
			Assert.Equal("Lost" + k, DicModule.GetPathWithoutRootName(lost));
			Assert.Equal("Colors" + k + "-Blue" + k, DicModule.GetParentPath(navy));
			// Navy sits two steps below the root, so its level is 2.
			Assert.Equal(2, DicModule.GetSelectedLevel(navy));
			Assert.Equal(root, DicModule.GetRootEntity(navy).id);
			Assert.Equal(2, DicModule.Getlevellimit(navy));
			Assert.Equal(navy, DicModule.GetIdByTitle("Navy" + k));
			// The full-width comma also separates titles. Ids come back in the titles' order,
			// joined by ASCII commas.
			Assert.Equal(red + "," + blue, DicModule.GetIdsByTitles("Red" + k + "，Blue" + k));
			Assert.Equal("Red" + k + ",Blue" + k, DicModule.GetTitlesByIds(red + "," + blue + ","));

			Assert.True(DicModule.isExistByTitle("Red" + k, 0));
			Assert.False(DicModule.isExistByTitle("Red" + k, red));
			DicEntity r = DicModule.GetEntity(red);
			r.title = "Crimson" + k;
			Assert.Equal("保存成功", DicModule.update(r));
			Assert.Equal("Crimson" + k, DicModule.GetTitle(red));
			Assert.False(DicModule.ChangeParentId(blue, navy));   // not under its own child
			Assert.True(DicModule.ChangeParentId(navy, red));
			// The path reflects both the move under red and red's new title.
			Assert.Equal("Colors" + k + "-Crimson" + k + "-Navy" + k, DicModule.GetPathByTitle("Navy" + k));
		}

		[Fact]
		public void Dic_DeleteWithChildrenIsRefused()
		{
			string k = Key();
			int root = AddDic("Sizes" + k, 0, 0), small = AddDic("Small" + k, root, 0);

			// An entry with children is not deleted, and the call answers with a refusal text
			// instead.
			Assert.Equal("已经存在下级，不能删除", DicModule.Delete(root));
			Assert.NotNull(DicModule.GetEntity(root));
			Assert.Equal("删除成功", DicModule.Delete(small));
			Assert.Null(DicModule.GetEntity(small));
			Assert.False(DicModule.IsHaveChild(root));
			Assert.Equal("删除成功", DicModule.Delete(root));
			Assert.Null(DicModule.GetEntityByTitle("Sizes" + k));
		}

		static int AddArea(int code, int parent, string name)
		{
			AreaEntity e = new AreaEntity();
			e.CodeID = code; e.ParentCodeID = parent; e.NameCn = name; e.NameEn = "en";
			return NewId(AreaModule.Add(e));
		}

		[Fact]
		public void Area_ChildrenPathNamesMoveDelete()
		{
			string k = Key();
			// c ends in 0 and lies between 100000 and 1000099990. So c through c+9 stay below
			// int.MaxValue, and runs with different random numbers never share a code.
			int c = 100000 + new Random().Next(0, 100000000) * 10;
			int idA = AddArea(c, 0, "Prov" + k), idB = AddArea(c + 1, c, "City" + k), idC = AddArea(c + 2, c, "Town" + k);

			Assert.Equal(2, AreaModule.GetChilds(c).Length);
			// With true, the parent's own code comes first, then its children's codes.
			Assert.Equal(c + "," + (c + 1) + "," + (c + 2), AreaModule.GetChildCodeids(c, true));
			AreaEntity a = AreaModule.GetEntityByCodeID(c);
			Assert.True(a.HasChild);
			Assert.Equal(1, a.lvl);
			Assert.False(AreaModule.GetEntity(idB).HasChild);
			Assert.True(AreaModule.IsRoot(idA));
			Assert.Equal("Prov" + k + "-City" + k, AreaModule.GetPath(c + 1));
			// Parent code c+9 has no row, so this area's path ends with its own name.
			AddArea(c + 3, c + 9, k + "Lost");
			Assert.EndsWith(k + "Lost", AreaModule.GetPath(c + 3));
			// GetTitlesByIds takes row ids, while GetPath above takes codes.
			Assert.Equal("Prov" + k + ",City" + k, AreaModule.GetTitlesByIds(idA + "," + idB));
			Assert.Equal(c + 2, AreaModule.GetCodeID("Town" + k));

			// ChangeParentId takes the row id of the area and the code of its new parent.
			Assert.True(AreaModule.ChangeParentId(idC, c + 1));
			Assert.Equal("Prov" + k + "-City" + k + "-Town" + k, AreaModule.GetPath(c + 2));
			AreaEntity t = AreaModule.GetEntity(idC);
			Assert.False(AreaModule.ChangeParentId(idA, c + 2));   // not under its own child
			t.ParentCodeID = c + 2;
			// Using its own code as parent is refused, after which a valid parent and the new name
			// are saved.
			Assert.NotEqual("保存成功", AreaModule.update(t));
			t.ParentCodeID = c + 1;
			t.NameCn = "Village" + k;
			Assert.Equal("保存成功", AreaModule.update(t));
			Assert.Equal(idC, AreaModule.GetChildEntitys(c + 1)[0].id);

			TestWeb.Request();
			string where = "NameCn like '%" + k + "'";
			// The fourth row's name is the key followed by Lost, so it misses the pattern. Three
			// rows match, and page 2 of size 2 holds the third added, renamed Village.
			Assert.Equal(3, AreaModule.GetRecordNumByCondition(where));
			Assert.Equal("Village" + k, AreaModule.GetEntitys("*", 2, 2, "id", 0, where)[0].NameCn);
			Assert.Equal("删除成功", AreaModule.Delete(idC));
			Assert.Null(AreaModule.GetEntityByCodeID(c + 2));
		}

		static ConfigEntity Config(string key, string title, string content)
		{
			ConfigEntity e = new ConfigEntity();
			e.keyvalue = key; e.title = title; e.content = content; e.desc = "d"; e.pagepath = "";
			return e;
		}

		[Fact]
		public void Config_AddUpdateLookupsDefaultDelete()
		{
			string k = Key();
			// A config with an empty key is refused.
			Assert.False(ConfigModule.Add(Config("", "No key", "x")));
			Assert.True(ConfigModule.Add(Config("mail" + k, "Mail", "a@b.example")));
			Assert.True(ConfigModule.isExistByKey("mail" + k));

			// The key lookup ignores case.
			ConfigEntity e = ConfigModule.GetEntityByKeyValue("MAIL" + k);
			Assert.Equal("a@b.example", ConfigModule.GetConfigContentByKeyValue("mail" + k));
			Assert.Equal("Mail", ConfigModule.GetConfigValueByProperty("mail" + k, "title"));
			// Property values come back as strings, the id included.
			Assert.Equal(e.id.ToString(), ConfigModule.GetConfigValueByProperty("mail" + k, "id"));
			e.content = "c@d.example"; e.title = "";
			// An empty title makes update answer false.
			Assert.False(ConfigModule.update(e));
			e.title = "Mail box";
			Assert.True(ConfigModule.update(e));
			Assert.Equal("c@d.example", ConfigModule.GetEntity(e.id).content);

			Assert.True(ConfigModule.InsertDefaultConfig("sys_Page" + k, "Page size", "list size"));
			// A second default insert for the same key is refused.
			Assert.False(ConfigModule.InsertDefaultConfig("sys_Page" + k, "Page size", "list size"));
			Assert.True(ConfigModule.isSystemConfig(ConfigModule.GetEntityByKeyValue("sys_Page" + k)));
			Assert.False(ConfigModule.isSystemConfig(e));

			string where = "keyvalue like '%" + k + "'";
			// The mail and sys_Page rows match. Page 2 with size 1 is sys_Page, whose desc holds
			// InsertDefaultConfig's third argument.
			Assert.Equal(2, ConfigModule.GetRecordNumByCondition(where));
			TestWeb.Request();
			ConfigEntity[] page = ConfigModule.GetEntitys("*", 1, 2, "id", 0, where);
			Assert.Equal("list size", Assert.Single(page).desc);
			Assert.True(ConfigModule.Delete(e.id));
			// Deleting an already deleted id answers false.
			Assert.False(ConfigModule.Delete(e.id));
			Assert.Null(ConfigModule.GetEntityByKeyValue("mail" + k));
		}

		[Fact]
		public void ConfigTags_ExpandedInTemplate()
		{
			string k = Key();
			Assert.True(ConfigModule.Add(Config("site" + k, "Site", "Evn")));
			Assert.True(ConfigModule.Add(Config("foot" + k, "Foot", "(c) {%config.site" + k + ".content%}")));

			// AllTagToLower lowercases the tags, so the mixed-case site tag is still found.
			string tpl = TagCommonModule.AllTagToLower("<h1>{%Config.SITE" + k + ".Content%}</h1>{%config.foot" + k + ".content%}"
				+ "|{%config.none" + k + ".content%}|{%config.site" + k + ".pagepath%}");
			Assert.Equal(4, TagCommonModule.GetTagCores(tpl).Length);
			// Tags expand inside expanded content, so foot shows site's text. An unknown key keeps
			// its tag, and an existing key's empty property leaves the bare tag core without
			// braces.
			Assert.Equal("<h1>Evn</h1>(c) Evn|{%config.none" + k + ".content%}|config.site" + k + ".pagepath",
				ConfigModule.TransUserDefineTag(tpl));
			// True when the content leads back to the key. Foot's content refers to site, so
			// giving site the foot tag would form a loop.
			Assert.True(ConfigModule.CheckTagReturnRefer("site" + k, "{%config.foot" + k + ".content%}"));
			Assert.False(ConfigModule.CheckTagReturnRefer("foot" + k, "{%config.site" + k + ".content%}"));
			// two entries that refer to each other
			Assert.True(ConfigModule.Add(Config("a" + k, "A", "{%config.b" + k + ".content%}")));
			Assert.True(ConfigModule.Add(Config("b" + k, "B", "{%config.a" + k + ".content%}")));
			// The a and b chain never reaches site, so the check ends with false instead of
			// looping forever.
			Assert.False(ConfigModule.CheckTagReturnRefer("site" + k, "{%config.a" + k + ".content%}"));
			// Expansion of entries that refer to each other stops after one step, leaving b's tag
			// in place.
			Assert.Equal("{%config.b" + k + ".content%}", ConfigModule.TransUserDefineTag("{%config.a" + k + ".content%}"));
		}
	}
}
