/*
 * Scrolls a row of background tiles left at a fixed speed and recycles them as a conveyor. Awake
 * records each tile's start position and slot and applies the alpha. Update moves the tiles while
 * Play has set canMove. When the front tile passes the left limit, it is placed after the last
 * tile, the array is rotated, and onSwap is raised. Reset restores the recorded positions and
 * order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FieldMover : MonoBehaviour
{	
	private Dictionary<GameObject, Vector3> basicPositions = new Dictionary<GameObject, Vector3>();
	/// <summary>
	/// Original slot of each tile, so Reset can undo the rotations done in Move.
	/// </summary>
	private Dictionary<GameObject, int> basicIndex = new Dictionary<GameObject, int>();
	public GameObject[] fields;
	public int alpha = 255;
	public float fieldWidth = 2048f;
	public float speed = 600f;
	public float koeff = 1f;

	private bool canMove;
	
	public Action<GameObject> onSwap;
	
	void Awake() {
		for (int i = 0; i < fields.Length; i++) {
			var t = fields[i];
			basicPositions.Add (t, t.transform.localPosition);
			basicIndex.Add (t, i);
			var c = t.GetComponent<SpriteRenderer> ().color;
			// Converts the 0–255 alpha into Unity's 0–1 range; for example, 128 gives about 0.502.
			c.a = alpha / 255f;
			t.GetComponent<SpriteRenderer> ().color = c;
		}
	}
	
	public void Reset () {
		foreach(var t in basicPositions.Keys) {
			t.transform.localPosition = basicPositions[t];
			// Puts each tile back in the slot it had in Awake, which undoes any rotations.
			fields[basicIndex[t]] = t;
		}
	}
	
	public void Start () {
		Play ();
		Game.instance.animationController.Register (this);
	}	

	public void Play () {
		Stop ();
		canMove = true;
	}
	
	public void Stop () {
		canMove = false;
	}
	
	public void Pause () {
		
	}

	void Update () {
		if (canMove) {
			Move (Time.deltaTime);
		}
	}

	void Move (float dt) {
		float moveValue = dt * speed;
		var moveVector = new Vector3 (moveValue, 0, 0);

		bool replaceObjects = false;
		for (int i = 0; i < fields.Length; i++) {
			var field = fields [i];
			var position = field.transform.localPosition;
			position -= moveVector;

			if (i == 0) {
				// Only the front tile decides the swap. With fieldWidth 2048, it is recycled once
				// its x reaches -2047.75.
				replaceObjects = position.x <= -(fieldWidth - 2 * 0.125f);
			}
			
			field.transform.localPosition = position;
		}

		if (replaceObjects) {
			// Uses the last tile's position after this frame's move and adds a step 0.25 shorter
			// than fieldWidth, so neighbouring tiles overlap by 0.25.
			var pos = fields [fields.Length - 1].transform.localPosition + new Vector3 (fieldWidth - 2 * 0.125f, 0, 0);
			fields [0].transform.localPosition = pos;
		}

		if (replaceObjects) {
			var top = fields [0];

			// Shifts every tile one slot forward so the recycled tile becomes the new last element
			// and the next tile becomes the front.
			for(int i = 0; i < fields.Length - 1; i ++) {
				fields [i] = fields [i + 1];
			}

			fields [fields.Length - 1] = top;
			
			if(onSwap != null)
				onSwap(top);
		}
	}
}
