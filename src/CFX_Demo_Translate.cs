/*
 * Gives the object a random starting orientation, masked per axis by rotation. Every frame after
 * that, it moves along its own local axis at speed.
 */
using System;
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	private void Start()
	{
		this.dir = new Vector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f));
		// With the default forward mask, only the z angle keeps its random 0 to 360 value, so the
		// object is only rolled about its forward axis.
		this.dir.Scale(this.rotation);
		base.transform.localEulerAngles = this.dir;
	}

	private void Update()
	{
		base.transform.Translate(this.axis * this.speed * Time.deltaTime, Space.Self);
	}

	public bool gravity;

	private Vector3 dir;

	public float speed = 30f;

	public Vector3 rotation = Vector3.forward;

	public Vector3 axis = Vector3.forward;
}
