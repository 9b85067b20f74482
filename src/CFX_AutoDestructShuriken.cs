/*
 * Every half second, checks whether the attached particle system or any of its children still has
 * live particles. Once none do, it deactivates or destroys the whole game object, depending on
 * OnlyDeactivate.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	private void OnEnable()
	{
		base.StartCoroutine("CheckIfAlive");
	}

	private IEnumerator CheckIfAlive()
	{
		ParticleSystem ps = base.GetComponent<ParticleSystem>();
		while (ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			if (!ps.IsAlive(true))
			{
				if (this.OnlyDeactivate)
				{
					base.gameObject.SetActive(false);
					break;
				}
				UnityEngine.Object.Destroy(base.gameObject);
				break;
			}
		}
	}

	public bool OnlyDeactivate;
}
