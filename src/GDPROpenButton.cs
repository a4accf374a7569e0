/*
 * Button that opens GDPR settings when clicked and hides itself when the applicability request
 * answers false.
 */
using UnityEngine;
using UnityEngine.UI;

public class GDPROpenButton : MonoBehaviour
{

    void Start() {
		VoodooSauce.RequestGdprApplicability((bool isApplicable) =>
		{
		if (!isApplicable)
		{
			gameObject.SetActive(false);
		}
		});
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }

    void HandleClick() {
		VoodooSauce.ShowGDPRSettings(null);
    }
}
