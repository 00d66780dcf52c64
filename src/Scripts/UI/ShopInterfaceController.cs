/*
 * Lets other scripts set the labels of the shop's video and purchase buttons through the static
 * Link set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopInterfaceController : MonoBehaviour
{
    public static ShopInterfaceController Link { get; private set; }

    public Text txtButWatchVideo;
    public Text txtButPurchase;

    void Awake()
    {
        Link = this;
    }

    public void setButWatchVideoText(string text)
    {
        txtButWatchVideo.text = text;
    }

    public void setButPurchaseText(string text)
    {
        txtButPurchase.text = text;
    }
}
