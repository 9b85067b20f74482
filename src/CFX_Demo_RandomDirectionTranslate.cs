/*
 * Picks one random direction at start, masks it by axis and offsets it by baseDir. Every frame it
 * then moves along that direction at speed, and optionally adds gravity as well.
 */
using System;
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	private void Start()
	{
		this.dir = new Vector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f)).normalized;
		// Scale multiplies component by component, so the default forward axis zeroes x and y. The
		// normalized components are all positive, which leaves a positive z.
		this.dir.Scale(this.axis);
		this.dir += this.baseDir;
	}

	private void Update()
	{
		base.transform.Translate(this.dir * this.speed * Time.deltaTime);
		if (this.gravity)
		{
			base.transform.Translate(Physics.gravity * Time.deltaTime);
		}
	}

	public bool gravity;

	private Vector3 dir;

	public float speed = 30f;

	public Vector3 baseDir = Vector3.zero;

	public Vector3 axis = Vector3.forward;
}
