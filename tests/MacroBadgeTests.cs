/*
 * Uses the built macro map to test two badges. A cost badge sets its sprites' depth after one
 * frame and shows a tip when pressed. With area medals, one click flies every medal of the area
 * and credits their rewards once, at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MacroBadgeTests
{
    [Fact]
    public void ACostBadgeDrawsByItsPositionAndPressingItShowsItsTip()
    {
        // The map with area 1 owned; the using disposes the returned server at the end.
        using (MacroMap.Build(1))
        {
            GameObject parent = new GameObject("Area");
            parent.transform.localPosition = new Vector3(0, -100, 0);
            GameObject badge = Scene.Add<UISprite>(parent, "Cost").gameObject;
            badge.transform.localPosition = new Vector3(0, 20, 0);
            Scene.Add<UISprite>(badge, "Coin");
            CostSprite cost = badge.AddComponent<CostSprite>();
            Engine.Step(1f / 30);
            // The cost sprite and its coin child end at the same depth, 4176, after one frame.
            Assert.All(badge.GetComponentsInChildren<UISprite>(), sprite => Assert.Equal(4176, sprite.depth));

            cost.OnPress(true);
            Engine.Run(0.3f);
            Assert.Equal("Tuto_52", GameObject.Find("CostPastilleRoot").GetComponentInChildren<UILabel>().text);

            // With the scene reset, pressing a fresh cost badge shows no tip.
            Engine.Reset();
            new GameObject("Area").AddComponent<CostSprite>().OnPress(true);
            Engine.Run(0.3f);
            Assert.Null(GameObject.Find("CostPastilleRoot"));
        }
    }

    [Fact]
    public void OneClickFliesEveryMedalOfTheAreaThenAddsTheirXpAndMedalsOnce()
    {
        using (MacroMap.Build(1))
        {
            AreaBehavior area = MacroLevelCommon.Instance.Areas[0];
            GameTools.Player.Xp = 0;
            DebriefMedal[] medals = Enumerable.Range(1, 3).Select(i =>
            {
                DebriefMedal medal = Scene.Add<DebriefMedal>(area.gameObject, "Medal" + i);
                medal.Area = area;
                medal.XpWon = 10 * i;
                medal.MedalsWon = i;
                medal.AnimationStart = medal.gameObject.AddComponent<SpriteAnimable>();
                medal.AnimationStart.Loop = true;
                medal.AnimationEnd = medal.gameObject.AddComponent<SpriteAnimable>();
                medal.AnimationEnd.Duration = 0.5f;
                medal.AnimationEnd.enabled = false;
                return medal;
            }).ToArray();

            // Two clicks start one flight of the whole area; the third medal is never clicked but
            // flies too.
            medals[0].SendMessage("OnClick");
            medals[2].SendMessage("OnClick");
            Engine.Run(0.45f);
            Assert.All(medals, medal => Assert.True(medal.AnimationEnd.enabled));
            Assert.False(medals[0].AnimationStart.enabled);
            // While the end animations play, no XP has been added yet.
            Assert.Equal(0, GameTools.Player.Xp);

            Engine.Run(1.5f);
            // XP goes from 0 to 10 + 20 + 30 = 60, added once despite two clicks. Money goes from
            // Bob's 60 to 66, adding the medals 1 + 2 + 3.
            Assert.Equal(60, GameTools.Player.Xp);
            Assert.Equal(66, GameTools.Player.Money);
            // Each medal object is destroyed, so Unity's overloaded == reports it equal to null.
            Assert.All(medals, medal => Assert.True(medal == null));
        }
    }
}
