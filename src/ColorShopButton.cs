using UnityEngine;
using UnityEngine.UI;
using Reign;
using System;

/// <summary>
/// One shop entry. It keeps the color it last showed and redraws whenever any game color changes.
/// </summary>
public class ColorShopButton : MonoBehaviour {
    /// <summary>
    /// This field hides Component.name, so name in this class is the Text.
    /// </summary>
    public Text name;
    public Text status;
    public Text price;
    public Image image;
    public Image icon;

    private ColorManager.GameColor gameColor;
    private GameManager gameManager = GameManager.Instance;

    public void Start() {
        // Static event: OnDestroy must unsubscribe, or the event would keep calling into destroyed
        // buttons.
        ColorManager.onColorUpdated += onGameColorsUpdates;
    }

    void OnDestroy() {
        ColorManager.onColorUpdated -= onGameColorsUpdates;
    }

    void onGameColorsUpdates(Color _gameColor) {
        // Null until UpdateButton has run once.
        if(gameColor != null)
            UpdateButton(gameColor);
    }

    public void ButtonPressed() {
        gameManager.soundManager.PlayUISound(6);
        // Free or owned colors apply at once; others start a purchase.
        if (gameColor.isPurchased || gameColor.isFree) {
            gameManager.colorManager.SetColor(gameColor.name);
            gameManager.soundManager.PlayUISound(7);
        } else {
            //Buy new color
            gameManager.saveData.BuyIAP(gameColor.AndroidProductID, buyIAPCallback);
        }
    }

    /// <summary>
    /// Called after a IAP purchase transaction has occured. Marks the color as purchased and activates it when succeeded.
    /// </summary>
    /// <param name="inAppID">The InApp ID of the PurchaseID for which the transaction occured.</param>
    /// <param name="receipt">A Json String containing the transaction data.</param>
    /// <param name="succeeded">True if the transaction succeeded, false otherwise.</param>
    private void buyIAPCallback(string inAppID, string receipt, bool succeeded) {
        //Check Clientside Purchase
        int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
        // Only a known product ID with a successful transaction marks the color as owned.
        if (index != -1 && succeeded) {
            ColorManager.GameColor purchasedColor = gameManager.colorManager.SetPurchasedColor(inAppID, succeeded);
            if (purchasedColor != null) {
                //Play success music
                gameManager.soundManager.PlayUISound(7);
                gameManager.colorManager.SetColor(gameColor.name);
                UpdateButton(purchasedColor);
            }
        }
    }

    public void UpdateButton(ColorManager.GameColor _gameColor) {
        gameColor = _gameColor;
        name.color = _gameColor.color;
        image.color = _gameColor.color;

        this.name.text = _gameColor.name;

        this.icon.sprite = _gameColor.icon;
        this.icon.color = _gameColor.color;
        
        // Status priority is Active, then Free, then Purchased. Active is the color whose name
        // matches gameColors at the saved current color index.
        if (_gameColor.isFree || _gameColor.isPurchased) {
            price.text = string.Empty;
            this.status.text = "Purchased";
            if (_gameColor.isFree) {
                this.status.text = "Free";
            }
            status.color = price.color;
            //mark the active color
            if (_gameColor.name.Equals(gameManager.colorManager.gameColors[gameManager.saveData.GetCurrentColor()].name)) {
                this.status.text = "Active";
                status.color = _gameColor.color;
            }
        } else {
            price.text = _gameColor.price;
            status.color = price.color;
            this.status.text = "Buy now";
        }
    }
}
