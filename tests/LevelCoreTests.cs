using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelCoreTests
{
    [Fact]
    public void LevelStartLoadsCommonResReadsSaveAndInitsManagers()
    {
        var level = LevelScene.Build("NMG");
        bool ran = false;
        level.AddLevelCommomHandel(() => ran = true);
        var items = LevelScene.Items("Task0", 2);
        var task = LevelScene.Task<AT_TaskBase>("Task0", 0, null, items);
        LevelScene.Data.BaseIDGetLevelData(2).SouvenirIsGet[1] = true;
        Assert.False(ran);
        LevelScene.Load();
        Assert.True(ran);
        Assert.Equal(2, level.levelID);
        Assert.True(level.BaseIDGetAchieveIsComplete(1));
        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal("clip_bg", GameObject.Find("GameConfig").GetComponents<AudioSource>()[0].clip?.name);
    }
}
