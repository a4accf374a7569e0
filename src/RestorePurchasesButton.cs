/*
 * Makes the attached Button call the SDK's static RestorePurchases when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestorePurchasesButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }
    void HandleClick()
    {
        VoodooSauce.RestorePurchases();
    }
}
