/*
 * Shows or hides this object by store: with isAmazon true it is active only under the Amazon
 * market, otherwise only under any other market.
 */
using UnityEngine;

public class AmazonSwitcher : MonoBehaviour
{
    public bool isAmazon = false;

    void Start()
    {
        if (AdsManager.Instance)
        {
            if (AdsManager.Instance.market == Market.Amazon)
            {
                gameObject.SetActive(isAmazon);
            }
            else
            {
                gameObject.SetActive(!isAmazon);
            }
        }
        else
        {
            // With no AdsManager the object behaves as in a non-Amazon build.
            gameObject.SetActive(!isAmazon);
        }
    }

    void Update()
    {

    }
}
