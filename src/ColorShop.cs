/*
 * Builds a vertical list with one shop button per entry in gameColors and keeps the buttons in
 * step with purchases and store prices. UpdateButtons refreshes every button, then either
 * activates in-app purchasing or requests prices. A price request then runs getIAPInfoCallback,
 * then RestoreIAP, then restoreAppsCallback. The iapAsynch flag blocks a second price request
 * until the restore callback clears it. The buttons array index matches the order of gameColors
 * throughout.
 */
using UnityEngine;
using System;
using Reign;

public class ColorShop : MonoBehaviour {
    public Transform colorShopButtonPrefab;
    public RectTransform container;
    public int ShopButtonOffset;


    private ColorShopButton[] buttons;
    private GameManager gameManager = GameManager.Instance;
    private bool iapAsynch;

    void Start() {
        // Makes the scroll content tall enough for all the buttons: 5 colours with an offset of
        // 120 give a height of 600.
        container.sizeDelta = new Vector2(container.sizeDelta.x, ShopButtonOffset * gameManager.colorManager.gameColors.Length);
        buttons = new ColorShopButton[gameManager.colorManager.gameColors.Length];

        //Add Shop pane
        RectTransform shopBtnClone;
        int shopCnt = 0;
        foreach (ColorManager.GameColor color in gameManager.colorManager.gameColors) {
            shopBtnClone = (RectTransform) Instantiate(colorShopButtonPrefab, Vector3.zero, colorShopButtonPrefab.rotation);
            shopBtnClone.SetParent(container);
            shopBtnClone.transform.localScale = Vector3.one;
            // Each button sits index × offset below the first one, in the container's local space.
            shopBtnClone.transform.localPosition = Vector3.down * shopCnt * ShopButtonOffset;
            buttons[shopCnt] = shopBtnClone.GetComponent<ColorShopButton>();
            shopCnt++;
        }
        gameManager.saveData.onIAPUpdate += updateIAPs;
    }

    /// <summary>
    /// Called to sync new color purchases
    /// </summary>
    public void UpdateButtons() {
        // The buttons array stays null until Start has run, so calls made before then do nothing.
        if (buttons != null) {
            print("ColorShop: updating buttons");
            bool isIAPActive = gameManager.saveData.IsIAPActivated();

            int cnt = 0;
            foreach (ColorManager.GameColor color in gameManager.colorManager.gameColors) {
                // This only ever marks a colour as purchased; it never clears the flag.
                if (isIAPActive && gameManager.saveData.IsIAPPurchaced(color.AndroidProductID))
                    color.isPurchased = true;
                buttons[cnt].UpdateButton(color);
                cnt++;
            }

            //Restore IAPS that are already purchased and get Prices first time
            if (!isIAPActive && buttons != null) { //buttons null occurs when no IAP products are created
                gameManager.saveData.ActivateIAP();
            } else if (isIAPActive) { //if active update prices. (Shop and back buttons will load the shop)
                updateIAPs();
            }
        }
    }

    private void updateIAPs() {
        // Runs only when purchasing is active and no request is already in flight; updateIAPs is
        // also subscribed to onIAPUpdate in Start.
        if (gameManager.saveData.IsIAPActivated() && !iapAsynch) {
            iapAsynch = true;
            gameManager.saveData.GetIAPPrices(getIAPInfoCallback);
        }
    }

    private void getIAPInfoCallback(InAppPurchaseInfo[] _priceInfos, bool _succeeded) {
        print("ColorShop: Updating IAP prices");
        if (_succeeded) {
            int btnNum = 0;
            foreach (ColorManager.GameColor color in gameManager.colorManager.gameColors) {
                foreach (InAppPurchaseInfo info in _priceInfos) {
                    // Every price entry is compared with every colour, and btnNum follows the
                    // colour order so the matching button is the one that gets updated.
                    if (info.ID.Equals(color.AndroidProductID)) {
                        color.price = info.FormattedPrice;
                        buttons[btnNum].UpdateButton(color);
                    }
                }
                btnNum++;
            }
        }

        //Sync Purchases through IAP API
        gameManager.saveData.RestoreIAP(restoreAppsCallback);
    }

    private void restoreAppsCallback(string inAppID, bool succeeded) {
        // Clearing the flag here lets the next updateIAPs call request prices again.
        iapAsynch = false;
        print("ColorShop: restored: " + inAppID + ", " + succeeded);
        int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
        // The product is accepted only if the purchase API knows its ID and either the restore
        // succeeded or saveData already records it as bought.
        if (index != -1 && (succeeded || gameManager.saveData.IsIAPPurchaced(inAppID))) {
            gameManager.colorManager.SetPurchasedColor(inAppID, true);
            //Update button to reflect purchased
            int btnCnt = 0;
            foreach (ColorManager.GameColor color in gameManager.colorManager.gameColors) {
                if (color.AndroidProductID.Equals(inAppID)) {
                    buttons[btnCnt].UpdateButton(color);
                }
                btnCnt++;
            }
        }
    }
}
