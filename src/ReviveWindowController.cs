/*
 * Shows the run distance, best distance and coins on the revive window at start and on each
 * enable.
 */
using UnityEngine;

public class ReviveWindowController : MonoBehaviour
{
	public static ReviveWindowController instance;

	//Textmech with DartFont
	public tk2dTextMesh currentDistanceTK;
	public tk2dTextMesh bestDictanceTK;
	public tk2dTextMesh coinsStatusTK;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		UpdateData();
	}

	void OnEnable()
	{
		UpdateData();
	}


	public void UpdateData()
	{
		try
		{
			//Textmech with DartFont

			currentDistanceTK.text =  string.Empty + (int)Game.instance.logic._distance + " M";
			// The int casts drop fractions, so a distance of 12.7 shows as 12 M; any exception is
			// swallowed and the texts keep their old values.
			bestDictanceTK.text = string.Empty + (int)Logic._bestDistance + " M";
			coinsStatusTK.text = string.Empty + Game.instance.logic._money;


		}
		catch
		{

		}
	}
}
