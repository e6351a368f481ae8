using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The new-player guide (runner, overlay, tutorial level) and the reward card game.</summary>
public class GuideTests
{
    /// <summary>What the App scene leaves behind: the save (DataManager) and the config tables.</summary>
    private static DataManager SaveAndConfig()
    {
        var go = Scene.Obj("GameConfig");
        go.SetActive(false);
        go.AddComponent<GameInfo>();
        go.AddComponent<GameConfig>();
        for (int i = 0; i < 3; i++) go.AddComponent<AudioSource>();
        var data = Scene.Add<DataManager>("GameConfig/SaveData");
        go.SetActive(true);
        Scene.Add<CFGMananger>("CFGMananger").SetWCFGDataAsset(Resources.Load<WCFGDataAsset>("DataConfig"));
        Scene.Add<StatisticsMgr>("StatisticsMgr");
        return data;
    }

    /// <summary>TipsMgr with its canvas and bottom-tip prefabs (main/img/txt).</summary>
    private static void Tips()
    {
        Scene.Obj("prefabs").SetActive(false);
        Scene.Add<Canvas>("prefabs/TipsCanvas");
        Scene.Add<CanvasGroup>("prefabs/TipsFc/main");
        Scene.Add<Image>("prefabs/TipsFc/main/img");
        Scene.Add<Text>("prefabs/TipsFc/main/img/txt");
        var fc = Scene.Add<TipsFcService>("prefabs/TipsFc").gameObject;
        Scene.Add<TipsMgr>("TipsMgr", t => { t.tipsCanvasPref = Scene.Obj("prefabs/TipsCanvas"); t.tipsFcPref = fc; });
    }

    private static string Log(Action act)
    {
        var was = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { act(); } finally { Console.SetOut(was); }
        return w.ToString();
    }

    // ---- reward card game (scene "RewardGame") ----

    /// <summary>Two cards (type 0 ×5, type 1 ×3) with their buttons, one reward slot, the two bottom buttons.</summary>
    private static RewardGameTC RewardGame()
    {
        var root = Scene.Obj("RewardGame");
        root.SetActive(false);
        var pai = Scene.Add<RewardGamePaiControl>("RewardGame/Pai");
        for (int i = 0; i < 2; i++)
        {
            var card = "RewardGame/Pai/card" + i;
            var p = Scene.Add<RewardGamePocker>(card, c =>
            {
                c.img_Icon = Scene.Add<Image>(card + "/icon");
                c.txt_Count = Scene.Add<Text>(card + "/count", t => t.text = i == 0 ? "5" : "3");
                c.img_Lock = Scene.Add<Image>(card + "/lock");
                c.img_Unlock = Scene.Add<Image>(card + "/unlock");
                c.rewardType = i;
                c.pockerIndex = i;
            });
            Scene.Add<Button>(card).onClick.AddListener(p.Z_BtnClick_CLickPai);
            pai.pockers.Add(p);
        }
        var rewards = Scene.Add<RewardGameRewardInfoControl>("RewardGame/Rewards", r => r.sprite_Icons = new[] { new Sprite { name = "gold" }, new Sprite { name = "gem" } });
        rewards.rewardItems.Add(Scene.Add<RewardGameRewardItem>("RewardGame/Rewards/slot0", s =>
        {
            s.img_Icon = Scene.Add<Image>("RewardGame/Rewards/slot0/icon");
            s.txt_Count = Scene.Add<Text>("RewardGame/Rewards/slot0/count");
        }));
        var btns = Scene.Add<RewardGameBtns>("RewardGame/Btns", b =>
        {
            b.btn_GetLiang = Scene.Add<Button>("RewardGame/Btns/liang");
            b.btn_GetAn = Scene.Add<Button>("RewardGame/Btns/an");
        });
        var tc = Scene.Add<RewardGameTC>("RewardGame", t => { t.paiControl = pai; t.rewardControl = rewards; t.btnControl = btns; });
        root.SetActive(true);
        Scene.Frames();
        return tc;
    }

    [Fact]
    public void RewardRoundStartsWithTheCityMultiplierAndClickableCards()
    {
        Scene.Reset("RewardGame");
        SaveAndConfig().localSaveStruct.HallDataAsset.AlreadyUnlockCitysIDs.Add(2);
        var tc = RewardGame();
        Assert.Equal(1.2f, tc.nowLevelBet);
        Assert.All(tc.paiControl.pockers, p => Assert.True(p.isCanClick));
        Assert.Equal(RewardGamePocker.DisPlayState.Back, tc.paiControl.pockers[0].disPlayState);
        Assert.False(Scene.Obj("RewardGame/Rewards/slot0").activeSelf);
        Assert.False(Scene.Obj("RewardGame/Btns/liang").activeSelf);
        Assert.True(Scene.Obj("RewardGame/Btns/an").activeSelf);
    }

    [Fact]
    public void FlippedCardPaysItsRewardIntoAFreeSlot()
    {
        Scene.Reset("RewardGame");
        SaveAndConfig();
        var tc = RewardGame();
        var card = tc.paiControl.pockers[1];
        Assert.True(EngineLoop.Click("RewardGame/Pai/card1"));
        Assert.All(tc.paiControl.pockers, p => Assert.False(p.isCanClick));
        EngineLoop.Run(0.3f);
        Assert.False(Scene.Obj("RewardGame/Rewards/slot0").activeSelf);
        EngineLoop.Run(0.2f);
        Assert.Equal(Vector3.zero, card.img_Unlock.transform.eulerAngles);
        var slot = tc.rewardControl.rewardItems[0];
        Assert.Equal("gem", slot.img_Icon.sprite.name);
        EngineLoop.Run(1.1f);
        Assert.Equal("3", slot.txt_Count.text);
        var (ids, counts) = tc.rewardControl.GetGameReward();
        Assert.Equal(new[] { 1 }, ids);
        Assert.Equal(new[] { 3 }, counts);

        // A second click does nothing; another reward type finds no free slot and is only logged.
        EngineLoop.Click("RewardGame/Pai/card0");
        Assert.Equal(RewardGamePocker.DisPlayState.Back, tc.paiControl.pockers[0].disPlayState);
        Assert.Contains("奖励生成有问题", Log(() => tc.rewardControl.GetReward(0, 5)));
        tc.rewardControl.GetReward(1, 2);
        Assert.Equal(5, slot.totalCount);
    }

    [Fact]
    public void RewardButtonsHideTheGetButtonOrTipThatTheGameIsNotFinished()
    {
        Scene.Reset("RewardGame");
        SaveAndConfig();
        Tips();
        RewardGame();
        Assert.True(EngineLoop.Click("RewardGame/Btns/an"));
        EngineLoop.Run(1.2f);
        Assert.Equal(TipsInfo.gameNotFinish, GameObject.Find("TipsFc(Clone)/main/img/txt").GetComponent<Text>().text);

        EngineLoop.Click("RewardGame/Pai/card0");
        EngineLoop.Run(0.5f);
        Assert.True(Scene.Obj("RewardGame/Btns/liang").activeSelf);
        Assert.Contains("打开领取弹窗", Log(() => EngineLoop.Click("RewardGame/Btns/liang")));
        Assert.False(Scene.Obj("RewardGame/Btns/liang").activeSelf);
        Assert.True(Scene.Obj("RewardGame/Btns/an").activeSelf);
    }
}
