using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class RestoreManager : MonoBehaviour
{
    public static RestoreManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // This runs for every instance, not only the one kept in instance.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 스타터팩 복원
    /// </summary>
    /// <param name="isComplete">복원할지 확인하는 bool</param>
    public void Restore_StarterPack(bool isComplete)
    {
        // The saved flag makes this grant apply once per device. It is set last, after every
        // reward has been given.
        if (isComplete == true && ObscuredPrefs.GetBool("StarterPack", false) == false)
        {
            GameManager.instance.gold += 777;
            GameManager.instance.gotcha += 10;
            // The crew level pref is written before SetCrew(true) is called.
            ObscuredPrefs.SetInt("Crew18UpgradeLevel", 1);
            GameManager.instance.SetCrew(true);
            ObscuredPrefs.SetBool("StarterPack", true);
        }
    }

    /// <summary>
    /// 슈퍼루키1 복원
    /// </summary>
    /// <param name="isComplete">복원할지 확인하는 bool</param>
    public void Restore_SuperRookie1(bool isComplete)
    {
        if(isComplete == true && ObscuredPrefs.GetBool("SuperRookie1", false) == false)
        {
            GameManager.instance.money += 20000000;
            GameManager.instance.gold += 800;
            ObscuredPrefs.SetInt("Crew16UpgradeLevel", 1);
            GameManager.instance.SetCrew(true);
            ObscuredPrefs.SetBool("SuperRookie1", true);
        }
    }

    /// <summary>
    /// 슈퍼루키2 복원
    /// </summary>
    /// <param name="isComplete">복원할지 확인하는 bool</param>
    public void Restore_SuperRookie2(bool isComplete)
    {
        if(isComplete == true && ObscuredPrefs.GetBool("SuperRookie2", false) == false)
        {
            GameManager.instance.money += 25000000;
            GameManager.instance.gold += 900;
            ObscuredPrefs.SetInt("Crew17UpgradeLevel", 1);
            GameManager.instance.SetCrew(true);
            ObscuredPrefs.SetBool("SuperRookie2", true);
        }
    }

    /// <summary>
    /// VIP 복원
    /// </summary>
    /// <param name="isComplete">복원할지 확인하는 bool</param>
    public void Restore_VIP(bool isComplete)
    {
        // Only the NoAds flag guards this grant. If NoAds is already true, nothing is given and
        // VIP is not set.
        if (isComplete == true && ObscuredPrefs.GetBool("NoAds", false) == false)
        {
            GameManager.instance.money += 30000000;
            GameManager.instance.gold += 500;
            ObscuredPrefs.SetBool("NoAds", true);
            // The top UI is moved only when a banner was actually showing.
            if(ADManager.Instance.isShowBanner == true)
            {
                ADManager.Instance.HideBanner();
                UIManager.instance.SetNoAdsTopPosition();
            }
            ObscuredPrefs.SetBool("VIP", true);
        }
    }

    /// <summary>
    /// 골드패키지 1 복원
    /// </summary>
    /// <param name="isComplete">복원할지 확인하는 bool</param>
    public void Restore_Gold1(bool isComplete)
    {
        // Gold packages keep no saved flag, so every call with true adds the gold again.
        if (isComplete == true)
        {
            GameManager.instance.gold += 150;
        }
    }

    /// <summary>
    /// 골드패키지 2 복원
    /// </summary>
    /// <param name="isComplete">복원할지 확인하는 bool</param>
    public void Restore_Gold2(bool isComplete)
    {
        if (isComplete == true)
        {
            GameManager.instance.gold += 480;
        }
    }

    /// <summary>
    /// 골드패키지 3 복원
    /// </summary>
    /// <param name="isComplete">복원할지 확인하는 bool</param>
    public void Restore_Gold3(bool isComplete)
    {
        if (isComplete == true)
        {
            GameManager.instance.gold += 850;
        }
    }

    /// <summary>
    /// 골드패키지 4 복원
    /// </summary>
    /// <param name="isComplete">복원할지 확인하는 bool</param>
    public void Restore_Gold4(bool isComplete)
    {
        if (isComplete == true)
        {
            GameManager.instance.gold += 1300;
        }
    }

    /// <summary>
    /// 골드패키지 5 복원
    /// </summary>
    /// <param name="isComplete">복원할지 확인하는 bool</param>
    public void Restore_Gold5(bool isComplete)
    {
        if (isComplete == true)
        {
            GameManager.instance.gold += 2100;
        }
    }
}
