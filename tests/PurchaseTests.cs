/*
 * Runs every in-app purchase button through UnityPurchasing and checks what each grants. With no
 * queued answer, each purchase is declined. UnityPurchasing.AnswerNext queues a transaction id for
 * the next purchase. Ids beginning with GPA grant the item and keep it across a restart, a FAKE id
 * opens the hacked-purchase panel instead, and a duplicate-transaction failure still grants.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using GUI = Reactor.GUI;

namespace Reactor.Tests
{
    public class PurchaseTests
    {
        [Fact]
        public void EveryPurchaseReachesTheStoreAndIsAnsweredUnpaid()
        {
            Game.New();
            Assert.True(Game.Printed("store ready 12 products"));
            Game.Run("click Purchaser.Buy_MapPurchase 2", "click Purchaser.Buy_BonusWithoutReset", "click Purchaser.Buy_RemoveBanner",
                "click Purchaser.Buy_SpecialMap", "click Purchaser.Buy_ResearchPoints", "click GUI.RestorePurchases");
            // Five of the six buttons are purchases and each is declined with PaymentDeclined,
            // while restore logs a line of its own.
            Assert.Equal(5, Engine.Log.Count(line => line.EndsWith("unpaid: PaymentDeclined")));
            Assert.True(Game.Printed("restore: nothing to restore"));
            // A declined purchase changes nothing: all nine areas stay locked, no offer is
            // counted, the banner stays on and no research points arrive.
            Assert.Equal(new int[9], MapUnlockSystem.Instance.unlockedAreas);
            Assert.Equal(0, GameData.data.offersInt);
            Assert.True(GameData.data.bannerShow);
            Assert.Equal(0, StatsManager.Instance.researchPoints);
        }

        [Fact]
        public void PaidPurchasesUnlockWhatTheyBuyAndKeepIt()
        {
            Game.New();
            UnityPurchasing.AnswerNext("GPA.1");
            // Map purchase 2 hides the unlock animation panel and adds tile (0,10) to the map.
            Game.Run("click Purchaser.Buy_MapPurchase 2");
            Assert.True(Game.Printed("trigger unlockAreaPanelAnim Hide"));
            Assert.Contains(new Vector2(0, 10), Grid.Instance.map);

            UnityPurchasing.AnswerNext("GPA.2");
            Game.Run("click Purchaser.Buy_SpecialMap");
            Assert.True(Game.Printed("trigger specialMPanelAnim Hide"));
            Assert.Contains(new Vector2(21, 0), Grid.Instance.map);

            UnityPurchasing.AnswerNext("GPA.3");
            Game.Run("click Purchaser.Buy_ResearchPoints");
            // The granted research points equal resPointsIAP, which the HUD shows as 1.00k.
            Assert.Equal(ResearchGUI.Instance.resPointsIAP, StatsManager.Instance.researchPoints);
            Assert.Equal("1.00k", GUI.Instance.researchText.text);

            UnityPurchasing.AnswerNext("GPA.4");
            Game.Run("click Purchaser.Buy_BonusWithoutReset");
            Assert.Equal(1, GameData.data.offersInt);

            // After the removal purchase and a round trip through the more panel, the last banner
            // line logged must report the banner hidden.
            Game.Run("wait 11", "click GUI.HelpPanel", "wait 1");
            UnityPurchasing.AnswerNext("GPA.5");
            Game.Run("click Purchaser.Buy_RemoveBanner", "click GUI.MorePanel", "click GUI.MorePanel", "wait 1");
            Assert.Equal("banner hidden", Engine.Log.Last(line => line.StartsWith("banner ")));

            Game.Restart();
            Assert.Contains(new Vector2(0, 10), Grid.Instance.map);
            Assert.Contains(new Vector2(21, 0), Grid.Instance.map);
            // The restart keeps both map tiles, the bought-map flag at index 2, the banner
            // switched off and the single offer.
            Assert.Equal(1, Purchaser.Instance.purchasedMaps[2]);
            Assert.False(GameData.data.bannerShow);
            Assert.Equal(1, GameData.data.offersInt);
        }

        [Fact]
        public void ATransactionNotFromTheStoreShowsTheHackedPanelAndUnlocksNothing()
        {
            Game.New();
            UnityPurchasing.AnswerNext("FAKE.1");
            Game.Run("click Purchaser.Buy_MapPurchase 0");
            Assert.True(HackedIAPPanel.Instance.hackedPanel.activeSelf);
            // The FAKE id leaves area 0 at 0, and closing the panel deactivates it.
            Assert.Equal(0, MapUnlockSystem.Instance.unlockedAreas[0]);
            Game.Run("click HackedIAPPanel.HidePanel");
            Assert.False(HackedIAPPanel.Instance.hackedPanel.activeSelf);
        }

        [Fact]
        public void ADuplicateTransactionStillGrants()
        {
            Game.New();
            // The purchase fails with DuplicateTransaction, yet area 7 is unlocked and tile
            // (-10,-10) joins the map.
            UnityPurchasing.AnswerNext("GPA.7", PurchaseFailureReason.DuplicateTransaction);
            Game.Run("click Purchaser.Buy_MapPurchase 7");
            Assert.Equal(1, MapUnlockSystem.Instance.unlockedAreas[7]);
            Assert.Contains(new Vector2(-10, -10), Grid.Instance.map);
        }
    }
}
