using UnityEngine;
using Chartboost;

public class chartboostads : MonoBehaviour
{
// Use this for initialization
    void Start()
    {
        // Init has to run before the interstitial request on the next line.
        CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
        CBBinding.showInterstitial(null);
        Debug.Log("Chartboost called and inited");

    }

// Update is called once per frame
    void Update()
    {

    }


}
