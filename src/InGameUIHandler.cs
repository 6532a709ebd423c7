/*
 * Keeps the button's label in step with the player's attack mode. After the first frame ends,
 * Start finds the Player-tagged object, hooks the button's click and sets the label. Each click
 * raises OnGrenadeButtonClicked and then reads the mode again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameUIHandler : MonoBehaviour
{
	public Action OnGrenadeButtonClicked;

	public Button grenadeButton;
	
	private string grenadeTxt = "Grenade";
	private string gunTxt = "Gun";

	private GameObject player;

	// Use this for initialization
	IEnumerator Start ()
	{
		yield return new WaitForEndOfFrame();
		
		player = GameObject.FindGameObjectWithTag("Player");
		
		grenadeButton.onClick.AddListener(HandleGrenadeButton);

		Init();
	}

	private void Init()
	{
		UpdateGrenadeButton();
	}

	private void UpdateGrenadeButton()
	{
		ATTACK_MODE mode = player.GetComponent<PlayerController>().attackMode;
		if (mode == ATTACK_MODE.GUN)
		{
			grenadeButton.GetComponentInChildren<UnityEngine.UI.Text>().text = gunTxt;
		}
		else if (mode == ATTACK_MODE.GRENADE)
		{
			grenadeButton.GetComponentInChildren<UnityEngine.UI.Text>().text = grenadeTxt;
		}
		
	}

	private void HandleGrenadeButton()
	{
		if(OnGrenadeButtonClicked != null)
			OnGrenadeButtonClicked();
		
		// Runs after the listeners, so a listener that switches the player's mode is shown in the
		// new label.
		UpdateGrenadeButton();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
