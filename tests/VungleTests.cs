/*
 * Checks the shop's rewarded-video button against the Vungle test hooks. A watched ad pays a
 * random amount once and counts the money label up to it. Without an ad, the video tab's collider
 * is disabled until one becomes available. AddVideoButton resets Vungle and PieceDrop, then builds
 * the account labels, tab and light objects the button reads and steps one frame.
 */
using UnityEngine;
using Xunit;

public class VungleTests
{
    // The shop's video button with Bob's account labels (60 money, 0 prisms) beside it.
    private static VunglePlayVideo AddVideoButton()
    {
        Vungle.Reset();
        MenuDisableOtherTask.PieceDrop = 0;
        GameObject account = new GameObject("Account");
        VunglePlayVideo video = Scene.Add<VunglePlayVideo>(account, "Video");
        video.gameObject.AddComponent<Collider>();
        // MoneyAmoung (10, 20) bounds the reward; the test expects 10 to 19, so the upper bound is
        // excluded.
        video.MoneyAmoung = new Vector2(10, 20);
        video.ShopRoot = account.AddComponent<ShopRootUI>();
        video.VungleButton = Scene.Add<ShopCategoryButton>(account, "VideoTab");
        video.VungleButton.gameObject.AddComponent<Collider>();
        video.SoftCurrencyLabel = Scene.Add<UILabel>(account, "Soft");
        video.SoftCurrencyLabel.text = "60";
        video.HardCurrencyLabel = Scene.Add<UILabel>(account, "Hard");
        video.HardCurrencyLabel.text = "0";
        foreach (string type in new[] { "Weak", "Strong" })
        {
            Scene.Add<TweenScale>(account, type + "Light").enabled = false;
            Scene.Child(account, type + "Title");
        }
        Engine.Step(1f / 30);
        return video;
    }

    [Fact]
    public void AWatchedAdPaysARandomAmountOnceAndCountsTheLabelUp()
    {
        using (MacroMap.Build(1))
        {
            VunglePlayVideo video = AddVideoButton();
            Vungle.AdAvailable = true;
            // A second instance is made and destroyed before the click, and payment is still
            // expected exactly once.
            Object.Destroy(Object.Instantiate(video.gameObject));
            Engine.Step(1f / 30);

            video.ClickEvent();
            Assert.Equal(1, Vungle.AdsPlayed);
            Assert.Contains("Analytics: WatchAdVIdeo", UnityEngine.Debug.Lines);
            // Two full watch reports still pay only once; the amount added to Money is also stored
            // in PieceDrop.
            Vungle.Watch(29.8, 30);
            Vungle.Watch(29.8, 30);
            Engine.Run(0.2f);

            int won = GameTools.Player.Money - 60;
            Assert.InRange(won, 10, 19);
            Assert.Equal(won, MenuDisableOtherTask.PieceDrop);
            // The soft label starts unchanged and then counts up over about three seconds to the
            // new money total.
            Assert.Equal("60", video.SoftCurrencyLabel.text);
            Engine.Run(1f);
            Assert.NotEqual("60", video.SoftCurrencyLabel.text);
            Engine.Run(2f);
            Assert.Equal(GameTools.Player.Money.ToString(), video.SoftCurrencyLabel.text);
            Assert.Equal("0", video.HardCurrencyLabel.text);

            video.ClickEvent();
            // Watching 15 of 30 seconds pays nothing, so money stays at 60 plus the first reward.
            Vungle.Watch(15, 30);
            Engine.Run(0.2f);
            Assert.Equal(60 + won, GameTools.Player.Money);
        }
    }

    [Fact]
    public void WithoutAnAdTheVideoTabIsDisabledUntilOneIsAvailable()
    {
        using (MacroMap.Build(1))
        {
            VunglePlayVideo video = AddVideoButton();

            video.ClickEvent();
            Assert.Contains("Vungle not available", UnityEngine.Debug.Lines);
            Assert.Equal(0, Vungle.AdsPlayed);
            // A failed click disables only the tab's collider, which comes back within 1.1 s after
            // an ad becomes available.
            Assert.False(video.VungleButton.collider.enabled);
            Assert.True(video.collider.enabled);

            Vungle.AdAvailable = true;
            Engine.Run(1.1f);
            Assert.True(video.VungleButton.collider.enabled);
        }
    }
}
