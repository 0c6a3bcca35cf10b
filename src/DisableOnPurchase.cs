/*
 * Keeps its GameObject active only while ManagerGoogle reports AdMob enabled, checking on enable
 * and then following OnAdsEnabled until disabled.
 */
using UnityEngine;
using OBTAVEL;

public class DisableOnPurchase : MonoBehaviour  {
	// Use this for initialization
	void OnEnable () {
        EnableObj(ManagerGoogle.IsAdmobEnabled());
        ManagerGoogle.OnAdsEnabled += EnableObj;
    }

    void OnDisable()
    {
        ManagerGoogle.OnAdsEnabled -= EnableObj;
    }

    private void EnableObj(bool param)
    {
        gameObject.SetActive(param);
    }
}
