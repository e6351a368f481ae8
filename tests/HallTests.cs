using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The hall (issue 4) and its city map (issue 5).</summary>
public class HallTests
{
    private static AudioSource Music => GameConfig.Instance.GetComponents<AudioSource>()[0];

    // ---------- issue 4: the hall ----------

    [Fact]
    public void HallStartsOnTheSavedPageAndSwitchingAreaSavesIt()
    {
        var hall = HallScene.Build(save: d => d.localSaveStruct.HallDataAsset.HallRoomCurPage = HallRoomCurPage.ChooseArea);
        Assert.Empty(EngineLoop.Exceptions);
        Assert.Equal(1, hall._chooseAreaCanvas.sortingOrder);
        Assert.Equal(19, hall._ChooseLevelsService.GetLevelMoudleServices.Count);
        Scene.Frames(2);
        Assert.True(Music.isPlaying);
        Assert.Equal("BGM_" + LevelNameDic.LevleNameDictionary[-1], Music.clip.name);

        Assert.True(EngineLoop.Click(hall._btn_EnterEconomicArea.gameObject));
        Assert.False(hall._btn_EnterChooseArea.interactable);
        EngineLoop.Run(0.6f);
        Assert.Equal(HallRoomCurPage.EconomicArea, hall._HallData.HallRoomCurPage);
        Assert.Equal(1, hall._economicAreaCanvas.sortingOrder);
        Assert.True(hall._btn_EnterChooseArea.interactable);
        Assert.True(EngineLoop.Click(hall._btn_EnterChooseArea.gameObject));
        EngineLoop.Run(0.6f);
        Assert.Equal(HallRoomCurPage.ChooseArea, HallScene.Save.localSaveStruct.HallDataAsset.HallRoomCurPage);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
