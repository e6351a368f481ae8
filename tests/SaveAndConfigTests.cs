using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveAndConfigTests
{
    [Fact]
    public void SaveIsWrittenOnPauseAndQuitAndReadByTheNextRun()
    {
        Scene.Reset();
        var data = Scene.Save(false);
        Assert.True(data.isNewPhone);
        data.localSaveStruct.PlayerDataAsset.GoldCount = 250;
        data.BaseIDGetLevelData(3).SouvenirIsGet[2] = true;
        Singleton<HallTimeService>.Instance.SetStartTime(1700000000);
        // Pausing with true writes the save, and a Reset that keeps the save stands for the next
        // run reading it back.
        EngineLoop.Pause(true);

        Scene.Reset(keepSave: true);
        var again = Scene.Save(false);
        Assert.False(again.isNewPhone);
        Assert.Equal(250, again.localSaveStruct.PlayerDataAsset.GoldCount);
        Assert.True(again.BaseIDGetLevelData(3).SouvenirIsGet[2]);
        Assert.Equal(1700000000, again.localSaveStruct.PlayerBasicDataAsset.Time);

        again.localSaveStruct.PlayerDataAsset.GoldCount = 7;
        // Resuming does not write, so the 7 set above is lost and the stored 250 comes back.
        EngineLoop.Pause(false);
        Scene.Reset(keepSave: true);
        Assert.Equal(250, Scene.Save(false).localSaveStruct.PlayerDataAsset.GoldCount);

        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.GoldCount = 9;
        // Quitting writes what the live DataManager holds, so 9 survives into the next run.
        Application.Quit();
        Scene.Reset(keepSave: true);
        Assert.Equal(9, Scene.Save(false).localSaveStruct.PlayerDataAsset.GoldCount);
    }

    [Fact]
    public void BrokenOrEmptySaveStartsAFreshOne()
    {
        Scene.Reset();
        // A value that does not parse is treated like no save: fresh data, zero gold and one level
        // entry per city.
        UserFileData.GetInstance().SetStringForKey("LocalSaveStruct", "{not json");
        var data = Scene.Save(false);
        Assert.True(data.isNewPhone);
        Assert.Equal(0, data.localSaveStruct.PlayerDataAsset.GoldCount);
        Assert.Equal(LevelDataAsset.CityCount, data.localSaveStruct.LevelDataAsset._AllLevelDatas.Count);

        // An empty string also yields a struct with every asset created, and a struct written by
        // GetDataJson loads back with its values.
        data.InitAndSetAllGameData("");
        Assert.NotNull(data.localSaveStruct.WareHourseDataAsset);
        data.InitAndSetAllGameData(data.GetDataJson(new LocalSaveStruct { PlayerDataAsset = new PlayerDataAsset { GoldCount = 5 } }));
        Assert.Equal(5, data.localSaveStruct.PlayerDataAsset.GoldCount);
    }

    [Fact]
    public void ConfigTablesAreServedByType()
    {
        Scene.Reset();
        var cfg = Scene.Tables();
        Assert.NotEmpty(cfg.GetGameCFG<CityCFGDataAsset>()._cityCfgs);
        Assert.NotEmpty(cfg.GetGameCFG<WareHourseCFGDataAsset>()._wareHourseCfgs);
        Assert.NotEmpty(cfg.GetGameCFG<SignInCFGDataAsset>().turnInfo);
        var level = cfg.CFG.levelInfo.levels[0];
        Assert.Same(level, cfg.GetLevelInfo(level.levelID));
        Assert.Null(cfg.GetLevelInfo(-99));
        Assert.Equal(-1, cfg.CFG.JudgeIsExitLevelInfo(-99));

        var other = ScriptableObject.CreateInstance<WCFGDataAsset>();
        cfg.SetWCFGDataAsset(other);
        // Even after the call, CFG is not the instance passed in.
        Assert.NotSame(other, cfg.CFG);
    }

    [Fact]
    public void ConfigFallbacks()
    {
        Scene.Reset();
        var data = Scene.Save(false);
        var cfg = Scene.Tables();
        // Fallbacks: the incentive multiple is 1.0, a turn past the last gives the last row, and
        // an unknown specialty id gives the first row.
        Assert.Equal(1.0f, cfg.GetGameCFG<CityCFGDataAsset>().GetIncentiveGameMultiple());
        var signIn = cfg.GetGameCFG<SignInCFGDataAsset>();
        Assert.Same(signIn.turnInfo[signIn.turnInfo.Count - 1], signIn.GetTurnInfo(999));
        var special = cfg.GetGameCFG<SpecialtyCFGDataAsset>();
        Assert.Same(special._SpecialtyCfgs[0], special.GetSpeicialtyInfo(-5));
    }

    [Fact]
    public void WarehouseAddsDeductsAndReturnsOverflow()
    {
        Scene.Reset();
        Scene.Save(false);
        var cfg = Scene.Tables();
        var ware = new WareHourseDataAsset();
        ware.ADDItemsSingle(5, 10);
        ware.ADDItemsSingle(2, 4);
        ware.ADDItemsSingle(5, 1);
        Assert.Equal(11, ware.GetItemCount(5));
        Assert.Equal(15, ware.WarehourseUseCount());
        // Each id is listed once, in ascending order, though 5 was added first.
        Assert.Equal(new List<int> { 2, 5 }, ware.CurObtainWoodsID);

        Assert.False(ware.IsareEnoughItems(2, 6, out int missing));
        // missing is the shortfall: 6 asked, 4 held, so 2.
        Assert.Equal(2, missing);
        Assert.True(ware.IsSufficientInventory(new List<int> { 5, 2 }, new List<int> { 11, 4 }));

        ware.DeductItemsSingle(2, 4);
        Assert.False(ware.DetermineIsHaveItem(2));
        // Id 9 is not held; only item 5 drops, from 11 to 10.
        ware.DeductItems(new List<int> { 5, 9 }, new List<int> { 1, 1 });
        Assert.Equal(10, ware.GetItemCount(5));

        int free = ware.WarehourseRemainingCount;
        // Intake fills the free space and hands back the rest: asking for free + 6 of item 7
        // stores free and returns 6.
        ware.ReceiptInspection(new List<int> { 7 }, new List<int> { free + 6 }, out var back, out var counts);
        Assert.Equal(0, ware.WarehourseRemainingCount);
        Assert.Equal(new List<int> { 7 }, back);
        Assert.Equal(new List<int> { 6 }, counts);

        // Removes the whole stack and reports its size.
        ware.DeductItemsSingleAllCount(7, out int all);
        Assert.Equal(free, all);
        Assert.False(ware.DetermineIsHaveItem(7));
    }

    [Fact]
    public void ForcedIntakeStopsAtTheLevelsCap()
    {
        Scene.Reset();
        Scene.Save(false);
        var cfg = Scene.Tables();
        int cap = cfg.GetGameCFG<WareHourseCFGDataAsset>()._wareHourseCfgs[0]._numberOfStuffed;
        var ware = new WareHourseDataAsset();
        // cap - 1 of item 1 leaves room for one of item 3, so the other 4 come back; the cap is
        // the first warehouse row's _numberOfStuffed.
        ware.ForciblyStuffIn(new List<int> { 1, 3 }, new List<int> { cap - 1, 5 }, out var back, out var counts);
        Assert.Equal(cap, ware.WarehourseUseCount());
        Assert.Equal(new List<int> { 3 }, back);
        Assert.Equal(new List<int> { 4 }, counts);
    }

    private static void SceneManagerLoad(string name)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
        Scene.Frames();
    }
}
