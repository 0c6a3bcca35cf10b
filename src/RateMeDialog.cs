/*
 * Shows a rating dialog until the user chooses to rate. A need_ask flag in PlayerPrefs decides
 * whether AskRate shows the dialog. RateNow clears the flag and opens the store page for
 * package_name, GoToRate opens the page without clearing the flag, and RateLater only closes the
 * dialog.
 */
using UnityEngine;

public class RateMeDialog : MonoBehaviour
{
    public static RateMeDialog Instance;
    public GameObject dialog;
    private bool enable;
    private bool need_ask;

    public string package_name;

    private string ask_key = "need_ask";

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        Init();
    }

    public void Init()
    {
        enable = false;
        dialog.SetActive(false);
        

        // The flag is written as 1 on the first run, so later runs read it back instead of
        // resetting it.
        if (PlayerPrefs.HasKey(ask_key))
        {
            need_ask = (PlayerPrefs.GetInt(ask_key) == 1);
        }
        else
        {
            need_ask = true;            
            PlayerPrefs.SetInt(ask_key, need_ask ? 1 : 0);
        }
    }

    public bool IsEnabled()
    {
        return enable;
    }

    public void EnableDialog(bool _enable)
    {
        enable = _enable;
        dialog.SetActive(enable);
    }

    public void AskRate()
    {
        EnableDialog(need_ask);
    }


    public void RateLater()
    {
        EnableDialog(false);
    }

    public void RateNow()
    {
        need_ask = false;
        PlayerPrefs.SetInt(ask_key, need_ask ? 1 : 0);
        Application.OpenURL("market://details?id=" + package_name);
        EnableDialog(false);
    }

    public void GoToRate()
    {
        Application.OpenURL("market://details?id=" + package_name);
        EnableDialog(false);
    }
}
