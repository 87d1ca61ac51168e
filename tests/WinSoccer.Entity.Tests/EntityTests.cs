/*
 * Checks how each WinSoccer entity maps a one-row IDataReader into its properties, including the
 * fallbacks taken for DBNull columns. It also checks the SerializeHelper round trip, saving and
 * loading a QueryCondition file, and the numbers behind the shared enums. Row builds an in-memory
 * DataTable reader positioned on its only row. Mapped feeds that reader to an entity's
 * FromDataReader and compares every same-named, non-enum, non-null property against the column
 * value. Columns that land in differently named properties, or that convert to enums, are asserted
 * separately in each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using WinSoccer.Entity;
using Xunit;

public class EntityTests
{
    /// <summary>
    /// Stamp serves as an ordinary timestamp value. Jan1982 is both a test value and the fallback
    /// expected for most null date columns.
    /// </summary>
    static readonly DateTime Stamp = new DateTime(2010, 5, 6, 7, 8, 9), Jan1982 = new DateTime(1982, 1, 1);

    // A one-row reader from ("Name1 Name2", value) pairs; a Type as value gives DBNull of that type.
    static IDataReader Row(params object[] p)
    {
        // Column types come from the values, so the reader returns exactly the CLR types the
        // entities read (int, decimal, string, DateTime, bool, byte[]).
        var t = new DataTable(); var v = new List<object>();
        for (int i = 0; i < p.Length; i += 2)
            foreach (string n in ((string)p[i]).Split(' '))
            {
                Type ty = p[i + 1] as Type;
                t.Columns.Add(n, ty ?? p[i + 1].GetType());
                // A space-separated name list adds one column per name, all sharing one value:
                // Row("A B", typeof(int)) gives two int columns, both DBNull.
                v.Add(ty == null ? p[i + 1] : DBNull.Value);
            }
        t.Rows.Add(v.ToArray());
        // Read is called here so that callers receive a reader already on the row.
        var r = t.CreateDataReader(); r.Read(); return r;
    }

    // Maps the row with f, then checks that every non-enum property named like a column holds its value.
    static T Mapped<T>(Func<IDataReader, T> f, params object[] p)
    {
        T e = f(Row(p));
        for (int i = 0; i < p.Length; i += 2)
            foreach (string n in ((string)p[i]).Split(' '))
            {
                // A missing property means the column lands elsewhere (LeagueUrl in Url, for
                // example), so it is skipped and checked by the test itself.
                var pi = typeof(T).GetProperty(n);
                // Enums are skipped because the column holds an int or string, which Assert.Equal
                // would not equal to an enum value. Null columns are skipped because their
                // expected value is a fallback.
                if (pi != null && !pi.PropertyType.IsEnum && !(p[i + 1] is Type)) Assert.Equal(p[i + 1], pi.GetValue(e, null));
            }
        return e;
    }

    static object[] Values(params object[] a) { return a; }
    /// <summary>
    /// Comparing object arrays uses each element's Equals, so types must match: 0 and 0m are not
    /// equal, which is why decimal expectations are written with m.
    /// </summary>
    static void AssertValues(object[] want, params object[] got) { Assert.Equal(want, got); }

    /// <summary>
    /// Every OneSoccerGame column with a distinct non-null value, so a swapped column shows up as a
    /// mismatch.
    /// </summary>
    static readonly object[] GameRow = { "Id", 1, "GameId", 2, "Rounds", 3, "HomeScore", 4, "AwayScore", 5, "OddsCount", 6, "AHCount", 7, "BigCount", 8,
        "LeagueName", "L", "HomeTeam", "H", "AwayTeam", "A", "StartTime", Stamp, "AvgOdds0", 1.1m, "AvgOdds1", 1.2m, "AvgOdds3", 1.3m,
        "Dis3", 0.3m, "Dis1", 0.1m, "Dis0", 0.2m, "AsiaHandicapValue", 0.25m, "BigBetsValue", 2.5m };

    [Fact]
    public void Games()
    {
        // Both entities are mapped from the same row, and the foreach converts each to
        // OneSoccerGame. Real handicap and total values must not be reported as the null marker.
        foreach (OneSoccerGame g in Values(Mapped(x => new OneSoccerGame().FromDataReader(x), GameRow), Mapped(x => new Game().FromDataReader(x), GameRow)))
            Assert.False(OneSoccerGame.IsAsiaHandicapValueNull(g.AsiaHandicapValue) || OneSoccerGame.IsBigBetsValueNull(g.BigBetsValue));
    }

    [Fact]
    public void NullColumnsTakeFallbacks()
    {
        object[] p = (object[])GameRow.Clone();
        // Replacing every value with its own type makes every column DBNull while keeping its
        // type.
        for (int i = 1; i < p.Length; i += 2) p[i] = p[i].GetType();
        var g = new OneSoccerGame().FromDataReader(Row(p));
        // Null ints and decimals become zero, strings become empty and dates become Jan1982, but
        // BigBetsValue becomes -10000. The Is...Null checks below treat that state as null.
        AssertValues(Values(0, 0, "", Jan1982, 0m, -10000m), g.Id, g.HomeScore, g.LeagueName, g.StartTime, g.Dis3, g.BigBetsValue);
        Assert.True(OneSoccerGame.IsAsiaHandicapValueNull(g.AsiaHandicapValue) && OneSoccerGame.IsBigBetsValueNull(g.BigBetsValue));
        var c = new Company().FromDataReader(Row("CompanyName", typeof(string), "CompanyId CompanyType", typeof(int)));
        // A null CompanyType yields the enum's zero value, which SharedEnumNumbers shows is not a
        // named member.
        AssertValues(Values("", 0, (WinSoccerEnums.CompanyType)0), c.CompanyName, c.CompanyId, c.CompanyType);
        var d = new AsiaHandicapDictionary().FromDataReader(Row("AsiaHandicapText", typeof(string), "AsiaHandicapValue", typeof(decimal)));
        AssertValues(Values("", 0m), d.Text, d.Value);
        var e = new GameEUODispersion().FromDataReader(Row("DispersionId GameId", typeof(int), "Dis3 Dis1 Dis0", typeof(decimal)));
        AssertValues(Values(0, 0, 0m, 0m), e.DispersionId, e.GameId, e.Dis3, e.Dis0);
        var a = new OneSoccerAsiaHandicap().FromDataReader(Row("AsiaHandicapId GameId", typeof(int), "CompanyName AsiaHandicapText", typeof(string),
            "HomeWaterLevel AwayWaterLevel AsiaHandicapValue", typeof(decimal), "UpdateTime", typeof(DateTime), "IsEarliest", typeof(bool)));
        AssertValues(Values(0, 0, "", 0m, 0m, Jan1982, false), a.AsiaHandicapId, a.GameId, a.CompanyName, a.HomeWaterLevel, a.AsiaHandicapValue, a.UpdateTime, a.IsEarliest);
        var f = new SystatForecastResult().FromDataReader(Row("SystatForecastResultId Model3Id Model1Id Model0Id GameId", 1, "R3 R1 R0", 0.5m, "SaveTime", typeof(DateTime)));
        // Unlike the other dates, a null SaveTime here stays DateTime.MinValue rather than
        // Jan1982.
        Assert.Equal(DateTime.MinValue, f.SaveTime);
    }

    [Fact]
    public void League()
    {
        var l = Mapped(x => new OneSoccerLeague().FromDataReader(x), "LeagueId", 4, "LeagueName", "N", "LeagueTagName", "T", "LeagueUrl", "u",
            "StartDate", Jan1982, "EndDate", Stamp, "Memo", "m", "IsPrime", true);
        // The LeagueUrl column is read into Url, which Mapped cannot match by name.
        Assert.Equal("u", l.Url);
    }

    [Fact]
    public void TeamCityRows() { Mapped(x => new TeamCity().FromDataReader(x), "TeamName", "T", "CityName", "C"); }

    [Fact]
    public void LotteryRows()
    {
        var l = Mapped(x => new Lottery().FromDataReader(x), "LotteryNo", "10001", "GameId", 5, "GameSort", 6, "LotteryType", 3, "LotteryTime", Stamp);
        // The int 3 converts to HalfFull, matching the number pinned in SharedEnumNumbers.
        Assert.Equal(WinSoccerEnums.LotteryType.HalfFull, l.LotteryType);
    }

    [Fact]
    public void CompanyRows()
    {
        var c = Mapped(x => new Company().FromDataReader(x), "CompanyName", "B", "CompanyId", 7, "CompanyType", 2);
        Assert.Equal(WinSoccerEnums.CompanyType.AH, c.CompanyType);
    }

    [Fact]
    public void OddsSnapshots()
    {
        Mapped(x => new OneSoccerEUOdd().FromDataReader(x), "OddsId", 1, "GameId", 2, "CompanyName", "B", "Odd3", 1.8m, "Odd1", 3.2m, "Odd0", 4.5m, "UpdateTime", Stamp, "IsInitial", true);
        Mapped(x => new OneSoccerAsiaHandicap().FromDataReader(x), "AsiaHandicapId", 1, "GameId", 2, "CompanyName", "B", "HomeWaterLevel", 0.9m,
            "AwayWaterLevel", 0.95m, "AsiaHandicapText", "半球", "AsiaHandicapValue", 0.5m, "UpdateTime", Stamp, "IsEarliest", true);
        // BigBetsValue is kept here as text, unlike the decimal of the same name on games.
        Mapped(x => new OneSoccerBigBet().FromDataReader(x), "BigBetsId", 1, "GameId", 2, "CompanyName", "B", "HomeWaterLevel", 0.9m,
            "AwayWaterLevel", 0.95m, "BigBetsValue", "2.5/3", "UpdateTime", Stamp, "IsEarliest", true);
    }

    [Fact]
    public void Dictionaries()
    {
        // The columns AsiaHandicapText and AsiaHandicapValue are read into Text and Value, so they
        // are asserted directly.
        var a = new AsiaHandicapDictionary().FromDataReader(Row("AsiaHandicapText", "平手", "AsiaHandicapValue", 0.25m));
        AssertValues(Values("平手", 0.25m), a.Text, a.Value);
        Mapped(x => new EUODispersionDictionary().FromDataReader(x), "Id", 3, "IsHome", true, "MinOdd", 1.1m, "MaxOdd", 1.6m);
    }

    [Fact]
    public void GameStatistics()
    {
        Mapped(x => new GameEUODispersion().FromDataReader(x), "DispersionId", 1, "GameId", 2, "Dis3", 0.1m, "Dis1", 0.2m, "Dis0", 0.3m);
        var t = Mapped(x => new GameEUOddsTrendsTypes().FromDataReader(x), "GameEUOddsTrendsTypesId", 1, "GameId", 2, "TLTCode72", "A", "TLTCode24", "B",
            "TLTCode3", "C", "DTLTCode72", "X", "DTLTCode24", "Y", "DTLTCode3", "Z", "UpdateTime", Stamp);
        // The trend codes join the 72 and 3 columns with a hyphen, leaving out the 24 column: "A"
        // and "C" give "A-C".
        AssertValues(Values("A-C", "X-Z"), t.TrendsLineTypeCode, t.DiffTrendsLineTypeCode);
    }

    [Fact]
    public void Models()
    {
        Mapped(x => new EUOddsModel().FromDataReader(x), "EUOddsModelId", 1, "UpdateTime", Stamp, "EUOddsModelName", "M", "LeagueName", "L", "IsHome", true,
            "MinOdd", 1m, "MaxOdd", 2m, "WinDis3Avg", 3m, "WinDis1Avg", 4m, "WinDis0Avg", 5m, "LoseDis3Avg", 6m, "LoseDis1Avg", 7m, "LoseDis0Avg", 8m);
        var d = Mapped(x => new DispersionModel().FromDataReader(x), "DispersionModelId", 2, "DispersionModelName", "DM", "LeagueName", "L", "UpdateTime", Stamp,
            "ResultType", 1, "MinDis3", 1m, "MaxDis3", 2m, "MinDis1", 3m, "MaxDis1", 4m, "MinDis0", 5m, "MaxDis0", 6m);
        // DispersionModelName is read into ModelName, and ResultType 1 converts to Drawn.
        AssertValues(Values("DM", WinSoccerEnums.GameResult.Drawn), d.ModelName, d.ResultType);
        var s = Mapped(x => new SystatModel().FromDataReader(x), "SystatModelId", 3, "UpdateTime", Stamp, "ModelName", "S", "LeagueName", "L", "CalType", 2, "ResultType", 0,
            "Custom3", 1m, "Custom1", 2m, "Custom0", 3m, "NorDisMin", 4m, "NorDisMax", 5m, "DUDisMin", 6m, "DUDisMax", 7m, "Accuracy", 0.7m);
        AssertValues(Values(WinSoccerEnums.SystatCalType.SingleOddsDis, WinSoccerEnums.GameResult.Upset), s.CalType, s.ResultType);
        Mapped(x => new CompanyRepetitions().FromDataReader(x), "CompanyName", "B", "SystatModelId", 3, "Repetitions", 4);
        var h = Mapped(x => new AHModel().FromDataReader(x), "AHModelId", 5, "UpdateTime", Stamp, "ModelName", "H", "LeagueName", "L", "CompanyName", "B", "ResultType", 3,
            "MinWaterLevel", 1m, "MaxWaterLevel", 2m, "MinPowerValue", 3m, "MaxPowerValue", 4m);
        Assert.Equal(WinSoccerEnums.GameResult.Normal, h.ResultType);
        var win = new List<PowerWaterLevel> { new PowerWaterLevel { GameId = 9, WaterLevelValue = 0.9m, PowerValue = 1.2m } };
        // AHModelId and AsiaHandicapValue are read into AsiaHandicapModelId and AisaHandicapValue.
        // The win list column is a SerializeHelper blob of one PowerWaterLevel.
        var m = Mapped(x => new AsiaHandicapModel().FromDataReader(x), "AHModelId", 6, "UpdateTime", Stamp, "ModelName", "A", "LeagueName", "L", "CompanyName", "B",
            "AsiaHandicapValue", 0.25m, "ResultType", -1, "WinCupPowerWaterLevelListObj", SerializeHelper.Serialize(win),
            "LoseCupPowerWaterLevelListObj", new byte[] { 1 }, "TotalWinPowerValues", 7, "TotalLosePowerValues", 8);
        var w = m.WinCupPowerWaterLevelList[0];
        // ResultType -1 gives NotStarted, and the win list comes back with its one element's
        // values intact. The one-byte lose blob is expected to yield an empty list rather than
        // throw.
        AssertValues(Values(6, 0.25m, WinSoccerEnums.GameResult.NotStarted, 1, 9, 0.9m, 1.2m, 0), m.AsiaHandicapModelId, m.AisaHandicapValue, m.ResultType,
            m.WinCupPowerWaterLevelList.Count, w.GameId, w.WaterLevelValue, w.PowerValue, m.LoseCupPowerWaterLevelList.Count);
    }

    [Fact]
    public void Forecasts()
    {
        var e = Mapped(x => new EUOddsForecastResult().FromDataReader(x), "EUOddsModelId", 1, "EUOddsForecastResultId", 2, "GameId", 3, "ResultHome", 2, "ResultAway", typeof(int), "SaveTime", Stamp);
        // A null ResultAway falls back to -1, not 0.
        Assert.Equal(-1, e.ResultAway);
        Mapped(x => new AHForecastResult().FromDataReader(x), "AHForecastResultId", 1, "WinModelId", 2, "LoseModelId", 3, "GameId", 4, "ResultWin", "W", "ResultLose", "L", "SaveTime", Stamp, "CompanyName", "B");
        var s = Mapped(x => new SystatForecastResult().FromDataReader(x), "SystatForecastResultId", 1, "Model3Id", 2, "Model1Id", 3, "Model0Id", 4, "GameId", 5, "R3", 0.5m, "R1", 0.3m, "R0", 0.2m, "SaveTime", Stamp);
        // The R3, R1 and R0 columns are read into Result3, Result1 and Result0.
        AssertValues(Values(0.5m, 0.3m, 0.2m), s.Result3, s.Result1, s.Result0);
        Mapped(x => new BigBetsForecast().FromDataReader(x), "BigBetsForecastId", 1, "GameId", 2, "HomeBigPr", 0.1m, "AwayBigPr", 0.2m, "HHBigPr", 0.3m, "AABigPr", 0.4m,
            "HomeAttRisePr", 0.5m, "HomeDefRisePr", 0.6m, "AwayAttRisePr", 0.7m, "AwayDefRisePr", 0.8m, "UpdateTime", Stamp);
        Mapped(x => new EUOddsTrendsTypeForecast().FromDataReader(x), "EUOddsTrendsTypeForecastId", 1, "GameId", 2, "HomeWinPr", 0.5m, "DrawPr", 0.3m, "AwayWinPr", 0.2m,
            "IsDiffType", true, "UpdateTime", Stamp, "SameCodeCount", 12);
    }

    [Fact]
    public void FeatureTeamRows()
    {
        var f = Mapped(x => new FeatureTeam().FromDataReader(x), "FeatureTeamsId", 1, "LeagueName", "L", "TrendsNums", 5, "TeamName", "T", "StartTime", Jan1982, "EndTime", Stamp,
            "UpdateTime", Stamp, "FeatureGameResultType", "HomeWin", "FeatureGameResultReferType", 2);
        // FeatureTeamsId is read into FeatureTeamId. The result type column is parsed from its
        // name "HomeWin", while the refer type converts from the int 2 to BigBets.
        AssertValues(Values(1, WinSoccerEnums.GameResultType.HomeWin, WinSoccerEnums.GameResultReferType.BigBets), f.FeatureTeamId, f.FeatureGameResultType, f.FeatureGameResultReferType);
    }

    [Fact]
    public void MembershipAndBilling()
    {
        var m = Mapped(x => new Member().FromDataReader(x), "MemberId", 1, "MemberName", "n", "Password", "p", "RealName", "r", "QQ", "q", "Email", "e",
            "RegisterIp", "i", "LastLoginIp", "j", "Session", "s", "RegisterTime", Jan1982, "LastLoginTime", Stamp, "LastPaidTime", Stamp, "ExpireTime", typeof(DateTime));
        // A null ExpireTime takes its own fixed fallback date, not Jan1982.
        Assert.Equal(new DateTime(1982, 5, 24), m.ExpireTime);
        Mapped(x => new MemberInvite().FromDataReader(x), "MemberInviteId", 1, "MemberId", 2, "ParentMemberId", 3, "InviteType", 4, "IsPresented", true, "PresentTime", Stamp);
        Mapped(x => new RechargeCode().FromDataReader(x), "RechargeCodeId", 1, "Description", "d", "Code", Guid.NewGuid(), "RenewalsPoints", 30, "IsCharged", true,
            "ChargedMemberId", 2, "ChargedTime", Stamp);
    }

    [Fact]
    public void SystemLogRows()
    {
        Mapped(x => new SystemLog().FromDataReader(x), "LogId", 1, "MemberId", 2, "LogType", "t", "LogDetails", "d", "ClientIp", "1.2.3.4", "ClientDevice", "pc", "LogTime", Stamp);
    }

    [Fact]
    public void SerializeHelperRoundTrip()
    {
        // A list survives Serialize and Deserialize, and null or empty input on either side gives
        // null instead of throwing.
        Assert.Equal(new[] { "a", "b" }, (List<string>)SerializeHelper.Deserialize(SerializeHelper.Serialize(new List<string> { "a", "b" })));
        Assert.Null(SerializeHelper.Serialize(null));
        Assert.Null(SerializeHelper.Deserialize(null));
        Assert.Null(SerializeHelper.Deserialize(new byte[0]));
    }

    /// <summary>
    /// A fresh Guid name in the temp folder keeps parallel or repeated runs from sharing a file.
    /// </summary>
    static string Tmp() { return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wsqc"); }

    [Fact]
    public void QueryConditionFile()
    {
        var q = new QueryCondition { Leagues = "英超", StartTime = Stamp, EndTime = Stamp.AddDays(1) };
        q.EUOCompanyList.Add("B"); q.FavorGameIdList.Add(9); q.FavorTeamList.Add("T");
        string f = Tmp();
        q.SaveToFile(f);
        // Loading into a new instance must restore the scalar fields and the first entry of each
        // of the three lists.
        var r = new QueryCondition(); r.LoadFromFile(f);
        File.Delete(f);
        AssertValues(Values("英超", Stamp, Stamp.AddDays(1), "B", 9, "T"), r.Leagues, r.StartTime, r.EndTime, r.EUOCompanyList[0], r.FavorGameIdList[0], r.FavorTeamList[0]);
    }

    [Fact]
    public void QueryConditionRefusesOtherTypes()
    {
        string f = Tmp();
        // The file holds a valid BinaryFormatter graph of another type, so the failure comes from
        // the type check, not from corrupt bytes.
        using (var fs = File.Create(f)) new BinaryFormatter().Serialize(fs, new Uri("http://x/"));
        Assert.Throws<SerializationException>(() => new QueryCondition().LoadFromFile(f));
        File.Delete(f);
    }

    static void AssertEnum(Type t, string spec)
    {
        // The spec is space-separated Name=value pairs. For "EUOdds=1 AH=2 Big=3" the enum must
        // have exactly three names, and AH must parse to 2.
        string[] p = spec.Split(' ');
        // Comparing the name count catches members added without updating the spec.
        Assert.Equal(p.Length, Enum.GetNames(t).Length);
        foreach (string s in p)
            Assert.Equal(int.Parse(s.Split('=')[1]), (int)Enum.Parse(t, s.Split('=')[0]));
    }

    [Fact]
    public void SharedEnumNumbers()
    {
        AssertEnum(typeof(WinSoccerEnums.SystatCalType), "CustomParam=0 AvgOddsDis=1 SingleOddsDis=2");
        AssertEnum(typeof(WinSoccerEnums.GameResultReferType), "GeneralScore=0 AsiaHandicap=1 BigBets=2");
        AssertEnum(typeof(WinSoccerEnums.GameResult), "Normal=3 Drawn=1 Upset=0 NotStarted=-1 All=100");
        AssertEnum(typeof(WinSoccerEnums.GameResultType), "Win=0 Lose=1 HomeWin=2 AwayWin=3 HomeLose=4 AwayLose=5 WinDraw=6 LoseDraw=7 HomeWinDraw=8 AwayWinDraw=9 HomeLoseDraw=10 AwayLoseDraw=11");
        AssertEnum(typeof(WinSoccerEnums.LotteryType), "WinLose=4 HalfFull=3 Goal=5 Single=6");
        AssertEnum(typeof(WinSoccerEnums.CompanyType), "EUOdds=1 AH=2 Big=3");
    }
}
