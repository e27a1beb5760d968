/*
 * Keeps sets of Animators and FieldMovers so a scene can be frozen and resumed together. StopAll
 * saves each animator's speed before zeroing it, and StartAll restores the saved speeds. PauseAll
 * and UnpauseAll only stop and start the movers and leave the animators running.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationController : MonoBehaviour {

	[HideInInspector]
	public HashSet<Animator> animators = new HashSet<Animator>();
	[HideInInspector]
	public HashSet<FieldMover> fieldMovers = new HashSet<FieldMover>();
	/// <summary>
	/// Speeds saved by StopAll; StartAll restores only animators found here, so one registered
	/// after StopAll keeps its own speed.
	/// </summary>
	Dictionary<Animator, float> values = new Dictionary<Animator, float>();

	public void Register(Animator animator)
	{
		animators.Add(animator);
	}

	public void Register(FieldMover mover)
	{
		fieldMovers.Add(mover);
	}

	public void StopAll()
	{
		removeDeleted();
		foreach(Animator a in animators)
		{
			values[a] = a.speed;
			a.speed = 0;
		}

		foreach(FieldMover mover in fieldMovers)
		{
			mover.Stop();
		}
	}

	public void PauseAll()
	{
		foreach(FieldMover mover in fieldMovers)
		{
			mover.Stop();
		}
	}

	public void UnpauseAll()
	{
		foreach(FieldMover mover in fieldMovers)
		{
			mover.Start();
		}
	}

	public void StartAll()
	{
		removeDeleted();
		foreach(Animator a in animators)
		{
			if(values.ContainsKey(a))
			{
				a.speed = values[a];
			}
		}

		foreach(FieldMover mover in fieldMovers)
		{
			mover.Start();
		}
	}

	/// <summary>
	/// Rebuilds both sets without entries whose objects were destroyed, which Unity's null
	/// comparison reports as null.
	/// </summary>
	void removeDeleted()
	{
		HashSet<Animator> newAnimators = new HashSet<Animator>();
		HashSet<FieldMover> newFieldMovers = new HashSet<FieldMover>();

		foreach(Animator a in animators)
		{
			if(a != null)
			{
				newAnimators.Add(a);
			}
		}

		foreach(FieldMover mover in fieldMovers)
		{
			if(mover != null)
			{
				newFieldMovers.Add(mover);
			}
		}

		animators = newAnimators;
		fieldMovers = newFieldMovers;
	}
}
