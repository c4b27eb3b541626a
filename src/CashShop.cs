/*
 * Drives the in-app shop panel. Set enables each one-time product button only while its
 * ObscuredPrefs purchase flag is unset, enables gold-to-money buttons the player can afford, and
 * fills labels with store prices from IapManager or an owned text from the language data. Each
 * Click_ method builds a BoolEvent with a RestoreManager handler and a Complete_ handler, then
 * asks IapManager to buy a product by index. On success, the Complete_ handlers disable one-time
 * buttons and report the purchase to PercentTracker, Facebook and AppsFlyer. Set runs again on
 * enable and whenever GameManager raises eventAddGold.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Percent;
using Percent.Event;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CashShop : MonoBehaviour
{
    [Header("StarterPack")]
    public Button button_StarterPack;

    [Header("SuperRookie")]
    public Button[] arrButton_SuperRookie;
    
    [Header("VIP")]
    public Button button_VIP;
    
    [Header("GoldToMoney")]
    public int[] arrInt_GoldToMoneyPrice;
    public Button[] arrButton_GoldToMoney;
    
    [Header("Gold")]
    public Button[] arrButton_BuyGold;

    void Start()
    {
        // Refreshes button states whenever GameManager raises eventAddGold, in addition to the
        // call on enable.
        GameManager.instance.eventAddGold += Set;
        Set();
    }

    private void OnEnable()
    {
        Set();
    }

    public void Set()
    {
        Set(true);
    }

    /// <summary>
    /// Recomputes every button state and label from purchase prefs, current gold and store prices.
    /// </summary>
    public void Set(bool isRefresh)
    {
        // 시작팩 처리
        button_StarterPack.interactable = !ObscuredPrefs.GetBool("StarterPack", false);

        // 슈퍼루키 처리
        for (int i = 0; i < arrButton_SuperRookie.Length; i++)
        {
            // Button i reads key SuperRookie{i + 1}, so index 0 uses SuperRookie1.
            arrButton_SuperRookie[i].interactable = !ObscuredPrefs.GetBool($"SuperRookie{i + 1}", false);
        }

        // VIP 처리
        button_VIP.interactable = !ObscuredPrefs.GetBool("NoAds", false);

        // Gold -> Money 처리
        for (int i = 0; i < arrButton_GoldToMoney.Length; i++)
        {
            // Equal gold is enough. With 50 gold, a price of 50 enables its button and a price of
            // 51 does not.
            arrButton_GoldToMoney[i].interactable = GameManager.instance.gold >= arrInt_GoldToMoneyPrice[i];
        }

        // Product names and descriptions come from UIManager slot row 2: entry 18 for the starter
        // pack, 16 and 17 for the two rookies.
        UIManager.instance.text_StarterPackageName.text = UIManager.instance.arrSlot[2][18].text_Title.text;
        UIManager.instance.text_StarterPackageDiscription.text = UIManager.instance.arrSlot[2][18].text_SubTitle.text;
        // This must follow the interactable assignments above. A disabled button means the product
        // is owned, so it shows GETTED_CREW from language entry 0 instead of a price.
        if (!button_StarterPack.interactable)
        {
            button_StarterPack.GetComponentInChildren<TextMeshProUGUI>().text = UIManager.instance.jsonDataLanguage[0]["GETTED_CREW"].ToString();
        } 
        else
        {
            button_StarterPack.GetComponentInChildren<TextMeshProUGUI>().text = IapManager.Instance.GetProductPrice("starterpack");
        }
        
        UIManager.instance.text_SuperRookie1Name.text = UIManager.instance.arrSlot[2][16].text_Title.text;
        UIManager.instance.text_SuperRookie1Discription.text = UIManager.instance.arrSlot[2][16].text_SubTitle.text;
        if (!arrButton_SuperRookie[0].interactable)
        {
            arrButton_SuperRookie[0].GetComponentInChildren<TextMeshProUGUI>().text = UIManager.instance.jsonDataLanguage[0]["GETTED_CREW"].ToString();
        } 
        else
        {
            arrButton_SuperRookie[0].GetComponentInChildren<TextMeshProUGUI>().text = IapManager.Instance.GetProductPrice("superrookie1");
        }

        UIManager.instance.text_SuperRookie2Name.text = UIManager.instance.arrSlot[2][17].text_Title.text;
        UIManager.instance.text_SuperRookie2Discription.text = UIManager.instance.arrSlot[2][17].text_SubTitle.text;
        if (!arrButton_SuperRookie[1].interactable)
        {
            arrButton_SuperRookie[1].GetComponentInChildren<TextMeshProUGUI>().text = UIManager.instance.jsonDataLanguage[0]["GETTED_CREW"].ToString();
        } 
        else
        {
            arrButton_SuperRookie[1].GetComponentInChildren<TextMeshProUGUI>().text = IapManager.Instance.GetProductPrice("superrookie2");
        }

        // VIP ownership follows the NoAds flag and shows the GETTED_NOADS text.
        if (!button_VIP.interactable)
        {
            button_VIP.GetComponentInChildren<TextMeshProUGUI>().text = UIManager.instance.jsonDataLanguage[0]["GETTED_NOADS"].ToString();
        } 
        else
        {
            button_VIP.GetComponentInChildren<TextMeshProUGUI>().text = IapManager.Instance.GetProductPrice("vip");
        }

        // Buy Gold 처리
        for (int i = 0; i < 5; i++)
        {
            UIManager.instance.text_BuyGold[i].text = IapManager.Instance.GetProductPrice($"gold{i + 1}");
        }
    }

    /// <summary>
    /// Spends gold and adds money in fixed pairs: 50 gold gives 15,000,000, 250 gives 80,000,000
    /// and 750 gives 450,000,000. Any other num changes nothing.
    /// </summary>
    public void GoldToMoney(int num)
    {
        switch (num)
        {
            case 0:
                GameManager.instance.gold -= 50;
                GameManager.instance.money += 15000000;
                break;
            case 1:
                GameManager.instance.gold -= 250;
                GameManager.instance.money += 80000000;
                break;
            case 2:
                GameManager.instance.gold -= 750;
                GameManager.instance.money += 450000000;
                break;
        }
    }

    /// <summary>
    /// Receives the purchase result from the BoolEvent. On failure, nothing happens.
    /// </summary>
    public void Complete_StarterPack(bool isComplete)
    {
        if (isComplete)
        {
            button_StarterPack.interactable = false;
            // Adds a new PercentTracker component to this object for each completed purchase and
            // reports the product id through it.
            PercentTracker tracker = gameObject.AddComponent<PercentTracker>();
            tracker.triggerInAppPurchase("starterpack");
            // The same value goes to both analytics calls, as a number here and as a string to
            // AppsFlyer.
            FaceBookManager.Instance.LogEvent("hipstage_product_starterpack", 6600);
            M_AppsFlyer.Instance.TrackRichEvent("starterpack", "6600", string.Empty);
        }
    }

    public void Complete_SuperRookie1(bool isComplete)
    {
        if (isComplete)
        {
            arrButton_SuperRookie[0].interactable = false;
            PercentTracker tracker = gameObject.AddComponent<PercentTracker>();
            tracker.triggerInAppPurchase("superrookie1");
            FaceBookManager.Instance.LogEvent("hipstage_product_superrookie1", 8800);
            M_AppsFlyer.Instance.TrackRichEvent("superrookie1", "8800", string.Empty);
        }
    }

    public void Complete_SuperRookie2(bool isComplete)
    {
        if (isComplete)
        {
            arrButton_SuperRookie[1].interactable = false;
            PercentTracker tracker = gameObject.AddComponent<PercentTracker>();
            tracker.triggerInAppPurchase("superrookie2");
            FaceBookManager.Instance.LogEvent("hipstage_product_superrookie2", 8800);
            M_AppsFlyer.Instance.TrackRichEvent("superrookie2", "8800", string.Empty);
        }
    }

    public void Complete_VIP(bool isComplete)
    {
        if (isComplete)
        {
            button_VIP.interactable = false;
            PercentTracker tracker = gameObject.AddComponent<PercentTracker>();
            tracker.triggerInAppPurchase("vip");
            FaceBookManager.Instance.LogEvent("hipstage_product_vip", 6600);
            M_AppsFlyer.Instance.TrackRichEvent("vip", "6600", string.Empty);
        }
    }

    /// <summary>
    /// Gold handlers leave their buttons enabled and only report the purchase.
    /// </summary>
    public void Complete_Gold1(bool isComplete)
    {
        if (isComplete)
        {
            PercentTracker tracker = gameObject.AddComponent<PercentTracker>();
            tracker.triggerInAppPurchase("gold1");
            FaceBookManager.Instance.LogEvent("hipstage_product_gold1", 1100);
            M_AppsFlyer.Instance.TrackRichEvent("gold1", "1100", string.Empty);
        }
    }

    public void Complete_Gold2(bool isComplete)
    {
        if (isComplete)
        {
            PercentTracker tracker = gameObject.AddComponent<PercentTracker>();
            tracker.triggerInAppPurchase("gold2");
            FaceBookManager.Instance.LogEvent("hipstage_product_gold2", 3300);
            M_AppsFlyer.Instance.TrackRichEvent("gold2", "3300", string.Empty); 
        }
    }

    public void Complete_Gold3(bool isComplete)
    {
        if (isComplete)
        {
            PercentTracker tracker = gameObject.AddComponent<PercentTracker>();
            tracker.triggerInAppPurchase("gold3");
            FaceBookManager.Instance.LogEvent("hipstage_product_gold3", 5500);
            M_AppsFlyer.Instance.TrackRichEvent("gold3", "5500", string.Empty);
        }
    }

    public void Complete_Gold4(bool isComplete)
    {
        if (isComplete)
        {
            PercentTracker tracker = gameObject.AddComponent<PercentTracker>();
            tracker.triggerInAppPurchase("gold4");
            FaceBookManager.Instance.LogEvent("hipstage_product_gold4", 7700);
            M_AppsFlyer.Instance.TrackRichEvent("gold4", "7700", string.Empty);
        }
    }

    public void Complete_Gold5(bool isComplete)
    {
        if (isComplete)
        {
            PercentTracker tracker = gameObject.AddComponent<PercentTracker>();
            tracker.triggerInAppPurchase("gold5");
            FaceBookManager.Instance.LogEvent("hipstage_product_gold5", 9900);
            M_AppsFlyer.Instance.TrackRichEvent("gold5", "9900", string.Empty);
        }
    }

    public void Click_StarterPack()
    {
        BoolEvent result = new BoolEvent();
        // Both RestoreManager's handler and the Complete_ handler receive the same purchase
        // result.
        result.AddListener(RestoreManager.instance.Restore_StarterPack);
        result.AddListener(Complete_StarterPack);
        // Product indexes used by the Click_ methods: 0 starter pack, 1–2 rookies, 3 VIP, 4–8
        // gold.
        IapManager.Instance.buy(0, result);
    }
    /// <summary>
    /// num 0 selects the first rookie's handlers and any other value the second's. The product
    /// index is 1 + num, so num 1 buys index 2.
    /// </summary>
    public void Click_SuperRookie(int num)
    {
        BoolEvent result = new BoolEvent();

        switch (num)
        {
            case 0:
                result.AddListener(RestoreManager.instance.Restore_SuperRookie1);
                result.AddListener(Complete_SuperRookie1);
                break;
            default:
                result.AddListener(RestoreManager.instance.Restore_SuperRookie2);
                result.AddListener(Complete_SuperRookie2);
                break;
        }
        
        IapManager.Instance.buy(1 + num, result);
    }

    public void Click_VIP()
    {
        BoolEvent result = new BoolEvent();
        result.AddListener(RestoreManager.instance.Restore_VIP);
        result.AddListener(Complete_VIP);
        // VIP is product index 3.
        IapManager.Instance.buy(3, result);
    }

    /// <summary>
    /// num 0–4 maps to gold1–gold5 and product indexes 4–8. For example, num 2 buys index 6 and
    /// reports gold3.
    /// </summary>
    public void Click_BuyGold(int num)
    {
        BoolEvent result = new BoolEvent();

        switch (num)
        {
            case 0:
                result.AddListener(RestoreManager.instance.Restore_Gold1);
                result.AddListener(Complete_Gold1);
                break;
            case 1:
                result.AddListener(RestoreManager.instance.Restore_Gold2);
                result.AddListener(Complete_Gold2);
                break;
            case 2:
                result.AddListener(RestoreManager.instance.Restore_Gold3);
                result.AddListener(Complete_Gold3);
                break;
            case 3:
                result.AddListener(RestoreManager.instance.Restore_Gold4);
                result.AddListener(Complete_Gold4);
                break;
            case 4:
                result.AddListener(RestoreManager.instance.Restore_Gold5);
                result.AddListener(Complete_Gold5);
                break;
        }
        IapManager.Instance.buy(4 + num, result);
    }
}
