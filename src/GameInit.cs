/*
 * Initializes the shop and ads managers in Awake, then calls the shop's PostInit in Start, after
 * the scene's Awake calls have run.
 */
using UnityEngine;

public class GameInit : MonoBehaviour
{

	[SerializeField] private ShopManager shopManager;
	[SerializeField] private AdsManager adsManager;
	private void Awake()
	{
		shopManager.Init();
		adsManager.Init();
	}
    private void Start()
    {
		shopManager.PostInit ();
    }
}
