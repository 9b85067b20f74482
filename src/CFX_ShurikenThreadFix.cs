/*
 * On enable, stops and clears every particle system under this object, including the children of
 * each. One frame later a coroutine starts them all playing again.
 */
using System.Collections;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private void OnEnable()
	{
		this.systems = base.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particleSystem in this.systems)
		{
			particleSystem.Stop(true);
			particleSystem.Clear(true);
		}
		base.StartCoroutine("WaitFrame");
	}

	private IEnumerator WaitFrame()
	{
		// Yielding null resumes on the next frame, so Play runs one frame after Stop and Clear.
		yield return null;
		foreach (ParticleSystem particleSystem in this.systems)
		{
			particleSystem.Play(true);
		}
	}

	private ParticleSystem[] systems;
}
